/*
 * Runs the first tutorial step: open with a dialog, then walk the player through the construct
 * button and the CalimeroHouse button. After that it hands control to tutorial02 on the object
 * tagged tutos. currentPopUpLevel is set to 100 here, and tutorial02 later lowers it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorial01 : tutorialbase {
	
	public GenericButton constructButton;
	public GenericButton calimeroHouseButton;
	
	public virtual void Start (){
		
		base.Start();
		constructButton.clickDelegate += constructButton_click;
		calimeroHouseButton.clickDelegate += calimeroHouseButton_click;
		// initTutorial runs inside the base class startChain, which is given the name
		// CalimeroHouse.
		StartCoroutine(startChain(null, "CalimeroHouse", initTutorial()));
	}
	
	public virtual IEnumerator initTutorial (){
		
		gProgress = GameGlobal.GetInstance().gameProgress;
		
		gProgress.currentPopUpLevel = 100;
		
		yield return new WaitForSeconds(1);
		
		mCam.enabled = true;
		popUp.active = true;
		
		
		mNumDialog = 0;
		StartCoroutine(processDialog(popUpText));
		
		// Holds until processDialog has advanced mNumDialog past every dialog entry.
		while(mNumDialog < dialog.Length  ){
			yield return null;
		}
		
		mCam.enabled = false;
		popUp.active = false;
		
		yield return StartCoroutine(waitForButton(constructButton, 1));
		
		yield return new WaitForSeconds(.5f);
		
		// Opens construction section 01 so the CalimeroHouse button is reachable for step 2.
		constructGUI.section01Button_click();
		
		yield return new WaitForSeconds(.1f);
		
		yield return StartCoroutine(waitForButton(calimeroHouseButton, 2));
		
		yield return null;
		
		StartCoroutine((GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(tutorial02)) as tutorial02).initTutorial());
	}
	
	    /// <summary>
	    /// Both handlers only set the inherited waitClick flag to true.
	    /// </summary>
	    public virtual void calimeroHouseButton_click (){
        waitClick = true;
    }
    public virtual void constructButton_click (){
        waitClick = true;
    }
}
