// Base of every village building: its shop data, placing, construction by the villagers, the waiting and making timers with their rewards, and edit/move/remove mode.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one village building as a per-frame state machine over BuildingState, driven from Update.
/// Start takes one of three paths (server load, save load or fresh placing), and each one adds to
/// serialized; Update does nothing until that count reaches 2. A loaded building rebuilds its
/// children and its unsaved shop data from the prefab named prefabName. Construction gathers
/// inhabitants until minNumToConstruct, then counts seconds and frees them. Timers catch up on time
/// spent away through gProgress.acumulatedSeconds, and most state changes save through
/// WaitAndSaveData(0.5f).
/// </summary>
[System.Serializable]
public class Building : MonoBehaviour
{
	[SerializeThis]
	public BuildingState state;
	[SerializeThis]
	public string prefabName;
	[DoNotSerialize]
	public bool noSerializable;
	[DoNotSerialize]
	public bool isDecoration;
	[DoNotSerialize]
	public bool once;
	[DoNotSerialize]
	public bool canRotate = true;
	[DoNotSerialize]
	public bool canMove = true;
	[DoNotSerialize]
	public bool canEdit = true;
	[DoNotSerialize]
	public bool canRemove = true;
	[DoNotSerialize]
	public bool mooving;
	/// <summary>
	/// The tutorial's waitForBuild copies this into gProgress.currentPopUpLevel while it waits for
	/// a tap on the building.
	/// </summary>
	[DoNotSerialize]
	public int popUpLevel = 1;
	[DoNotSerialize]
	public Texture2D mGuiTexture;
	[DoNotSerialize]
	public Action clickDelegate;

	//prices
	[DoNotSerialize]
	public int softMoneyNeeded;
	[DoNotSerialize]
	public int hardMoneyNeeded;
	[DoNotSerialize]
	public int requestedLevel;
	[DoNotSerialize]
	public int expReward;
	[DoNotSerialize]
	public int softMoneyToRemove;
	[DoNotSerialize]
	public float HMoneyToSkip;

	//construction
	[DoNotSerialize]
	public int minNumToConstruct;
	[SerializeThis]
	public int currentNumToConstruct;
	[SerializeThis]
	public float secondsToConstruct;
	[SerializeThis]
	public float currentTimeToConstruct;
	[SerializeThis]
	public int constructState;
	/// <summary>
	/// The inhabitants building it. It is not saved itself; OnSerializing copies it into
	/// constructArrayJs, and StartSerialized rebuilds it from there.
	/// </summary>
	[DoNotSerialize]
	public UnityScript.Lang.Array constructArray;
	[SerializeThis]
	public object[] constructArrayJs;
	[DoNotSerialize]
	public Action<string> ConstructedDelegate;
	[DoNotSerialize]
	public GameObject inConstrcutObject;
	[DoNotSerialize]
	public GameObject constructedObject;
	[DoNotSerialize]
	public Transform placingObject;

	//waiting
	[DoNotSerialize]
	public int waitTime;
	[SerializeThis]
	public float currentTimeToWait;
	[DoNotSerialize]
	public int WT_softReward;
	[DoNotSerialize]
	public int WT_hardReward;
	[DoNotSerialize]
	public int WT_expReward;

	//objects
	[DoNotSerialize]
	public ObjectInfo[] mObjectInfo = new ObjectInfo[0];
	[SerializeThis]
	public int currentObject;
	[SerializeThis]
	public int secondsToManufture;
	[SerializeThis]
	public float currentTimeToManufture;

	[DoNotSerialize]
	protected GameProgress gProgress;
	[DoNotSerialize]
	protected SceneManager sManager;
	/// <summary>
	/// Counts finished start steps. A fresh building reaches 2 through normalStart plus the end of
	/// Start, and a save-loaded one through onPauseRecoverTime plus the end of Start.
	/// </summary>
	[DoNotSerialize]
	protected int serialized;
	[DoNotSerialize]
	protected bool isLoadedFromSave;
	[DoNotSerialize]
	protected bool isServerObject;

