/*
 * Continues from tutorial03: it moves the last-built building to a fixed spot, shows the ground
 * marker and runs the dialog, then waits until placement is allowed, OK is pressed and the
 * building is Ready before starting tutorial04a. Cancel's collider stays disabled from entry until
 * OK has been handled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorial04 : tutorialbase 
{

	public GenericButton okButton;
	public GenericButton cancelButton;
	public GameObject sueloGallatec;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		
		sueloGallatec.active = false;
		
		okButton.clickDelegate += okButton_click;
		cancelButton.clickDelegate += cancelButton_click;
	}
	
	public override IEnumerator initTutorial()
	{
		((Collider)cancelButton.gameObject.GetComponent(typeof(Collider))).enabled = false;
		
		gProgress.lastBuilding.transform.position = new Vector3(30, 0, 6);
		
		sueloGallatec.active = true;
		
		gProgress.currentPopUpLevel = 100;
		
		yield return new WaitForSeconds(0.5f);
		
		mCam.enabled = true;
		popUp.active = true;
		
		mNumDialog = 0;
		StartCoroutine(processDialog(popUpText));
		while(mNumDialog < dialog.Length)
			yield return null;
		
		mCam.enabled = false;
		popUp.active = false;
		
		// Dropped to 0 once the popup is gone, and set to 1 only after the building reaches Ready.
		gProgress.currentPopUpLevel = 0;
		
		Building gallatecBuild = ((Building)gProgress.lastBuilding.GetComponent(typeof(Building)));
		
		CheckPlacing checkCollider = ((CheckPlacing)gProgress.lastBuilding.GetComponentInChildren(typeof(CheckPlacing)));
		
		// Polls each frame, and placement counts as valid only when canPlaceIt is exactly 0.
		while(checkCollider.canPlaceIt != 0)
			yield return null;
		
		yield return StartCoroutine( waitForButton(okButton, 3) );
		
		sueloGallatec.active = false;
		((Collider)cancelButton.gameObject.GetComponent(typeof(Collider))).enabled = true;
		
		while(gallatecBuild.state != BuildingState.Ready)
			yield return null;
		
		gProgress.currentPopUpLevel = 1;
		StartCoroutine(((tutorial04a)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(tutorial04a))).initTutorial());
	}
	
	public override void okButton_click()
	{
		waitClick = true;
	}

	public override void cancelButton_click()
	{
	}	
}
