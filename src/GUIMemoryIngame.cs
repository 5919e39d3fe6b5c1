/*
 * Keeps the memory game's HUD in step with its CardsManager: Update rewrites the star count only
 * when it changes and refreshes the rounded time every frame. showPlus is a coroutine that outside
 * code starts to flash a pop-up for about two seconds.
 */
using UnityEngine;

[System.Serializable]
public class GUIMemoryIngame : MonoBehaviour
{
	public CardsManager mSceneManager;
	int lastStartsCount = 0;
	public TextMesh estrellasText;
	public TextMesh timeText;
	public TextMesh timeTextShadow;
	public GameObject plusText;

	public void Start ()
	{
		plusText.SetActive(false);
	}
	
	public void Update ()
	{
		if( lastStartsCount != mSceneManager.startsCount )
		{
			addStars();
			lastStartsCount = mSceneManager.startsCount;
		}
		
		timeText.text = string.Empty + (Mathf.RoundToInt( mSceneManager.totalTime ));
		timeTextShadow.text = timeText.text;
	}
	
	public void addStars()
	{
		estrellasText.text = string.Empty + mSceneManager.startsCount;
		
		((TextMesh)estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = estrellasText.text;
	}

	public System.Collections.IEnumerator showPlus(){
		plusText.SetActive(true);
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = true;
		((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
		float mTime = 0;
		// Runs four half-second waits and replays the animation after each one before hiding the
		// pop-up.
		while(mTime < 2) {
			yield return new WaitForSeconds(0.5f);
			((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
			mTime += 0.5f;
		}
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = false;
		plusText.SetActive(false);
	}
}
