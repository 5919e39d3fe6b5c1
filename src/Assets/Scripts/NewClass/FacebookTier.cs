/*
 * Shows one list entry that holds an id and a display name, and UpdateServerInfo copies the name
 * into its label. A click on the GenericButton on the same object loads the server data for that
 * id and runs showCity. showCity blocks lower buttons and fades to black, then switches to the
 * main and in-game GUI cameras and starts the in-game loading.
 */
using System.Collections;
using UnityEngine;

public class FacebookTier : MonoBehaviour
{
	public string f_id;
	public string f_name;
	private GenericButton mButton;
	public TextMesh mNameText;
	public Camera imGameGUICam;

	public void Start () {
		mButton = transform.GetComponent(typeof(GenericButton)) as GenericButton;
		mButton.clickDelegate += clickOnMe;
	}

	public void UpdateServerInfo () {
		mNameText.text = f_name;
	}

	public void clickOnMe () {
		Debug.Log("click On Me");
	       	GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
	        gProgress.loadData_server(f_id);
		StartCoroutine(showCity());
	}

	public IEnumerator showCity () {
	       	GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
	        // Raising the level makes every GenericButton with a lower popUpLevel ignore input
	        // during the transition.
	        gProgress.currentPopUpLevel = 1000;
		(GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(FacebookGUI)) as FacebookGUI).disableButtons();
		TransNegro mTrans = GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro)) as TransNegro;
		StartCoroutine(mTrans.NormalToBlackToNormal());
		// The cameras are switched only once the fade is fully black, so the swap happens off
		// screen.
		while(!mTrans.isBlack)
			yield return null;
        	(GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(Camera)) as Camera).enabled = false;
        	(GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)) as Camera).enabled = true;
        	imGameGUICam.enabled = true;
        	StartCoroutine((imGameGUICam.GetComponent(typeof(InGameGUI_server)) as InGameGUI_server).waitLoading());
        	// Lowering the level again lets in-game buttons with popUpLevel 1 or higher respond.
        	gProgress.currentPopUpLevel = 1;
	}
}
