/*
 * Started by tutorial06a: after a one-second delay it shows the popup dialog until every line has
 * been shown, then sets the popup level to 1.
 */
using UnityEngine;
using System.Collections;

public class tutorial07 : tutorialbase {

	public override void Start(){
		base.Start();
	}
	
	public override IEnumerator initTutorial(){
		
		gProgress.currentPopUpLevel = 100;
		yield return new WaitForSeconds(1);
		mCam.enabled = true;
		popUp.active = true;
		mNumDialog = 0;	StartCoroutine(processDialog(popUpText));
		while (mNumDialog < dialog.Length) yield return null;
		mCam.enabled = false;
		popUp.active = false;
		
		gProgress.currentPopUpLevel = 1;
		
	}
}
