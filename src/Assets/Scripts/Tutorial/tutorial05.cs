/*
 * Same step as tutorial03, but for a second chain. Start launches it itself through startChain
 * with the "CalimeroHouse" and "GallatecHouse" tags, and it hands over to tutorial06 instead of
 * tutorial04.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorial05 : tutorialbase 
{


	public GenericButton constructButton;
	public GenericButton gallatecHouseButton;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		
		constructButton.clickDelegate += constructButton_click;
		gallatecHouseButton.clickDelegate += gallatecHouseButton_click;
		// initTutorial() only builds the iterator here, and none of its body runs until it is
		// iterated.
		StartCoroutine(startChain("CalimeroHouse", "GallatecHouse", initTutorial()));
	}
	
	public override IEnumerator initTutorial()
	{
		gProgress.currentPopUpLevel = 100;
		
		yield return new WaitForSeconds(1);
		
		mCam.enabled = true;
		popUp.active = true;
		
		// Reset so the polling loop below cannot see a stale dialog.Length and end at once.
		mNumDialog = 0;
		StartCoroutine(processDialog(popUpText));
		while(mNumDialog < dialog.Length)
			yield return null;
		
		mCam.enabled = false;
		popUp.active = false;
		
		yield return StartCoroutine( waitForButton(constructButton, 1) );
		yield return new WaitForSeconds(0.5f);
		constructGUI.section01Button_click();
		
		yield return new WaitForSeconds(0.1f);
		
		yield return StartCoroutine( waitForButton(gallatecHouseButton, 2) );
		yield return null;
		
		StartCoroutine(((tutorial06)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(tutorial06))).initTutorial());
	}
	
	public override void gallatecHouseButton_click()
	{
		waitClick = true;
	}
	
	public override void constructButton_click()
	{
		waitClick = true;
	}

}