	public virtual IEnumerator Start()
	{
		serialized = 0;
		isLoadedFromSave = false;
		gProgress = GameGlobal.GetInstance().gameProgress;
		if (gProgress.serverLoading)
			StartCoroutine_Auto(StartSerialized_server());
		else if (!noSerializable && LevelSerializer.IsDeserializing)
			StartCoroutine_Auto(StartSerialized());
		else
			normalStart();

		while (LevelSerializer.IsDeserializing)
			yield return null;

		// A building still being placed when the game was saved was never put down, so it is
		// removed and the pending last-building record is cleared.
		if (isLoadedFromSave && state == BuildingState.placing)
		{
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
			Destroy(gameObject);
		}
		yield return null;
		serialized++;
	}

	public virtual void normalStart()
	{
		constructArray = new UnityScript.Lang.Array();
		// Lets MissionManager hear of every completed construction through Construct.
		ConstructedDelegate += ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).ConstructedBuilding;

		placingObject = transform.FindChild("SueloCollider/Placing");
		constructedObject.active = true;
		// Any state but Ready becomes placing, so a fresh building starts under the player's
		// placing control unless its prefab is already Ready.
		if (state != BuildingState.Ready)
			state = BuildingState.placing;
		if (state == BuildingState.Ready)
			placingObject.gameObject.active = false;

