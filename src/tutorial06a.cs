/*
 * Runs one tutorial step: it shows a dialog popup, waits until the building in
 * gProgress.lastBuilding is Ready, then starts the tutorial07 step found under the "tutos" tag.
 */
using UnityEngine;
using System.Collections;

public class tutorial06a : tutorialbase {

	public GameObject sueloGallatec;
	public GenericButton okButton;
	public GenericButton cancelButton;
	
	public override void Start(){
		base.Start();
		sueloGallatec.active = false;
		okButton.clickDelegate += okButton_click;
		cancelButton.clickDelegate += cancelButton_click;
	}
	
	public override IEnumerator initTutorial(){
		
		gProgress.currentPopUpLevel = 0;
		
		yield return new WaitForSeconds(0.5f);
		mCam.enabled = true;
		popUp.active = true;
			
		// processDialog runs as a separate coroutine, and the loop below polls mNumDialog each
		// frame until every line in dialog has been shown.
		mNumDialog = 0;	StartCoroutine(processDialog(popUpText));
	
		while (mNumDialog < dialog.Length) yield return null;
		mCam.enabled = false;
		popUp.active = false;
		
		Building gallatecBuild = (Building)gProgress.lastBuilding.GetComponent(typeof(Building));
		CheckPlacing checkCollider = (CheckPlacing)gProgress.lastBuilding.GetComponentInChildren(typeof(CheckPlacing));
		
		// Checks once per frame, with no timeout.
		while(gallatecBuild.state != BuildingState.Ready){
			yield return null;
		}
		
		gProgress.currentPopUpLevel = 1;
		sueloGallatec.active = false;
		
		// Started on this component, so the next step's coroutine stops if this object is disabled
		// or destroyed.
		StartCoroutine((GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof (tutorial07)) as tutorial07).initTutorial());
	}
	
	public override void okButton_click(){
		waitClick = true;
	}
	
	public override void cancelButton_click(){
		
	}	
}
