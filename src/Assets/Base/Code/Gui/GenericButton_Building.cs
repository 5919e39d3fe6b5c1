/*
 * Shows one building from the construction menu and, when clicked, starts placing it. mStart loads
 * the prefab named by mPrefabName from Resources and makes a temporary copy to read its Building
 * data. It fills in the lock, price, time, experience and bonus texts, then destroys the copy.
 * Clicked runs putBuild, which checks inhabitants, money, level, the once-only rule and the
 * Gallatec flag, and either opens a dialog through showDialog or drops the building near the
 * camera and swaps cameras during a black fade. gProgress.currentPopUpLevel is shared state that
 * decides whether a dialog may open.
 */
using System;
using System.Collections;

[Serializable]
public class GenericButton_Building : GenericButton
{
	private UnityEngine.Camera constructCam;

	private UnityEngine.Camera inGameCam;

	private UnityEngine.Camera imGameGUICam;

	public string mPrefabName;

	public UnityEngine.TextMesh titleText;

	private UnityEngine.TextMesh titleText_back;

	private UnityEngine.TextMesh titleText_back_shadow;

	public UnityEngine.Renderer hardMRender;

	public UnityEngine.Renderer softMRender;

	public UnityEngine.Renderer button_Const;

	public UnityEngine.TextMesh priceText;

	public UnityEngine.GameObject lockObject;

	public UnityEngine.Renderer mTextureRenderer;

	public UnityEngine.TextMesh timeToConstruct;

	public UnityEngine.TextMesh expToConstruct;

	private UnityEngine.TextMesh timeToConstruct_s;

	private UnityEngine.TextMesh expToConstruct_s;

	public UnityEngine.GameObject noComun01;

	public UnityEngine.GameObject noComun02;

	public UnityEngine.GameObject noComun03;

	public UnityEngine.Renderer ojbMat01;

	public UnityEngine.Renderer ojbMat02;

	public UnityEngine.Renderer ojbMat03;

	public UnityEngine.Renderer ojbMat04;

	public UnityEngine.TextMesh timeToPlay;

	private UnityEngine.TextMesh timeToPlay_s;

	public UnityEngine.TextMesh bonus_text;

	private UnityEngine.TextMesh bonus_text_s;

	public UnityEngine.GameObject expTime;

	public UnityEngine.GameObject softTime;

	public UnityEngine.GameObject hardTime;