		gProgress = GameGlobal.GetInstance().gameProgress;
		sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));
		serialized++;
	}

	public virtual IEnumerator StartSerialized()
	{
		isLoadedFromSave = true;
		while (LevelSerializer.IsDeserializing)
			yield return null;

		ConstructedDelegate += ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).ConstructedBuilding;
		if (constructArrayJs != null)
			constructArray = new UnityScript.Lang.Array(constructArrayJs);
		else
			constructArray = new UnityScript.Lang.Array();

		// The children stored with the save are all dropped and replaced by those of a fresh copy
		// of the prefab.
		Transform[] m_childs = new Transform[transform.GetChildCount()];
		int m_numChilds = transform.GetChildCount();
		for (int m_i = 0; m_i < m_numChilds; m_i++)
			m_childs[m_i] = transform.GetChild(m_i);
		for (int m_i = 0; m_i < m_numChilds; m_i++)
			Destroy(m_childs[m_i].gameObject);

		// The copy supplies every DoNotSerialize value below, which the save does not hold.
		GameObject building = (GameObject)Instantiate((GameObject)Resources.Load(prefabName, typeof(GameObject)));
		building.transform.position = transform.position;
		building.transform.rotation = transform.rotation;

		Building _mBuilding = (Building)building.GetComponent(typeof(Building));
		noSerializable = _mBuilding.noSerializable;
		isDecoration = _mBuilding.isDecoration;
		once = _mBuilding.once;
		canRotate = _mBuilding.canRotate;
		canMove = _mBuilding.canMove;
		canEdit = _mBuilding.canEdit;
		canRemove = _mBuilding.canRemove;
		mooving = _mBuilding.mooving;
		popUpLevel = _mBuilding.popUpLevel;
		mGuiTexture = _mBuilding.mGuiTexture;
		softMoneyNeeded = _mBuilding.softMoneyNeeded;
		hardMoneyNeeded = _mBuilding.hardMoneyNeeded;
		requestedLevel = _mBuilding.requestedLevel;
		expReward = _mBuilding.expReward;
		softMoneyToRemove = _mBuilding.softMoneyToRemove;
		HMoneyToSkip = _mBuilding.HMoneyToSkip;
		minNumToConstruct = _mBuilding.minNumToConstruct;
		secondsToConstruct = _mBuilding.secondsToConstruct;
		waitTime = _mBuilding.waitTime;
		WT_softReward = _mBuilding.WT_softReward;
		WT_hardReward = _mBuilding.WT_hardReward;
		WT_expReward = _mBuilding.WT_expReward;
		mObjectInfo = _mBuilding.mObjectInfo;
		inConstrcutObject = _mBuilding.inConstrcutObject;
		constructedObject = _mBuilding.constructedObject;

		// Children are collected first because reparenting by index while looping would skip some.
		// With 3 children, moving child 0 shifts the old child 1 to index 0, and GetChild(1) would
		// then return the old child 2.
		Transform[] childs = new Transform[building.transform.GetChildCount()];
		int numChilds = building.transform.GetChildCount();
		for (int i = 0; i < numChilds; i++)
			childs[i] = building.transform.GetChild(i);
		for (int i = 0; i < numChilds; i++)
			childs[i].parent = transform;
		Destroy(building);

		placingObject = transform.FindChild("SueloCollider/Placing");
		placingObject.gameObject.active = false;
		// Only the two construction states show the in-construction mesh; every other state shows
		// the finished building.
		if (state == BuildingState.preConstruct || state == BuildingState.Construct)
		{
			inConstrcutObject.active = true;
			constructedObject.active = false;
		}
		else
			constructedObject.active = true;

		gProgress = GameGlobal.GetInstance().gameProgress;
		sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));

		StartCoroutine_Auto(onPauseRecoverTime());
	}

	public virtual IEnumerator StartSerialized_server()
	{
		isServerObject = true;
		// Same load as from a save, but isServerObject makes onPauseRecoverTime and Update return
		// at once, so the building stays still.
		yield return StartCoroutine_Auto(StartSerialized());
	}

	public virtual void OnSerializing()
	{
		// The serializer saves constructArrayJs rather than the UnityScript Array, so the array is
		// copied into it just before saving.
		if (constructArray != null)
			constructArrayJs = (object[])constructArray.ToBuiltin(typeof(object));
	}

	public virtual IEnumerator onPauseRecoverTime()
	{
		if (isServerObject)
			yield break;

		// acumulatedSeconds is only read once gProgress reports the time ready.
		while (!gProgress.timeIsReady)
			yield return null;

		yield return new WaitForSeconds(0.1f);
		reCalulateTime();
		serialized++;
	}

	public virtual void OnApplicationPause(bool pauseStatus)
	{
		// Acts only on resume (false), and only once gProgress is ready.
		if (pauseStatus)
			return;
		gProgress = GameGlobal.GetInstance().gameProgress;
		if (!gProgress.isReady)
			return;
		StartCoroutine_Auto(onPauseRecoverTime());
	}

	public virtual void reCalulateTime()
	{
		// Adds the time spent away to the running timer of the current state only. Example:
		// Waiting with currentTimeToWait 10 and 50 accumulated seconds gives 60, so with waitTime
		// 60 the next Update makes it Ready.
		if (state == BuildingState.Construct)
			currentTimeToConstruct += gProgress.acumulatedSeconds;
		if (state == BuildingState.Waiting)
			currentTimeToWait += gProgress.acumulatedSeconds;
		if (state == BuildingState.Working)
			currentTimeToManufture += gProgress.acumulatedSeconds;
	}

	public virtual void Update()
	{
		if (isServerObject)
			return;

		// Update holds off until loading and time catch-up have finished, so timers never advance
		// on half-restored data.
		if (serialized < 2)
			return;

		if (state == BuildingState.placing) {
			placing();
			return;
		}
		if (state == BuildingState.preConstruct) {
			preConstruct();
			return;
		}
		if (state == BuildingState.Construct) {
			Construct();
			return;
		}
		if (state == BuildingState.Waiting) {
			currentTimeToWait += Time.deltaTime;
			// Example: with waitTime 30, the frame on which the timer first reaches 30 turns the
			// building Ready.
			if (currentTimeToWait >= waitTime)
				state = BuildingState.Ready;
			return;
		}
		if (state == BuildingState.Working) {
			currentTimeToManufture += Time.deltaTime;
			if (currentTimeToManufture >= secondsToManufture)
			{
				// The made object waits in RewardObject until WorkReward collects it.
				state = BuildingState.RewardObject;
				gProgress.WaitAndSaveData(0.5f);
			}
			return;
		}
	}

	public virtual void placing()
	{
	}

	public virtual void preConstruct()
	{
	}

	public virtual void Construct()
	{
		currentTimeToConstruct += Time.deltaTime;
		// With secondsToConstruct 0, as for decorations, this finishes on the first call.
		if (currentTimeToConstruct >= secondsToConstruct)
		{
			inConstrcutObject.active = false;
			constructedObject.active = true;
			state = BuildingState.Ready;
			ConstructedDelegate(prefabName);
			// The count is read once up front because every Pop shrinks the array.
			int workerCount = constructArray.Count;
			for (int i = 0; i < workerCount; i++)
				sManager.setInhabitantFree((GameObject)constructArray.Pop());
			gProgress.WaitAndSaveData(0.5f);
		}
	}

	// shows the construction stage mConstructState (the child of the in-construction object with that index) and hides the others
	public virtual void activeConstructState(int mConstructState)
	{
		for (int i = 0; i < inConstrcutObject.transform.GetChildCount(); i++)
			inConstrcutObject.transform.GetChild(i).gameObject.active = (i == mConstructState);
	}

	public virtual void toPlaceBuilding()
	{
		inConstrcutObject.active = true;
		constructedObject.active = false;
		state = BuildingState.preConstruct;
		placingObject.gameObject.active = false;
		// A decoration needs no workers. Its construct time is zeroed and Construct finishes it at
		// once.
		if (isDecoration)
		{
			secondsToConstruct = 0;
			Construct();
		}
		else
		{
			// The scene manager sends the inhabitants, and each one arrives through
			// addInhabitantToConstruct.
			sManager.assignInhabitantsToConstruct(minNumToConstruct, gameObject);
		}
	}

	public virtual void addInhabitantToConstruct(GameObject _inhabitant)
	{
		currentNumToConstruct++;
		constructArray.Add(_inhabitant);
		// Example: with minNumToConstruct 2, the first arrival leaves it in preConstruct and the
		// second starts Construct.
		if (currentNumToConstruct >= minNumToConstruct)
			state = BuildingState.Construct;
		gProgress.WaitAndSaveData(0.5f);
	}

	public virtual void CancelBuilding()
	{
		((BoxCollider)transform.Find("SueloCollider").GetComponent(typeof(BoxCollider))).enabled = false;
	}

	public virtual void toEditAndRemoveBuildingStart()
	{
		// The placing marker stays visible while the player moves or rotates the building, and
		// toEditAndRemoveBuildingEnd hides it and saves.
		placingObject.gameObject.active = true;
	}

	public virtual void toEditAndRemoveBuildingEnd()
	{
		placingObject.gameObject.active = false;
		gProgress.WaitAndSaveData(0.5f);
	}

	public virtual IEnumerator EndMoveEditing()
	{
		yield break;
	}

	public virtual IEnumerator EndRotateEditing()
	{
		yield break;
	}

	public virtual IEnumerator checkRoad()
	{
		yield break;
	}

	//waiting between uses (minigame houses and buildings with a reward every waitTime)
	public virtual void setWaitTime()
	{
		currentTimeToWait = 0;
		state = BuildingState.Waiting;
		gProgress.WaitAndSaveData(0.5f);
	}

	public virtual void waitReward()
	{
		// All three rewards come from the center child, then the wait starts again, so the
		// building rewards once every waitTime.
		gProgress.spawnSoftMoney(transform.Find("center"), WT_softReward, false);
		gProgress.spawnHardMoney(transform.Find("center"), WT_hardReward, false);
		gProgress.spawnExperience(transform.Find("center"), WT_expReward, false);
		setWaitTime();
	}

	//making objects
	public virtual void ManufactureObject(int kind)
	{
		// Both prices are taken immediately. kind indexes mObjectInfo, and its timeToPlant becomes
		// the making time that Update counts in Working.
		gProgress.soft_money = gProgress.soft_money - mObjectInfo[kind].cost_s;
		gProgress.hard_money = gProgress.hard_money - mObjectInfo[kind].cost_h;
		currentObject = kind;
		secondsToManufture = mObjectInfo[kind].timeToPlant;
		currentTimeToManufture = 0;
		state = BuildingState.Working;
		gProgress.WaitAndSaveData(0.5f);
	}

	public virtual void WorkReward()
	{
		// Only experience is given, and the building returns to Ready for the next object.
		gProgress.spawnExperience(transform.Find("center"), mObjectInfo[currentObject].experienceReward, false);
		state = BuildingState.Ready;
		gProgress.WaitAndSaveData(0.5f);
	}

	public virtual void createReadyObject()
	{
		// Spawns a readyTime object over the center child that points back to this building.
		GameObject mReadyObject = (GameObject)Instantiate((GameObject)Resources.Load("readyTime", typeof(GameObject)));
		((readyTime)mReadyObject.GetComponent(typeof(readyTime))).mBuilding = this;
		mReadyObject.transform.position = transform.Find("center").position;
	}

	//plantations (BuildingPlantation)
	public virtual void getPlantsAndStates()
	{
	}

	public virtual Texture2D getPlantImage(string mName)
	{
		return null;
	}

	public virtual void activePlantState(int mPlantState)
	{
	}

	public virtual void preSeed()
	{
	}

	public virtual void addInhabitantToSeed(GameObject _inhabitant, int kind)
	{
	}

	public virtual void Seed()
	{
	}

	public virtual void ResetSeed()
	{
	}

	public virtual IEnumerator showReward()
	{
		yield break;
	}
}
