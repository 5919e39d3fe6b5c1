/*
 * When a collider on layer 18 enters this trigger while the scene manager reports carried
 * packages, those packages are added to startsCount and the carried count is cleared. The
 * generator is then asked for one new package, and the in-game GUI on the guiCam object adds
 * stars, shows the delivered amount and refreshes its package count.
 */
using UnityEngine;
using System;
[Serializable]
public class DestinationTrigger : MonoBehaviour {
	public giobattaManager mSceneManager;
	private AudioSource sound_ui_score_highlight;
	// Use this for initialization
	public virtual void Start () {
		sound_ui_score_highlight = (AudioSource) GameObject.Find("00Music2D/ui_score_highlight").GetComponent(typeof(AudioSource));
	}
	
	public virtual void OnTriggerEnter ( Collider other  ){
		if (other.gameObject.layer == 18){
			// Entering with nothing carried does nothing. For example, 3 carried and startsCount 5
			// leave startsCount at 8 and numPackages at 0.
			if ((this.mSceneManager.numPackages > 0)){
				sound_ui_score_highlight.Play();
				// Saved before numPackages is zeroed, so that showPlus receives the delivered
				// amount.
				int delivered = mSceneManager.numPackages;
				mSceneManager.startsCount = mSceneManager.startsCount + mSceneManager.numPackages;
				mSceneManager.numPackages = 0;
				StartCoroutine_Auto(((GiobattaGenerator) this.mSceneManager.gameObject.GetComponent(typeof(GiobattaGenerator))).generateOne());
				((GUIGiobattaIngame) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).addStars();
				StartCoroutine_Auto(((GUIGiobattaIngame) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).showPlus(delivered));
				((GUIGiobattaIngame) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).updatePackages();
			}
		}
	}
	
}
