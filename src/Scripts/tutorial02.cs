/*
 * Guides placement and confirmation of the CalimeroHouse building, then starts tutorial03. It
 * moves the last building to a fixed spot, shows a floor marker and runs a dialog. It then waits
 * until CheckPlacing reports canPlaceIt equal to 0 and the OK button is clicked. Cancel is
 * disabled until OK is clicked.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorial02 : tutorialbase {
	
	public GameObject sueloCalimero;
	
	public GenericButton okButton;
	public GenericButton cancelButton;
	
	public virtual void Start (){
		
		base.Start();
		
		// Hidden until initTutorial shows it as a placement guide.
		sueloCalimero.active = false;
		
		
		okButton.clickDelegate += okButton_click;
		cancelButton.clickDelegate += cancelButton_click;
	}
	
	public virtual IEnumerator initTutorial (){
		
		
		(cancelButton.gameObject.GetComponent(typeof(Collider)) as Collider).enabled = false;
		
		// Puts the new building at a fixed spot, (30, 0, 6), for the player to drag from.
		gProgress.lastBuilding.transform.position = new Vector3(30,0,6);
		
		sueloCalimero.active = true;
		
		gProgress.currentPopUpLevel = 100;
		
		yield return  new WaitForSeconds(.5f);
		
		mCam.enabled = true;
		popUp.active = true;
		
		var calimeroBuild = gProgress.lastBuilding.GetComponent(typeof(Building)) as Building;
		var checkCollider = gProgress.lastBuilding.GetComponentInChildren(typeof(CheckPlacing)) as CheckPlacing;
		
		mNumDialog = 0;
		StartCoroutine(processDialog(popUpText));
		
		
		// Leaves the dialog early once the building is in a valid spot, even if dialog entries
		// remain.
		while(mNumDialog < dialog.Length && checkCollider.canPlaceIt != 0 ){
			yield return null;
		}
		
		mCam.enabled = false;
		popUp.active = false;

		gProgress.currentPopUpLevel = 0;
		

		// Still waits for valid placement in case the dialog ended first.
		while(checkCollider.canPlaceIt != 0){
			yield return null;
		}
		
		sueloCalimero.active = false;
		
		
		yield return StartCoroutine(waitForButton(okButton, 3));
		
		(cancelButton.gameObject.GetComponent(typeof(Collider)) as Collider).enabled= true;
		
		// Waits for the building to finish before currentPopUpLevel is set to 1 and tutorial03
		// starts.
		while(calimeroBuild.state != BuildingState.Ready){
			yield return null;
		}

		gProgress.currentPopUpLevel = 1;
		
		StartCoroutine((GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(tutorial03)) as tutorial03).initTutorial());
	}
	
	    public virtual void okButton_click (){
        waitClick = true;
    }
    public virtual void cancelButton_click (){
		
	}
}
