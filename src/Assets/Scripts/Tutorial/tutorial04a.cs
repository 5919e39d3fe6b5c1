/*
 * Final step of the first tutorial chain. It shows the dialog and pans the camera target toward
 * the calimero house while waiting for that building. It then waits on the minecart button, whose
 * click fades to black, sets mineCartForMainGame and loads the "carretaSelectLevel" scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorial04a : tutorialbase 
{

	private Building calimeroHouse;
	public GenericButton minecartButton;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
        
	}
	
	public override IEnumerator initTutorial()
	{
		calimeroHouse = (BuildingCalimero)FindObjectOfType(typeof(BuildingCalimero));
		calimeroHouse.clickDelegate += calimeroHouse_click;
		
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
		
		// Not yielded, so the two-second pan runs alongside the build wait below.
		StartCoroutine(focusCamOnPosition());
		
		gProgress.currentPopUpLevel = 100;
		
		// Esperamos que acabe de construirse
		Building calimeroBuild = ((Building)GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent(typeof(Building)));
		calimeroBuild.currentTimeToWait =  calimeroBuild.waitTime + 1;
		yield return StartCoroutine( waitForBuild(calimeroHouse) );
		yield return null;
		
        // Subscribed only here, after the build wait, so earlier minecart clicks do not reach this
        // handler.
        minecartButton.clickDelegate += minecartButton_click;
		yield return StartCoroutine( waitForButton(minecartButton, 1) );		
		
		Debug.Log("End Tuto 4a");
	}
	
	public override void calimeroHouse_click()
	{
		waitClick = true;
	}
	
	public override IEnumerator focusCamOnPosition()
	{ 
		Transform myCam = GameObject.FindGameObjectWithTag("CamMove").GetComponent<MoveCamera>().target;
				
		float myCamY = myCam.position.y;
		float mTime = 0;
		while(mTime < 2)
		{
			// Lerp clamps t to 1, so a frame with a deltaTime of 0.1 or more jumps straight to the
			// goal. At 60 fps t is about 0.17, which closes roughly a sixth of the remaining gap
			// each frame.
			myCam.position = Vector3.Lerp(myCam.position, new Vector3(-2, myCamY, -20), Time.deltaTime * 10);
			Vector3 camPos = myCam.position;
			camPos.y = myCamY;
			myCam.position = camPos;
			mTime += Time.deltaTime;
			yield return null;
		}
		Vector3 finalPos = myCam.position;
		finalPos.y = myCamY;
		myCam.position = finalPos;
	}
	
	public override void minecartButton_click()
	{
		waitClick = true;
		StartCoroutine(_minecartButton_click());
	}
	
	public override IEnumerator _minecartButton_click()
	{
		TransNegro mTrans = ((TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro)));
        StartCoroutine(mTrans.NormalToBlack());	
        while(!mTrans.isBlack)
            yield return null;
     
        Debug.Log(gProgress.experience);  
        
        // Set only after the screen is fully black, just before the scene change.
        gProgress.mineCartForMainGame = 1;
        
        // Load Level End Tutorial
        Application.LoadLevel("carretaSelectLevel");
	}
}