	public override void Start()
	{
		base.Start();
		// Each camera is looked up by tag only when its field is unset. Start runs again from
		// OnEnable, so references found earlier are kept. The check uses Unity's object truth
		// test, which also treats a destroyed object as unset.
		mCam = (!mCam) ? ((UnityEngine.Camera)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(UnityEngine.Camera))) : mCam;
		constructCam = ((!constructCam) ? mCam : constructCam);
		inGameCam = ((!inGameCam) ? UnityEngine.Camera.mainCamera : inGameCam);
		imGameGUICam = ((!imGameGUICam) ? ((UnityEngine.Camera)UnityEngine.GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(UnityEngine.Camera))) : imGameGUICam);
		gProgress = ((!gProgress) ? GameGlobal.GetInstance().gameProgress : gProgress);
		mStart();
		// Subscribing to level-ups is put off to a coroutine so it can wait for deserialization to
		// finish.
		StartCoroutine_Auto(setUpDelegate());
	}

	public override void OnEnable()
	{
		// Unity also calls Start by itself, so this setup can run more than once for the same
		// button. That is harmless because the lookups keep existing references and the delegate
		// is removed before it is added.
		Start();
	}

	public virtual IEnumerator setUpDelegate()
	{
		// The SceneManager is looked up only once no level is being deserialized.
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		SceneManager sceneManager = (SceneManager)UnityEngine.GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));
		// Removing before adding keeps exactly one subscription, however many times Start runs.
		sceneManager.levelUpDelegate -= levelUpRecive;
		sceneManager.levelUpDelegate += levelUpRecive;
	}

	/// <summary>
	/// On level-up, mStart runs again so that lock and price state follow the new level.
	/// </summary>
	public virtual void levelUpRecive()
	{
		mStart();
	}

	public virtual void mStart()
	{
		// An empty prefab name shows a placeholder title and skips all other setup, including the
		// Resources load.
		if (mPrefabName.Length == 0)
		{
			titleText.text = "no-item";
		}
		else
		{
			// Each shadow text mesh is the first child of its main text mesh and always receives
			// the same string.
			timeToConstruct_s = (UnityEngine.TextMesh)timeToConstruct.transform.GetChild(0).GetComponent(typeof(UnityEngine.TextMesh));
			expToConstruct_s = (UnityEngine.TextMesh)expToConstruct.transform.GetChild(0).GetComponent(typeof(UnityEngine.TextMesh));
			timeToPlay_s = (UnityEngine.TextMesh)timeToPlay.transform.GetChild(0).GetComponent(typeof(UnityEngine.TextMesh));
			bonus_text_s = (UnityEngine.TextMesh)bonus_text.transform.GetChild(0).GetComponent(typeof(UnityEngine.TextMesh));
			titleText_back = (UnityEngine.TextMesh)transform.Find("GameObject_Back/Title_text").GetComponent(typeof(UnityEngine.TextMesh));
			titleText_back_shadow = (UnityEngine.TextMesh)titleText_back.transform.GetChild(0).GetComponent(typeof(UnityEngine.TextMesh));
			titleText.text = GameGlobal.GetInstance().mTranslate.translate(mPrefabName);
			// An empty translation is retried once after a delay by waitAndTranslate.
			if (titleText.text.Length == 0)
			{
				StartCoroutine_Auto(waitAndTranslate());
			}
			titleText_back.text = titleText.text;
			titleText_back_shadow.text = titleText.text;
			// This copy exists only to read its components and is destroyed at the end of this
			// method.
			UnityEngine.GameObject house = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load(mPrefabName, typeof(UnityEngine.GameObject)));
			// Everything starts hidden and the collider starts disabled. Only the soft-money and
			// hard-money branches below make the button clickable again, so locked or free
			// buildings cannot be pressed.
			hardMRender.enabled = false;
			softMRender.enabled = false;
			button_Const.enabled = false;
			lockObject.active = false;
			((UnityEngine.Collider)transform.GetComponent(typeof(UnityEngine.Collider))).enabled = false;
			priceText.text = string.Empty;
			Building building = (Building)house.GetComponent(typeof(Building));
			// The checks run in order and the first match wins: level lock, Gallatec lock, soft
			// price, hard price. For example, with requestedLevel 5 at level 3 the lock shows with
			// the translated "Level" plus " 5". A building with both prices shows only the soft
			// one.
			if (building.requestedLevel > gProgress.getLevel())
			{
				lockObject.active = true;
				string text = "Level";
				text = GameGlobal.GetInstance().mTranslate.translate(text);
				priceText.text = text + " " + building.requestedLevel;
			}
			else if (mPrefabName.Equals("GallatecHouse") && !gProgress.canGallatec)
			{
				lockObject.active = true;
				priceText.text = string.Empty;
			}
			else if (building.softMoneyNeeded > 0)
			{
				softMRender.enabled = true;
				button_Const.enabled = true;
				priceText.text = string.Empty + building.softMoneyNeeded;
				((UnityEngine.Collider)transform.GetComponent(typeof(UnityEngine.Collider))).enabled = true;
			}
			else if (building.hardMoneyNeeded > 0)
			{
				hardMRender.enabled = true;
				button_Const.enabled = true;
				priceText.text = string.Empty + building.hardMoneyNeeded;
				((UnityEngine.Collider)transform.GetComponent(typeof(UnityEngine.Collider))).enabled = true;
			}
			if ((bool)building.mGuiTexture)
			{
				mTextureRenderer.material.SetTexture("_MainTex", building.mGuiTexture);
			}
			// secondsToConstruct is cut to whole seconds before formatting.
			timeToConstruct.text = gProgress.toHHMMSS((int)building.secondsToConstruct);
			timeToConstruct_s.text = timeToConstruct.text;
			expToConstruct.text = building.expReward + string.Empty;
			expToConstruct_s.text = expToConstruct.text;
			// The three info groups and three time icons are reset so that at most one group shows
			// for this building.
			noComun01.active = false;
			noComun02.active = false;
			noComun03.active = false;
			expTime.active = false;
			softTime.active = false;
			hardTime.active = false;
			// A non-empty mObjectInfo is read at indices 0 to 3, so it is expected to hold at
			// least four entries.
			if (building.mObjectInfo.Length > 0)
			{
				noComun01.active = true;
				ojbMat01.material.mainTexture = building.mObjectInfo[0].mMaterial.mainTexture;
				ojbMat02.material.mainTexture = building.mObjectInfo[1].mMaterial.mainTexture;
				ojbMat03.material.mainTexture = building.mObjectInfo[2].mMaterial.mainTexture;
				ojbMat04.material.mainTexture = building.mObjectInfo[3].mMaterial.mainTexture;
			}
			else if ((bool)(BuildingCalimero)house.GetComponent(typeof(BuildingCalimero)) || (bool)(BuildingSchool)house.GetComponent(typeof(BuildingSchool)) || (bool)(BuildingSpringBoard)house.GetComponent(typeof(BuildingSpringBoard)) || (bool)(BuildingMoving)house.GetComponent(typeof(BuildingMoving)) || (bool)(BuildingPrision)house.GetComponent(typeof(BuildingPrision)))
			{
				// These five building types show their wait time in the second info group.
				noComun02.active = true;
				timeToPlay.text = gProgress.toHHMMSS(building.waitTime);
				timeToPlay_s.text = timeToPlay.text;
			}
			else if ((bool)(BuildingDoVinci)house.GetComponent(typeof(BuildingDoVinci)))
			{
				noComun03.active = true;
				bonus_text.text = "+10%";
				bonus_text_s.text = bonus_text.text;
			}
			else if ((bool)(BuildingCinema)house.GetComponent(typeof(BuildingCinema)))
			{
				noComun03.active = true;
				expTime.active = false;
				// The bonus reads reward, then "/ ", then the formatted wait. For example,
				// WT_expReward 50 with waitTime 3600 gives "50/ " followed by toHHMMSS(3600).
				bonus_text.text = string.Empty + building.WT_expReward + "/ " + gProgress.toHHMMSS(building.waitTime);
				bonus_text_s.text = bonus_text.text;
			}
			else if ((bool)(BuildingTrader)house.GetComponent(typeof(BuildingTrader)))
			{
				noComun03.active = true;
				softTime.active = false;
				bonus_text.text = string.Empty + building.WT_softReward + "/ " + gProgress.toHHMMSS(building.waitTime);
				bonus_text_s.text = bonus_text.text;
			}
			else if ((bool)(BuildingNewstand)house.GetComponent(typeof(BuildingNewstand)))
			{
				noComun03.active = true;
				hardTime.active = false;
				bonus_text.text = string.Empty + building.WT_hardReward + "/ " + gProgress.toHHMMSS(building.waitTime);
				bonus_text_s.text = bonus_text.text;
			}
			else if ((bool)(BuildingPaperazzi)house.GetComponent(typeof(BuildingPaperazzi)))
			{
				noComun03.active = true;
				bonus_text.text = "+10% / 24H";
				bonus_text_s.text = bonus_text.text;
			}
			// The preview copy is removed here, so no building stays in the scene after the button
			// is set up.
			UnityEngine.Object.Destroy(house);
		}
	}

	public virtual IEnumerator waitAndTranslate()
	{
		yield return new UnityEngine.WaitForSeconds(0.1f);
		// This is the single retry; if the translation is still empty, the title stays empty.
		titleText.text = GameGlobal.GetInstance().mTranslate.translate(mPrefabName);
		titleText_back.text = titleText.text;
		titleText_back_shadow.text = titleText.text;
	}

	public override void Clicked()
	{
		// A button with no prefab name does nothing when clicked.
		if (mPrefabName.Length > 0)
		{
			StartCoroutine_Auto(putBuild(mPrefabName));
		}
	}

	public virtual IEnumerator showDialog(int kind)
	{
		// A dialog opens only while the popup level is below 3. It raises the level to 3 while
		// open and lowers it to 2 when dismissed.
		if (gProgress.currentPopUpLevel >= 3)
		{
			yield break;
		}
		gProgress.currentPopUpLevel = 3;
		((ConstructGUI)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(ConstructGUI))).mDialog.active = true;
		string mText = "test message";
		// Kinds 1 to 5 map to inhabitants, soft money, hard money, experience level and once-only.
		// Any other value keeps the default text. The English sentence itself is the key passed to
		// translate.
		mText = ((kind != 1) ? ((kind != 2) ? ((kind != 3) ? ((kind != 4) ? ((kind != 5) ? mText : "This building can only be built once") : "No enought experience to construct") : "No enought hard money to construct") : "No enought soft Money to construct") : "No enought free habitants to construct");
		mText = GameGlobal.GetInstance().mTranslate.translate(mText);
		((ConstructGUI)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(ConstructGUI))).mDialogText.text = mText;
		TextSize myTextSize = new TextSize(((ConstructGUI)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(ConstructGUI))).mDialogText);
		UnityEngine.Debug.Log(myTextSize.width);
		myTextSize.FitToWidth(18f);
		// Key presses during the first half second are ignored, because anyKeyDown is true only in
		// the frame a key goes down.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		while (!UnityEngine.Input.anyKeyDown)
		{
			yield return null;
		}
		gProgress.currentPopUpLevel = 2;
		((ConstructGUI)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(ConstructGUI))).mDialog.active = false;
	}

	public virtual IEnumerator putBuild(string prefabName)
	{
		// The progress object is fetched again rather than relying on the copy cached in Start.
		gProgress = GameGlobal.GetInstance().gameProgress;
		UnityEngine.Transform camPos = UnityEngine.GameObject.FindGameObjectWithTag("CamMove").transform;
		UnityEngine.GameObject house = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load(prefabName, typeof(UnityEngine.GameObject)));
		// The pending building and its inhabitant minimum are stored in shared progress. Every
		// rejection path below clears them back to null and -1.
		gProgress.lastBuilding = house;
		gProgress.minNumLastBuilding = ((Building)house.GetComponent(typeof(Building))).minNumToConstruct;
		// Only the first failing requirement gets a dialog. For example, 2 free inhabitants
		// against a minimum of 3, with too little soft money as well, shows only kind 1. All
		// values are still logged.
		if (gProgress.freeInhabitants < gProgress.minNumLastBuilding || gProgress.soft_money < ((Building)house.GetComponent(typeof(Building))).softMoneyNeeded || gProgress.hard_money < ((Building)house.GetComponent(typeof(Building))).hardMoneyNeeded || gProgress.getLevel() < ((Building)house.GetComponent(typeof(Building))).requestedLevel)
		{
			if (gProgress.freeInhabitants < gProgress.minNumLastBuilding)
			{
				StartCoroutine_Auto(showDialog(1));
			}
			else if (gProgress.soft_money < ((Building)house.GetComponent(typeof(Building))).softMoneyNeeded)
			{
				StartCoroutine_Auto(showDialog(2));
			}
			else if (gProgress.hard_money < ((Building)house.GetComponent(typeof(Building))).hardMoneyNeeded)
			{
				StartCoroutine_Auto(showDialog(3));
			}
			else if (gProgress.getLevel() < ((Building)house.GetComponent(typeof(Building))).requestedLevel)
			{
				StartCoroutine_Auto(showDialog(4));
			}
			UnityEngine.Debug.Log("no enought free habitants to construct");
			UnityEngine.Debug.Log(gProgress.freeInhabitants);
			UnityEngine.Debug.Log(gProgress.soft_money);
			UnityEngine.Debug.Log(gProgress.hard_money);
			UnityEngine.Debug.Log(gProgress.getLevel());
			UnityEngine.Debug.Log("--------------------");
			UnityEngine.Debug.Log(gProgress.minNumLastBuilding);
			UnityEngine.Debug.Log(((Building)house.GetComponent(typeof(Building))).softMoneyNeeded);
			UnityEngine.Debug.Log(((Building)house.GetComponent(typeof(Building))).hardMoneyNeeded);
			UnityEngine.Debug.Log(((Building)house.GetComponent(typeof(Building))).requestedLevel);
			UnityEngine.Object.Destroy(house);
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
			yield break;
		}
		// This counts objects whose tag equals the prefab name. The new instance is counted only
		// if the prefab carries that tag, in which case 2 means an earlier copy already exists.
		if (((Building)house.GetComponent(typeof(Building))).once && UnityEngine.GameObject.FindGameObjectsWithTag(prefabName).Length >= 2)
		{
			UnityEngine.Object.Destroy(house);
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
			StartCoroutine_Auto(showDialog(5));
			yield break;
		}
		// A Gallatec rejection gives no dialog, unlike the other checks.
		if (prefabName.Equals("GallatecHouse") && !gProgress.canGallatec)
		{
			UnityEngine.Object.Destroy(house);
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
			yield break;
		}
		UnityEngine.Vector3 position = house.transform.position;
		// The building is placed 30 units ahead of the camera rig on x and z, rounded by
		// Utils.roundToEven, and put on the ground at y 0.
		position.x = Utils.roundToEven(camPos.position.x + 30f);
		house.transform.position = position;
		position = house.transform.position;
		position.z = Utils.roundToEven(camPos.position.z + 30f);
		house.transform.position = position;
		position = house.transform.position;
		position.y = 0;
		house.transform.position = position;
		// Only these three decor types zoom the camera to its maximum before placement.
		if ((bool)(BuildingDecor01)house.GetComponent(typeof(BuildingDecor01)))
		{
			StartCoroutine_Auto(((MoveCamera)UnityEngine.GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveCamera))).ZoomMax());
		}
		else if ((bool)(BuildingDecor_well)house.GetComponent(typeof(BuildingDecor_well)))
		{
			StartCoroutine_Auto(((MoveCamera)UnityEngine.GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveCamera))).ZoomMax());
		}
		else if ((bool)(BuildingDecor_arbol01)house.GetComponent(typeof(BuildingDecor_arbol01)))
		{
			StartCoroutine_Auto(((MoveCamera)UnityEngine.GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveCamera))).ZoomMax());
		}
		((MoveObject)UnityEngine.GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = true;
		// The fade goes to black and back. The camera swap below happens while the screen is
		// black, so it is not visible.
		TransNegro mTrans = (TransNegro)UnityEngine.GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		StartCoroutine_Auto(mTrans.NormalToBlackToNormal());
		// Two frames pass before the popup level is raised to 1000, which keeps dialogs from
		// opening during the transition.
		yield return null;
		yield return null;
		gProgress.currentPopUpLevel = 1000;
		while (!mTrans.isBlack)
		{
			yield return null;
		}
		constructCam.enabled = false;
		inGameCam.enabled = true;
		imGameGUICam.enabled = true;
		// Only the final value, 1, remains in effect.
		gProgress.currentPopUpLevel = 2;
		gProgress.currentPopUpLevel = 1;
		// Once the fade has cleared, the in-game buttons are rebuilt and the construction GUI is
		// asked to close itself.
		while (mTrans.isBlack)
		{
			yield return null;
		}
		((InGameGUI)imGameGUICam.transform.GetComponent(typeof(InGameGUI))).initButtons();
		StartCoroutine_Auto(((ConstructGUI)UnityEngine.GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(ConstructGUI))).waitAndDisable());
	}
}
