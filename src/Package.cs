/*
 * A package is picked up when a layer 18 collider stays in its trigger. The scene manager's
 * carried count goes up by one, the GUI refreshes and the package object is destroyed.
 */
using UnityEngine;
using System;
[Serializable]
public class Package : MonoBehaviour {
	public bool once;
	private giobattaManager mSceneManager;
	private truckController mTruck;
	private AudioSource sound_mole_slide_box;
	// Use this for initialization
	public virtual void Start (){
		mTruck = (truckController) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(truckController));
		mSceneManager = (giobattaManager) GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(giobattaManager));
		sound_mole_slide_box = (AudioSource) GameObject.Find("00Music2D/mole_slide_box").GetComponent(typeof(AudioSource));
	}
	
	public virtual void OnTriggerStay ( Collider other  ){
		// Stops the same package from being counted again on later trigger callbacks before
		// Destroy takes effect at the end of the frame.
		if (once){
			return;
		}
		if (other.gameObject.layer == 18){
			once = true;
			sound_mole_slide_box.Play();
			mSceneManager.numPackages = mSceneManager.numPackages + 1;
			((GUIGiobattaIngame) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).updatePackages();
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
