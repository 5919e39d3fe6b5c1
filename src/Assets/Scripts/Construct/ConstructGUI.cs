/*
 * Drives the construction screen's status texts and its return to the in-game view. Start gets the
 * shared GameProgress and the TransNegro fade object and begins a once-a-second text refresh.
 * About 1.5 seconds in, it hides the screen by disabling constructCam and every child object.
 * Update notices when other code re-enables constructCam, reactivates the children and selects
 * section 1. The back button fades to black, swaps to the in-game cameras while the screen is
 * black, rearms the InGameGUI buttons and hides this screen again.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ConstructGUI : MonoBehaviour
{
	public GenericButton backButton;
	private TransNegro mTrans;

	public Camera constructCam; 
	public Camera inGameCam;
	public Camera imGameGUICam;

	protected GameProgress gProgress;

	public TextMesh inhabitantsText;
	public TextMesh softMoneyText;
	public TextMesh hardMoneyText;
	public TextMesh levelText;

	public GameObject mDialog;
	public TextMesh mDialogText;

	/// <summary>
	/// Latch set by Update when constructCam is first seen enabled and cleared by waitAndDisable,
	/// so the reopen logic runs once per opening rather than every frame.
	/// </summary>
	private bool camEnabled;

	// Use this for initialization

	public virtual IEnumerator Start ()
	{
		mTrans = ((TransNegro)GameObject.FindGameObjectWithTag ("transNegro").GetComponent (typeof(TransNegro)));
		gProgress = GameGlobal.GetInstance ().gameProgress;
		StartCoroutine (updateTexts ());
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (waitAndDisable ());
	}

	public virtual IEnumerator updateTexts ()
	{
		while (true) {

			// The loop runs for the object's lifetime, but the texts refresh only while
			// constructCam is on; values changed meanwhile appear within a second of reopening.
			if (constructCam.enabled) {
                    
					// For example, 3 free of 10 total inhabitants gives "3/10"; each label's first
					// child TextMesh is then given the same string.
					inhabitantsText.text = string.Empty + gProgress.freeInhabitants + "/" + gProgress.totalInhabitants + string.Empty;
					((TextMesh)inhabitantsText.transform.GetChild (0).GetComponent (typeof(TextMesh))).text = inhabitantsText.text;
					
					softMoneyText.text = string.Empty + gProgress.soft_money;
					((TextMesh)softMoneyText.transform.GetChild (0).GetComponent (typeof(TextMesh))).text = softMoneyText.text;

					hardMoneyText.text = string.Empty + gProgress.hard_money;
					((TextMesh)hardMoneyText.transform.GetChild (0).GetComponent (typeof(TextMesh))).text = hardMoneyText.text;
					
					string _levelText = "Level";
					_levelText = GameGlobal.GetInstance ().mTranslate.translate (_levelText);
					levelText.text = _levelText + " " + gProgress.getLevel ();
					((TextMesh)levelText.transform.GetChild (0).GetComponent (typeof(TextMesh))).text = levelText.text;
				}
			yield return new WaitForSeconds (1.0f);

		}
	}

	// Update is called once per frame
	public virtual void Update ()
	{ 
		if (!(camEnabled) && constructCam.enabled) {
			camEnabled = true;
			foreach (Transform _transform in transform) {
				_transform.gameObject.active = true;
			}
            ((ConstructGUI_sections)transform.GetComponent (typeof(ConstructGUI_sections))).section01Button_click();
		}
	}

	public virtual IEnumerator waitAndDisable ()
	{ 
		yield return new WaitForSeconds (0.5f);
		camEnabled = false;
		constructCam.enabled = false;
		foreach (Transform _transform in transform) {
			_transform.gameObject.active = false;
		}
	}

	public virtual void backButton_click ()
	{
		StartCoroutine (_backButton_click ());
	}

	public virtual void OnEnable ()
	{
		StartCoroutine (_initButtons ());
	}

	public virtual IEnumerator _initButtons ()
	{
		yield return new WaitForSeconds (1);
		initButtons ();
	}

	public virtual void initButtons ()
	{
		// Combine appends backButton_click to the button's existing handlers; disableButtons uses
		// RemoveAll, which removes every copy of it.
		backButton.clickDelegate = ((System.Action)System.Delegate.Combine (backButton.clickDelegate, new System.Action (backButton_click)));
	}

	public virtual void disableButtons ()
	{
		backButton.clickDelegate = ((System.Action)System.Delegate.RemoveAll (backButton.clickDelegate, new System.Action (backButton_click)));
	}

	public virtual IEnumerator _backButton_click ()
	{
		Debug.Log ("Click back");
		// Unhooked first, so more clicks during the fade do not start another transition.
		disableButtons ();
		StartCoroutine (mTrans.NormalToBlackToNormal ());
		// The cameras are switched only once the fade reports fully black, and the in-game buttons
		// are rearmed only after it clears.
		while (!(mTrans.isBlack))
			yield return null;
		constructCam.enabled = false;
		inGameCam.enabled = true;
		imGameGUICam.enabled = true;
		gProgress.currentPopUpLevel = 2;
		gProgress.currentPopUpLevel = 1;
		while (mTrans.isBlack)
			yield return null;
		((InGameGUI)imGameGUICam.transform.GetComponent (typeof(InGameGUI))).initButtons ();
		StartCoroutine (waitAndDisable ());
	}

	public virtual void Main ()
	{
	}
}
