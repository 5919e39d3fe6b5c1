/*
 * Runs the in-game HUD: it wires the main screen's buttons, keeps the population, money and
 * experience read-outs current, and handles building placement, rotation, removal, pausing and
 * level-ups. Start waits until deserialisation ends and the SM-tagged object exists, then
 * subscribes the click handlers and launches three long-running coroutines. Screen changes follow
 * one pattern: raise gProgress.currentPopUpLevel, unsubscribe every button, fade through mTrans,
 * swap cameras while the screen is black, then let the target screen's GUI subscribe its own
 * buttons. The levelUpMode flag links expUpdate, updateLevelStats and closeLevelButton_click, and
 * the shared MoveObject flags on the CamMove object choose which edit branch the ok and cancel
 * buttons take.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class InGameGUI : MonoBehaviour
{
	public GenericButton constructEditButton;

	public GenericButton constructButton;

	public GenericButton questButton;

	public GenericButton okEditButton;

	public GenericButton cancelEditButton;

	public GenericButton rotateButton;

	public GenericButton pauseButton;

	public GenericButton closeLevelButton;

	/// <summary>
	/// Fade controller found by the transNegro tag in Start; the screen-switch coroutines poll its
	/// isBlack flag to swap cameras only while the screen is black.
	/// </summary>
	private TransNegro mTrans;

	public Camera constructCam;

	public Camera inGameCam;

	public Camera imGameGUICam;

	/// <summary>
	/// Shared progress object from the GameGlobal singleton; Start, expSoftHardAcuumulatedStart,
	/// expUpdate and putBuild each reassign it from that same source.
	/// </summary>
	protected GameProgress gProgress;

	protected SceneManager sManager;

	public TextMesh inhabitantsText;

	public TextMesh softMoneyText;

	public TextMesh hardMoneyText;

	public TextMesh levelText;

	public GameObject pauseMenu;

	/// <summary>
	/// Guard so only one rotation coroutine turns the current building at a time; set at the start
	/// of _rotateButton_click and cleared at its end.
	/// </summary>
	private bool inRotation;

	public GameObject playModeObj;

	public GameObject LevelUpModeObj;

	/// <summary>
	/// True from the moment updateLevelStats begins until closeLevelButton_click runs; while set,
	/// expUpdate stalls and further updateLevelStats calls exit at once.
	/// </summary>
	private bool levelUpMode;

	public int mcurrentLevel;

	/// <summary>
	/// Despite the names, mMinLevel and mMaxLevel hold experience thresholds: minExpWithLevel of
	/// the current level and of the next one.
	/// </summary>
	public int mMinLevel;

	public int mMaxLevel;

	public TextMesh mTextLevel;

	/// <summary>
	/// Its local x scale is the fraction of the way from mMinLevel to mMaxLevel, written by
	/// expUpdate.
	/// </summary>
	public Transform barraLevel;

	private AudioSource rotateSound;

	private AudioSource acceptSound;

	public virtual IEnumerator Start()
	{
		// Hidden first so the level-up panel never shows before a level-up actually happens.
		LevelUpModeObj.active = false;
		// Waiting out deserialisation and the SM object's appearance matters because the tag
		// lookups below return null until then, and calling GetComponent on that null would throw.
		while (LevelSerializer.IsDeserializing)
			yield return null;
		while (GameObject.FindGameObjectWithTag("SM") == null)
			yield return null;
		gProgress = GameGlobal.GetInstance().gameProgress;
		mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));
		// Handlers must be subscribed before any click; disableButtons later removes them during
		// screen switches.
		initButtons();
		StartCoroutine(updateTexts());
		StartCoroutine(expSoftHardAcuumulatedStart());
		StartCoroutine(expUpdate());
		((Camera)GetComponent(typeof(Camera))).enabled = true;
		rotateSound = (AudioSource)GameObject.FindGameObjectWithTag("rotateS").GetComponent(typeof(AudioSource));
		acceptSound = (AudioSource)GameObject.FindGameObjectWithTag("accSound").GetComponent(typeof(AudioSource));
		// levelUpDelegate runs once, two seconds after setup finishes.
		yield return new WaitForSeconds(2);
		((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).levelUpDelegate();
	}

	public virtual void initButtons()
	{
		// Delegate.Combine appends, so calling initButtons twice registers each handler twice; the
		// RemoveAll calls in disableButtons remove every copy.
		constructButton.clickDelegate = (System.Action)Delegate.Combine(constructButton.clickDelegate, new System.Action(constructButton_click));
		constructEditButton.clickDelegate = (System.Action)Delegate.Combine(constructEditButton.clickDelegate, new System.Action(constructEditButton_click));
		questButton.clickDelegate = (System.Action)Delegate.Combine(questButton.clickDelegate, new System.Action(questButton_click));
		okEditButton.clickDelegate = (System.Action)Delegate.Combine(okEditButton.clickDelegate, new System.Action(okEditButton_click));
		cancelEditButton.clickDelegate = (System.Action)Delegate.Combine(cancelEditButton.clickDelegate, new System.Action(cancelEditButton_click));
		rotateButton.clickDelegate = (System.Action)Delegate.Combine(rotateButton.clickDelegate, new System.Action(rotateButton_click));
		pauseButton.clickDelegate = (System.Action)Delegate.Combine(pauseButton.clickDelegate, new System.Action(pauseButton_click));
		closeLevelButton.clickDelegate = (System.Action)Delegate.Combine(closeLevelButton.clickDelegate, new System.Action(closeLevelButton_click));
	}

	public virtual void disableButtons()
	{
		constructButton.clickDelegate = (System.Action)Delegate.RemoveAll(constructButton.clickDelegate, new System.Action(constructButton_click));
		constructEditButton.clickDelegate = (System.Action)Delegate.RemoveAll(constructEditButton.clickDelegate, new System.Action(constructEditButton_click));
		questButton.clickDelegate = (System.Action)Delegate.RemoveAll(questButton.clickDelegate, new System.Action(questButton_click));
		pauseButton.clickDelegate = (System.Action)Delegate.RemoveAll(pauseButton.clickDelegate, new System.Action(pauseButton_click));
		closeLevelButton.clickDelegate = (System.Action)Delegate.RemoveAll(closeLevelButton.clickDelegate, new System.Action(closeLevelButton_click));
		okEditButton.clickDelegate = (System.Action)Delegate.RemoveAll(okEditButton.clickDelegate, new System.Action(okEditButton_click));
		cancelEditButton.clickDelegate = (System.Action)Delegate.RemoveAll(cancelEditButton.clickDelegate, new System.Action(cancelEditButton_click));
		rotateButton.clickDelegate = (System.Action)Delegate.RemoveAll(rotateButton.clickDelegate, new System.Action(rotateButton_click));
	}

	public virtual IEnumerator updateTexts()
	{
		while (true)
		{
			// Rebuilt once per second from gProgress, for example 3 free of 10 total shows "3/10".
			inhabitantsText.text = string.Empty + gProgress.freeInhabitants + "/" + gProgress.totalInhabitants + string.Empty;
			softMoneyText.text = string.Empty + gProgress.soft_money;
			hardMoneyText.text = string.Empty + gProgress.hard_money;
			yield return new WaitForSeconds(1);
		}
	}

	public virtual IEnumerator forceUpdate_softMoney()
	{
		// The scale-up animation lives on the text's parent; the Animator is enabled only for half
		// a second so the clip plays once and then stops.
		Animator mAnim = (Animator)softMoneyText.transform.parent.GetComponent(typeof(Animator));
		mAnim.enabled = true;
		mAnim.Play("textScaleUp");
		softMoneyText.text = string.Empty + gProgress.soft_money;
		yield return new WaitForSeconds(0.5f);
		mAnim.enabled = false;
	}

	public virtual IEnumerator forceUpdate_experience()
	{
		Animator mAnim = (Animator)mTextLevel.transform.parent.GetComponent(typeof(Animator));
		mAnim.enabled = true;
		mAnim.Play("textScaleUp");
		// The level text and bar are refreshed by launching another expUpdate instead of writing
		// them here.
		StartCoroutine(expUpdate());
		yield return new WaitForSeconds(0.5f);
		mAnim.enabled = false;
	}

	public virtual IEnumerator forceUpdate_hardMoney()
	{
		Animator mAnim = (Animator)hardMoneyText.transform.parent.GetComponent(typeof(Animator));
		mAnim.enabled = true;
		mAnim.Play("textScaleUp");
		hardMoneyText.text = string.Empty + gProgress.hard_money;
		yield return new WaitForSeconds(0.5f);
		mAnim.enabled = false;
	}

	public virtual void rotateButton_click()
	{
		StartCoroutine(_rotateButton_click());
	}

	public virtual void pauseButton_click()
	{
		StartCoroutine(_pauseButton_click());
	}

	public virtual IEnumerator _pauseButton_click()
	{
		// pauseMenu's active state is the toggle: the first click opens and freezes, the next
		// restores time scale 1 and popup level 1.
		if (!pauseMenu.active)
		{
			pauseMenu.active = true;
			gProgress.currentPopUpLevel = 5;
			// The time scale drops one frame after the menu is activated.
			yield return null;
			// Scaled time is slowed 10000-fold rather than stopped, so a WaitForSeconds of 1 now
			// needs about 10000 real seconds.
			Time.timeScale = 0.0001f;
			StartCoroutine(yieldSave());
		}
		else
		{
			Time.timeScale = 1;
			pauseMenu.active = false;
			gProgress.currentPopUpLevel = 1;
		}
	}

	public virtual IEnumerator yieldSave()
	{
		// One more frame passes before gProgress.OnApplicationPause(true) is called and the screen
		// is restored from the fade.
		yield return null;
		gProgress.OnApplicationPause(true);
		restoreMainGameFromBlack();
	}

	public virtual void restoreMainGameFromBlack()
	{
		// Turns off the loading camera and starts the fade controller's ForceWhite coroutine.
		GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
		StartCoroutine(((TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro))).ForceWhite());
	}

	public virtual IEnumerator _rotateButton_click()
	{
		// Rotation is refused with no selected building, when the building disallows rotation,
		// while it is moving, or while a turn is already running.
		if (!gProgress.lastBuilding)
			yield break;
		if (!((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).canRotate)
			yield break;
		if (((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).mooving)
			yield break;
		if (inRotation)
			yield break;
		inRotation = true;
		rotateSound.Play();
		// The building is temporarily parented under its own "center" child so turning that pivot
		// spins the building about it; the hierarchy is put back after the turn.
		Transform mCenter = gProgress.lastBuilding.transform.Find("center");
		mCenter.parent = null;
		gProgress.lastBuilding.transform.parent = mCenter;
		// The target is 90 degrees past the current heading, for example 350 becomes 440, and
		// DeltaAngle(350, 440) is 90.
		float desiredAngles = mCenter.eulerAngles.y + 90;
		while (Mathf.DeltaAngle(mCenter.rotation.eulerAngles.y, desiredAngles) > 5)
		{
			// Each frame moves a deltaTime*10 share of the remaining angle toward a point 5
			// degrees past the target, so the gap falls below the loop's 5-degree exit instead of
			// shrinking forever.
			float stepAngle = Mathf.LerpAngle(mCenter.rotation.eulerAngles.y, desiredAngles + 5, Time.deltaTime * 10);
			Quaternion stepRotation = mCenter.rotation;
			Vector3 stepEuler = stepRotation.eulerAngles;
			stepEuler.y = stepAngle;
			stepRotation.eulerAngles = stepEuler;
			mCenter.rotation = stepRotation;
			yield return null;
		}
		// Snaps the heading to exactly desiredAngles, removing the overshoot or leftover from the
		// loop.
		Quaternion finalRotation = mCenter.rotation;
		Vector3 finalEuler = finalRotation.eulerAngles;
		finalEuler.y = desiredAngles;
		finalRotation.eulerAngles = finalEuler;
		mCenter.rotation = finalRotation;
		if ((bool)gProgress.lastBuilding.transform.parent)
			gProgress.lastBuilding.transform.parent = null;
		mCenter.parent = gProgress.lastBuilding.transform;
		// EndRotateEditing starts only if the building and its Building component still exist
		// after the multi-frame turn.
		if ((bool)gProgress.lastBuilding && (bool)(Building)gProgress.lastBuilding.GetComponent(typeof(Building)))
			StartCoroutine(((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).EndRotateEditing());
		inRotation = false;
	}

	public virtual void constructEditButton_click()
	{
		StartCoroutine(_constructEditButton_click());
	}

	public virtual IEnumerator _constructEditButton_click()
	{
		Debug.Log("_constructEditButton_click");
		((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode = true;
		yield return new WaitForSeconds(0.3f);
		gProgress.currentPopUpLevel = 1;
	}

	public virtual void constructButton_click()
	{
		StartCoroutine(_constructButton_click());
	}

	public virtual IEnumerator _constructButton_click()
	{
		Debug.Log("_constructButton_click");
		// A popup level of 1000 is set for the transition, and disableButtons stops further clicks
		// on this screen.
		gProgress.currentPopUpLevel = 1000;
		disableButtons();
		StartCoroutine(mTrans.NormalToBlackToNormal());
		// Cameras are swapped only once the fade reaches black, so the switch is hidden.
		while (!mTrans.isBlack)
			yield return null;
		constructCam.enabled = true;
		inGameCam.enabled = false;
		imGameGUICam.enabled = false;
		gProgress.currentPopUpLevel = 2;
		// The construction GUI subscribes its buttons only after the fade has cleared and 0.1
		// seconds more have passed.
		while (mTrans.isBlack)
			yield return null;
		yield return new WaitForSeconds(0.1f);
		((ConstructGUI)constructCam.transform.GetComponent(typeof(ConstructGUI))).initButtons();
	}

	public virtual IEnumerator _mill_click()
	{
		Debug.Log("_mill_click");
		// Same fade-and-swap sequence as the construct button, but with the guiMill camera and
		// popup level 3; info is hidden before the fade clears.
		gProgress.currentPopUpLevel = 1000;
		disableButtons();
		StartCoroutine(mTrans.NormalToBlackToNormal());
		while (!mTrans.isBlack)
			yield return null;
		Camera millCam = (Camera)GameObject.FindGameObjectWithTag("guiMill").GetComponent(typeof(Camera));
		millCam.enabled = true;
		inGameCam.enabled = false;
		imGameGUICam.enabled = false;
		gProgress.currentPopUpLevel = 3;
		((MillGUI)millCam.transform.GetComponent(typeof(MillGUI))).unShowInfo();
		while (mTrans.isBlack)
			yield return null;
		yield return new WaitForSeconds(0.1f);
		((MillGUI)millCam.transform.GetComponent(typeof(MillGUI))).initButtons();
	}

	public virtual void questButton_click()
	{
		StartCoroutine(_questButton_click());
	}

	public virtual IEnumerator _questButton_click()
	{
		Debug.Log("_questButton_click");
		// Same fade-and-swap sequence, enabling the MissionManager's camera and activating and
		// scrolling its quest list while the screen is black.
		gProgress.currentPopUpLevel = 1000;
		disableButtons();
		StartCoroutine(mTrans.NormalToBlackToNormal());
		while (!mTrans.isBlack)
			yield return null;
		MissionManager mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
		((Camera)mMissionManager.transform.GetComponent(typeof(Camera))).enabled = true;
		mMissionManager.questList.active = true;
		((QuestListGUI)mMissionManager.questList.GetComponent(typeof(QuestListGUI))).initScroll();
		inGameCam.enabled = false;
		imGameGUICam.enabled = false;
		gProgress.currentPopUpLevel = 2;
		while (mTrans.isBlack)
			yield return null;
		// The quest list's buttons are subscribed only once questList is set and the fade has
		// cleared.
		while (!mMissionManager.questList)
			yield return null;
		((QuestListGUI)mMissionManager.questList.GetComponent(typeof(QuestListGUI))).initButtons();
	}

	public virtual void okEditButton_click()
	{
		// The first branch confirms a newly placed building (edit mode without remove mode); the
		// else branch confirms moving an existing one (both modes on).
		if (((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode && !((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode)
		{
			if (!((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode)
				return;
			// minNumLastBuilding comes from the building's minNumToConstruct in putBuild and is -1
			// after a cancel, so only a live new building passes.
			if (gProgress.minNumLastBuilding > 0 && gProgress.lastBuilding != null)
			{
				CheckPlacing mCheckPlacing = (CheckPlacing)gProgress.lastBuilding.transform.FindChild("SueloCollider").GetComponent(typeof(CheckPlacing));
				// Only a canPlaceIt value of 0 lets placement go ahead; any other value leaves the
				// building in edit mode.
				if (mCheckPlacing.canPlaceIt == 0)
				{
					((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).toPlaceBuilding();
					// The heading is remembered so putBuild gives the next copy the same rotation.
					gProgress.lastRotationBuilding = gProgress.lastBuilding.transform.rotation.eulerAngles.y;
					// This coroutine resumes a frame later, after the costs below are deducted, so
					// putBuild checks the reduced balance.
					StartCoroutine(waitAndPutAgain((Building)gProgress.lastBuilding.GetComponent(typeof(Building))));
					((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = false;
					// Costs are charged here at confirmation; putBuild only checks that they are
					// affordable.
					gProgress.soft_money = gProgress.soft_money - ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).softMoneyNeeded;
					gProgress.hard_money = gProgress.hard_money - ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).hardMoneyNeeded;
					gProgress.spawnExperience(gProgress.lastBuilding.transform, ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).expReward, true);
					acceptSound.Play();
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewEvento("plant" + ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).prefabName);
				}
			}
		}
		else if (((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode && ((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode)
		{
			if (!((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode)
				return;
			if (gProgress.lastBuilding != null)
			{
				// Confirming a moved building charges nothing; it ends the edit, toggles
				// MoveObject's mode and clears the selection.
				CheckPlacing mCheckPlacing = (CheckPlacing)gProgress.lastBuilding.transform.FindChild("SueloCollider").GetComponent(typeof(CheckPlacing));
				if (mCheckPlacing.canPlaceIt == 0)
				{
					gProgress.lastRotationBuilding = gProgress.lastBuilding.transform.rotation.eulerAngles.y;
					((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).toEditAndRemoveBuildingEnd();
					((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).closeAndOpenEditAndRemoveMode();
					((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = false;
					gProgress.lastBuilding = null;
					acceptSound.Play();
				}
			}
		}
	}

	public virtual void cancelEditButton_click()
	{
		// The first branch discards a building still being placed; the else branch asks to remove
		// an existing one.
		if (((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode && !((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode)
		{
			Debug.Log("cancel button");
			((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = false;
			// CancelBuilding runs only when a building exists; the object is destroyed 0.1 seconds
			// later and the selection is cleared.
			if ((bool)gProgress.lastBuilding)
				((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).CancelBuilding();
			StartCoroutine(DestroyBuilding(gProgress.lastBuilding));
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
		}
		else if (((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode && ((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode)
		{
			// Removal is refused unless the building allows it and soft money covers its removal
			// cost, for example a cost of 50 with 40 on hand returns here.
			if (!((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).canRemove)
				return;
			if (((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).softMoneyToRemove > gProgress.soft_money)
				return;
			StartCoroutine(((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).RemoveButton(gProgress.lastBuilding));
		}
	}

	public virtual IEnumerator DestroyBuilding(GameObject mObject)
	{
		// Destruction is delayed 0.1 seconds before Destroy is called on the given object.
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(mObject);
	}

	public virtual IEnumerator waitAndPutAgain(Building _building)
	{
		yield return null;
		// Only decorations that still exist one frame after placement spawn another copy of the
		// same prefab, so they can be placed one after another.
		if ((bool)_building && _building.isDecoration)
		{
			Debug.Log("put again");
			putBuild(_building.prefabName, _building);
		}
	}

	public virtual void putBuild(string prefabName, Building _building)
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		Transform mAux = GameObject.FindGameObjectWithTag("CamMove").transform;
		// The prefab is loaded from Resources by name and instantiated before any affordability
		// check.
		GameObject mBuilding = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName, typeof(GameObject)));
		gProgress.lastBuilding = mBuilding;
		gProgress.minNumLastBuilding = ((Building)mBuilding.GetComponent(typeof(Building))).minNumToConstruct;
		// The copy is kept only if free inhabitants reach minNumToConstruct, both money balances
		// cover its costs and the level meets requestedLevel; for example soft money 150 before a
		// 100 placement leaves 50, which fails the next 100 check.
		if (gProgress.freeInhabitants < gProgress.minNumLastBuilding || gProgress.soft_money < ((Building)mBuilding.GetComponent(typeof(Building))).softMoneyNeeded || gProgress.hard_money < ((Building)mBuilding.GetComponent(typeof(Building))).hardMoneyNeeded || gProgress.getLevel() < ((Building)mBuilding.GetComponent(typeof(Building))).requestedLevel)
		{
			Debug.Log("no enought free habitants to construct");
			UnityEngine.Object.Destroy(mBuilding);
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
		}
		else
		{
			// The copy is placed 2 units along the previous building's right axis, then dropped to
			// height 0.
			mBuilding.transform.position = _building.transform.position + _building.transform.right * 2;
			Vector3 groundPosition = mBuilding.transform.position;
			groundPosition.y = 0;
			mBuilding.transform.position = groundPosition;
			Quaternion buildingRotation = mBuilding.transform.rotation;
			Vector3 buildingEuler = buildingRotation.eulerAngles;
			// Applies the heading recorded when the previous building was confirmed.
			buildingEuler.y = gProgress.lastRotationBuilding;
			buildingRotation.eulerAngles = buildingEuler;
			mBuilding.transform.rotation = buildingRotation;
			((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = true;
			constructCam.enabled = false;
			inGameCam.enabled = true;
			imGameGUICam.enabled = true;
			gProgress.currentPopUpLevel = 2;
			gProgress.currentPopUpLevel = 1;
			//((InGameGUI)((Component)((Component)imGameGUICam).transform).GetComponent(typeof(InGameGUI))).initButtons();
		}
	}

	public virtual IEnumerator expSoftHardAcuumulatedStart()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		// Level values are computed only after gProgress reports ready, to avoid reading unloaded
		// experience.
		while (!gProgress.isReady)
			yield return null;
		mcurrentLevel = gProgress.levelWithExp((int)gProgress.experience);
		mMinLevel = (int)gProgress.minExpWithLevel(mcurrentLevel);
		mMaxLevel = (int)gProgress.minExpWithLevel(mcurrentLevel + 1);
		gProgress.currentLevel = mcurrentLevel;
		yield return new WaitForSeconds(0.5f);
		bool autoclick = false;
		// autoclick is true when experience is 21 or less, and is passed to every spawn call
		// below.
		if (!(gProgress.experience > 21))
			autoclick = true;
		// A positive accumulatedMiniGame marks pending rewards; they are paid after time is ready,
		// the fade has cleared and two more seconds have passed.
		if (gProgress.accumulatedMiniGame > 0)
		{
			TransNegro mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
			while (!gProgress.timeIsReady)
				yield return null;
			while (mTrans.isBlack)
				yield return null;
			yield return new WaitForSeconds(2f);
			Debug.Log("cobrando miniJuego");
			Transform gameHouse = null;
			// accumulatedMiniGame 1 to 5 picks the tagged building and accumulatedLevelMiniGame 1
			// to 4 picks the spawnObject index; each pair gets a distinct index, and other values
			// spawn no object.
			if (gProgress.accumulatedMiniGame == 1)
			{
				gameHouse = GameObject.FindGameObjectWithTag("CalimeroHouse").transform;
				((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewEvento("calimeroGame01");
				if (gProgress.accumulatedLevelMiniGame == 1)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 0);
				if (gProgress.accumulatedLevelMiniGame == 2)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 1);
				if (gProgress.accumulatedLevelMiniGame == 3)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 2);
				if (gProgress.accumulatedLevelMiniGame == 4)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 3);
			}
			if (gProgress.accumulatedMiniGame == 2)
			{
				gameHouse = GameObject.FindGameObjectWithTag("MovingCompany").transform;
				if (gProgress.accumulatedLevelMiniGame == 1)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 4);
				if (gProgress.accumulatedLevelMiniGame == 2)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 5);
				if (gProgress.accumulatedLevelMiniGame == 3)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 6);
				if (gProgress.accumulatedLevelMiniGame == 4)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 7);
			}
			if (gProgress.accumulatedMiniGame == 3)
			{
				gameHouse = GameObject.FindGameObjectWithTag("Prision").transform;
				if (gProgress.accumulatedLevelMiniGame == 1)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 16);
				if (gProgress.accumulatedLevelMiniGame == 2)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 17);
				if (gProgress.accumulatedLevelMiniGame == 3)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 18);
				if (gProgress.accumulatedLevelMiniGame == 4)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 19);
			}
			if (gProgress.accumulatedMiniGame == 4)
			{
				gameHouse = GameObject.FindGameObjectWithTag("School").transform;
				if (gProgress.accumulatedLevelMiniGame == 1)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 8);
				if (gProgress.accumulatedLevelMiniGame == 2)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 9);
				if (gProgress.accumulatedLevelMiniGame == 3)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 10);
				if (gProgress.accumulatedLevelMiniGame == 4)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 11);
			}
			if (gProgress.accumulatedMiniGame == 5)
			{
				gameHouse = GameObject.FindGameObjectWithTag("SpringBoardHill").transform;
				if (gProgress.accumulatedLevelMiniGame == 1)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 12);
				if (gProgress.accumulatedLevelMiniGame == 2)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 13);
				if (gProgress.accumulatedLevelMiniGame == 3)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 14);
				if (gProgress.accumulatedLevelMiniGame == 4)
					gProgress.spawnObject(gameHouse.Find("center"), autoclick, 15);
			}
			// gameHouse stays null when accumulatedMiniGame is outside 1 to 5, and then the camera
			// does not move.
			if ((bool)gameHouse)
				StartCoroutine(focusCamOnPosition(gameHouse.FindChild("center").position));
			if (gProgress.accumulatedSoftMoney > 0)
				gProgress.spawnSoftMoney(gameHouse.Find("center"), gProgress.accumulatedSoftMoney, autoclick);
			if (gProgress.accumulatedHardMoney > 0)
				gProgress.spawnHardMoney(gameHouse.Find("center"), gProgress.accumulatedHardMoney, autoclick);
			if (gProgress.accumulatedExperience > 0)
				gProgress.spawnExperience(gameHouse.Find("center"), gProgress.accumulatedExperience, autoclick);
		}
		// The accumulators are cleared whether or not rewards were paid; accumulatedLevelMiniGame
		// is left as is.
		gProgress.accumulatedMiniGame = 0;
		gProgress.accumulatedExperience = 0;
		gProgress.accumulatedSoftMoney = 0;
		gProgress.accumulatedHardMoney = 0;
	}

	public virtual IEnumerator expUpdate()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		while (!gProgress.isReady)
			yield return null;
		while (true)
		{
			// Once experience reaches mMaxLevel, a level-up is started; updateLevelStats ignores
			// the call if one is already running.
			if (!(gProgress.experience < mMaxLevel))
			{
				Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gProgress.experience, "  "), mMaxLevel));
				StartCoroutine(updateLevelStats());
			}
			// The text and bar are not refreshed while the level-up panel is open.
			while (levelUpMode)
				yield return null;
			levelText.text = string.Empty + mcurrentLevel;
			Vector3 barScale = barraLevel.localScale;
			// Progress within the level, for example min 100, max 300 and experience 250 give 0.75
			// and "75%".
			barScale.x = (gProgress.experience * 1f - mMinLevel * 1f) / (mMaxLevel * 1f - mMinLevel * 1f);
			barraLevel.localScale = barScale;
			// Values above 1 are clamped to 1; nothing is clamped below 0.
			if (!(barraLevel.localScale.x <= 1))
			{
				Vector3 clampedScale = barraLevel.localScale;
				clampedScale.x = 1;
				barraLevel.localScale = clampedScale;
			}
			mTextLevel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, barraLevel.localScale.x * 100), "%");
			yield return new WaitForSeconds(1);
		}
	}

	public virtual IEnumerator updateLevelStats()
	{
		// Re-entry guard: a second call while levelUpMode is set returns immediately.
		if (levelUpMode)
			yield break;
		levelUpMode = true;
		StartCoroutine(((unShowGUI)GetComponent(typeof(unShowGUI))).showMenu());
		// The level-up waits for any open popup to close, then for edit mode to end (polled every
		// half second), then for popups again.
		while (gProgress.currentPopUpLevel > 1)
			yield return null;
		StartCoroutine(((unShowGUI)GetComponent(typeof(unShowGUI))).showMenu());
		yield return new WaitForSeconds(0.5f);
		MoveObject mObject = (MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject));
		while (mObject.inEditMode)
			yield return new WaitForSeconds(0.5f);
		while (gProgress.currentPopUpLevel > 1)
			yield return null;
		// Edit, info and plant modes are forced off before the level-up panel is shown.
		mObject.inEditMode = false;
		mObject.inInfoMode = false;
		((ClickPantation)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(ClickPantation))).inPlantMode = false;
		((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).levelUpDelegate();
		// Setting popup level 10000 keeps it above 1 until closeLevelButton_click brings it back
		// to 1.
		gProgress.currentPopUpLevel = 10000;
		// Each call advances exactly one level; if experience also passes the new mMaxLevel,
		// expUpdate starts another level-up after this one closes.
		mcurrentLevel++;
		mMinLevel = (int)GameGlobal.GetInstance().gameProgress.minExpWithLevel(mcurrentLevel);
		mMaxLevel = (int)GameGlobal.GetInstance().gameProgress.minExpWithLevel(mcurrentLevel + 1);
		gProgress.currentLevel = mcurrentLevel;
		// Rewards are read from the arrays at the new level's index.
		gProgress.hard_money = gProgress.hard_money + gProgress.hardMoneReward[mcurrentLevel];
		gProgress.soft_money = gProgress.soft_money + gProgress.softMoneReward[mcurrentLevel];
		playModeObj.active = false;
		LevelUpModeObj.active = true;
		StartCoroutine(((unShowGUI)GetComponent(typeof(unShowGUI))).levelUpEffect());
		((AudioSource)GameObject.Find("00Music2D/ReadySound").GetComponent(typeof(AudioSource))).Play();
		StartCoroutine(((PlantationGUIInfo)GetComponent(typeof(PlantationGUIInfo)))._Update());
	}

	public virtual void closeLevelButton_click()
	{
		// The popup level returns to 1 after 0.3 seconds; the play panel reappears only when not
		// in edit mode.
		StartCoroutine(waitAndPopUpLevel());
		if (((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode)
			playModeObj.active = false;
		else
			playModeObj.active = true;
		LevelUpModeObj.active = false;
		// Clearing the flag lets expUpdate resume refreshing and allows the next level-up.
		levelUpMode = false;
	}

	public virtual IEnumerator waitAndPopUpLevel()
	{
		yield return new WaitForSeconds(0.3f);
		gProgress.currentPopUpLevel = 1;
	}

	public virtual IEnumerator focusCamOnPosition(Vector3 futurePos)
	{
		// Moves the camera rig's target, not the camera itself, toward a point 20 units lower in
		// both x and z than the goal, at a fixed height.
		Transform myCam = ((MoveCamera)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveCamera))).target;
		float myCamY = myCam.position.y;
		float mTime = 0;
		// Runs for 2 seconds of scaled time, moving a deltaTime*10 share of the remaining distance
		// each frame and restoring the original height after every step.
		while (mTime < 2)
		{
			myCam.position = Vector3.Lerp(myCam.position, new Vector3(futurePos.x - 20, myCamY, futurePos.z - 20), Time.deltaTime * 10);
			Vector3 stepPosition = myCam.position;
			stepPosition.y = myCamY;
			myCam.position = stepPosition;
			mTime += Time.deltaTime;
			yield return null;
		}
		Vector3 finalPosition = myCam.position;
		finalPosition.y = myCamY;
		myCam.position = finalPosition;
	}
}
