/*
 * Keeps the mole game's HUD in step with its moleManager, refreshing the rounded time every frame
 * and the star count only when it changes. ReduceTime is a penalty: it takes five seconds off the
 * manager's totalTime and flashes a red time display with a marker. showPlus is a coroutine that
 * outside code starts to pulse a pop-up for about two seconds.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class GUIMoleIngame : MonoBehaviour
{
	public moleManager mSceneManager;
	int lastStartsCount = 0;
	public TextMesh estrellasText;
	public TextMesh timeText;
	public TextMesh timeTextShadow;
	public GameObject plusText;
	public GameObject lessObject;

	public void Start ()
	{
		plusText.SetActive(false);
		lessObject.SetActive(false);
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

	public void ReduceTime(){
		StartCoroutine(_ReduceTime());
	}

	public IEnumerator _ReduceTime(){
		// A call made while the marker is already showing still takes the 5 seconds off, but it
		// starts no second flash. The running flash then ends on its own schedule.
		bool previousActive = false;
		if(lessObject.active)
			previousActive = true;
		mSceneManager.totalTime -= 5;
		if(!previousActive){
			timeText.color = Color.red;
			lessObject.SetActive(true);
			// For two seconds the time shows red with the marker visible, and then both go back to
			// normal.
			yield return new WaitForSeconds(2);
			timeText.color = Color.white;
			lessObject.SetActive(false);
		}
	}
	
	public void addStars()
	{
		estrellasText.text = string.Empty + mSceneManager.startsCount;
		
		((TextMesh)estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = estrellasText.text;
	}
	
	public IEnumerator showPlus(){
		plusText.SetActive(true);
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = true;
		((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
		float mTime = 0;
		// Four half-second waits, with Play called again after each, keep the pop-up up for about
		// two seconds.
		while(mTime < 2) {
			yield return new WaitForSeconds(0.5f);
			((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
			mTime += 0.5f;
		}
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = false;
		plusText.SetActive(false);
	}
}
