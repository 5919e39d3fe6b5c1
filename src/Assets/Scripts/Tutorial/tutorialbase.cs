// tutorialbase: base of the tutorial steps tutorial01..07 (popup dialog, waits for button clicks and buildings).
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialbase : MonoBehaviour
{
	public Camera mCam;
	public GameObject popUp;
	public TextMesh popUpText;
	public string[] dialog;
	public ConstructGUI_sections constructGUI;

	protected GameProgress gProgress;
	protected int mNumDialog;
	protected bool waitClick;

	public virtual void Start()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
	}

	public virtual IEnumerator initTutorial()
	{
		yield break;
	}

	// Starts the chain once a loaded village is back and its shop tiles have shown their buildings (a tile makes one
	// for a frame), unless the house the chain builds stands already; a chain that goes on from another (before)
	// starts only where that house stands.
	protected IEnumerator startChain(string before, string house, IEnumerator chain)
	{
		while (LevelSerializer.IsDeserializing)
			yield return null;
		yield return new WaitForSeconds(0.5f);
		if ((before == null || GameObject.FindGameObjectWithTag(before)) && !GameObject.FindGameObjectWithTag(house))
			StartCoroutine(chain);
	}

	// One page of dialog per tap; a tap counts once the page has been shown for more than 1 s (as MissionManager.processDialog).
	public virtual IEnumerator processDialog(TextMesh mPopUpTextMesh)
	{
		float mTapTime = 0f;
		while (mNumDialog < dialog.Length)
		{
			mPopUpTextMesh.text = GameGlobal.GetInstance().mTranslate.translate(dialog[mNumDialog]);
			mTapTime = 0f;
			while (!Input.anyKeyDown || mTapTime <= 1f)
			{
				mTapTime += Time.deltaTime;
				yield return null;
			}
			mNumDialog++;
			mPopUpTextMesh.text = string.Empty;
			yield return new WaitForSeconds(0.1f);
		}
	}

	// Waits until mButton itself is pressed (the step's handlers set waitClick for any of its buttons).
	// mPopUpLevel: the popup level of the GUI the button is on (1 game GUI, 2 construct GUI, 3 placing).
	public virtual IEnumerator waitForButton(GenericButton mButton, int mPopUpLevel)
	{
		bool pressed = false;
		System.Action press = delegate { pressed = true; };
		mButton.clickDelegate += press;
		gProgress.currentPopUpLevel = Mathf.Min(gProgress.currentPopUpLevel, mPopUpLevel);
		while (!pressed)
			yield return null;
		mButton.clickDelegate -= press;
	}

	// Waits until the building is Ready, then until the player taps it (the step hooks the building's clickDelegate).
	public virtual IEnumerator waitForBuild(Building mBuilding)
	{
		while (mBuilding.state != BuildingState.Ready)
			yield return null;
		waitClick = false;
		gProgress.currentPopUpLevel = mBuilding.popUpLevel;
		while (!waitClick)
			yield return null;
	}

	public virtual IEnumerator focusCamOnPosition()
	{
		yield break;
	}

	public virtual void constructButton_click()
	{
	}

	public virtual void gallatecHouseButton_click()
	{
	}

	public virtual void okButton_click()
	{
	}

	public virtual void cancelButton_click()
	{
	}

	public virtual void calimeroHouse_click()
	{
	}

	public virtual void minecartButton_click()
	{
	}

	public virtual IEnumerator _minecartButton_click()
	{
		yield break;
	}
}
