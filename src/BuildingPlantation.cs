/*
 * Runs a farm plot that players build, seed, harvest and save. Play starts either fresh through
 * normalStart or after a load through StartSerialized, which rebuilds the plot from the
 * "Plantation" prefab. Update then drives a state machine. In Construct state, assigned workers
 * count up to completion. In Seeding state, the current plant kind moves through four visual
 * stages: sprout, growing, ready and spoiled. ResetSeed pays out or clears the plot. Time spent
 * away from the game is split by reCalulateTime into the acumulated fields, which Seed feeds back
 * one stage at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BuildingPlantation : Building {

	/// <summary>
	/// Prefabs for the plant kinds; each one's child objects are the visuals for growth stages 0 to
	/// 3.
	/// </summary>
	[DoNotSerialize]
	public GameObject[] plantKinds;
	/// <summary>
	/// One four-slot GameObject array per plant kind, in plantKinds order, built by
	/// getPlantsAndStates.
	/// </summary>
	[DoNotSerialize]
	private UnityScript.Lang.Array plantArray;
	/// <summary>
	/// Zero-based index into plantKinds, plantArray and mPlantInfo for the crop being grown.
	/// </summary>
	[SerializeThis]
	public int currentPlantKind = 0;
	/// <summary>
	/// The four stage objects of the current kind; activePlantState shows exactly one of them.
	/// </summary>
	[DoNotSerialize]
	private GameObject[] currentPlantStates;
	[DoNotSerialize]
	public TextMesh textInfo;
	
	//seeding
	[SerializeThis]
	public Inhabitant mWorker;
	/// <summary>
	/// -1 means idle or not yet started, 0 and 1 are growing, 2 is ready to harvest and 3 is
	/// spoiled.
	/// </summary>
	[SerializeThis]
	public int seedState = -1;
	[SerializeThis]
	public float seedTotalTime = 0;
	/// <summary>
	/// Offline seconds still owed to stages 0, 1 and 2; Seed adds each one only while its stage is
	/// active.
	/// </summary>
	[DoNotSerialize]
	private float acumulated01 = 0;
	[DoNotSerialize]
	private float acumulated02 = 0;
	[DoNotSerialize]
	private float acumulated03 = 0;
	/// <summary>
	/// Per-kind name, icon, growing time and rewards, indexed the same way as plantKinds.
	/// </summary>
	[DoNotSerialize]
	public plantationInfo[] mPlantInfo;
	
	//AUDIO
	[DoNotSerialize]
	private AudioSource s_clean;
	[DoNotSerialize]
	private AudioSource s_collect;
	[DoNotSerialize]
	private AudioSource s_done;
	[DoNotSerialize]
	private AudioSource s_lose;
	[DoNotSerialize]
	private AudioSource s_grow;
	
	public BuildingPlantation() {
		seedState = -1;
	}
	/// <summary>
	/// Placement is shown unless the building is already Ready. Update stays idle until serialized
	/// reaches 2, and this method supplies one increment toward that.
	/// </summary>
	public override void normalStart() {
		constructArray = new UnityScript.Lang.Array();
		ConstructedDelegate += ((MissionManager)(GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager))).ConstructedBuilding;        

		placingObject = transform.FindChild("SueloCollider/Placing").transform;
		constructedObject.active = true;
		if (state != BuildingState.Ready)
			state = BuildingState.placing;
		if (state == BuildingState.Ready) {
			Transform mPlacing = transform.FindChild("SueloCollider/Placing").transform;
			mPlacing.gameObject.active = false;
		}
		
		gProgress = GameGlobal.GetInstance().gameProgress;
		sManager = ((SceneManager)(GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager)));
		
		getPlantsAndStates();
		textInfo.gameObject.active = false;
		
		serialized++;

		s_clean   = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_clean")  .GetComponent(typeof(AudioSource))));
		s_collect = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_collect")  .GetComponent(typeof(AudioSource))));
		s_done    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_done")  .GetComponent(typeof(AudioSource))));
		s_lose    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_lose")  .GetComponent(typeof(AudioSource))));
		s_grow    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_grow")  .GetComponent(typeof(AudioSource))));
	}
	
	/// <summary>
	/// The existing children are replaced by a fresh copy of the "Plantation" prefab's children,
	/// and its settings are copied over. This keeps scene references such as textInfo,
	/// placingObject and the stage objects valid after loading.
	/// </summary>
	public override IEnumerator StartSerialized ()
    {
        isLoadedFromSave = true;
        while (LevelSerializer.IsDeserializing)
        {
            yield return null;
        }
		
		ConstructedDelegate += ((MissionManager)(GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager))).ConstructedBuilding;        

		if(constructArrayJs!=null) constructArray = new UnityScript.Lang.Array(constructArrayJs); else constructArray = new UnityScript.Lang.Array();

		
		// The child list is copied into an array before anything is destroyed.
		Transform[] m_childs = new Transform[transform.GetChildCount()];
		int m_numChilds = transform.GetChildCount();
		int m_i = 0;
		for(; m_i < transform.GetChildCount(); m_i++)
			m_childs[m_i] = (transform.GetChild(m_i));
		m_i = 0;
		for(; m_i < m_numChilds; m_i++)
			Destroy(m_childs[m_i].gameObject);
		
		GameObject building = (GameObject)Instantiate(((GameObject)(Resources.Load("Plantation", typeof(GameObject)))));
		
		building.transform.position = transform.position;
		building.transform.rotation = transform.rotation;
		
		Building _mBuilding = (Building)(building.GetComponent(typeof(Building)));
		
		
		
		noSerializable 	= _mBuilding.noSerializable;
		canRotate 		= _mBuilding.canRotate;
		minNumToConstruct = _mBuilding.minNumToConstruct;
		softMoneyNeeded 	= _mBuilding.softMoneyNeeded;
		hardMoneyNeeded 	= _mBuilding.hardMoneyNeeded;
		requestedLevel 	= _mBuilding.requestedLevel;
		expReward 		= _mBuilding.expReward;
		waitTime 		= _mBuilding.waitTime;
		WT_softReward 	= _mBuilding.WT_softReward;
		WT_expReward 	= _mBuilding.WT_expReward;
		WT_hardReward 	= _mBuilding.WT_hardReward;
		isDecoration 	= _mBuilding.isDecoration;
		mGuiTexture 	= _mBuilding.mGuiTexture;
		popUpLevel 		= _mBuilding.popUpLevel;
		mooving 		= _mBuilding.mooving;
		mPlantInfo = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).mPlantInfo;
		
		inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
		constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;
		
		textInfo = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).textInfo;
		placingObject = building.transform.FindChild("SueloCollider/Placing").transform;
		
		
		// The children are snapshotted first because setting a child's parent removes it from
		// building's child list. Indexing the live list while reparenting would skip entries, so
		// the count is read once.
		Transform[] childs = new Transform[building.transform.GetChildCount()];
		int numChilds = building.transform.GetChildCount();
		int i = 0;
		for(; i < building.transform.GetChildCount(); i++)
			childs[i] = (building.transform.GetChild(i));
		i = 0;
		for(; i < numChilds; i++)
			childs[i].parent = (transform);
		Destroy(building);

		placingObject.gameObject.active = false;
		// Destroy only takes effect at the end of the frame, so the prefab's component can still
		// be read here.
		plantKinds = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).plantKinds;
		getPlantsAndStates();
		
		// A plot saved mid-growth shows the stage it was saved in. Elapsed offline time is applied
		// later by onPauseRecoverTime.
		if(state == BuildingState.Seeding)
			activePlantState(seedState);
		
		placingObject.gameObject.active = false;
		constructedObject.active = true;
		
		textInfo.gameObject.active = false;
		
		gProgress = GameGlobal.GetInstance().gameProgress;
		sManager = ((SceneManager)(GameObject.FindGameObjectWithTag("SM")
									.GetComponent(typeof(SceneManager))));
		
		
		s_clean   = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_clean")  .GetComponent(typeof(AudioSource))));
		s_collect = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_collect")  .GetComponent(typeof(AudioSource))));
		s_done    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_done")  .GetComponent(typeof(AudioSource))));
		s_lose    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_lose")  .GetComponent(typeof(AudioSource))));
		s_grow    = ((AudioSource)(GameObject.FindGameObjectWithTag("pln_grow")  .GetComponent(typeof(AudioSource))));
		
		StartCoroutine(onPauseRecoverTime());
    }

	/// <summary>
	/// The server copy rebuilds the visuals the same way as StartSerialized. It skips the mission
	/// hook, audio and time recovery, and isServerObject keeps Update from running.
	/// </summary>
	public override IEnumerator StartSerialized_server ()
    {
        isServerObject = true;
		isLoadedFromSave = true;
        while (LevelSerializer.IsDeserializing)
            yield return null;
		
		Transform[] m_childs = new Transform[transform.GetChildCount()];
		int m_numChilds = transform.GetChildCount();
		int m_i = 0;
		for(; m_i < transform.GetChildCount(); m_i++)
			m_childs[m_i] = (transform.GetChild(m_i));
		m_i = 0;
		for(; m_i < m_numChilds; m_i++)
			Destroy(m_childs[m_i].gameObject);


		GameObject building = (GameObject)Instantiate(((GameObject)(Resources.Load("Plantation", typeof(GameObject)))));

		building.transform.position = transform.position;
		building.transform.rotation = transform.rotation;


		Building _mBuilding = (Building)(building.GetComponent(typeof(Building)));



		noSerializable 	= _mBuilding.noSerializable;
		canRotate 		= _mBuilding.canRotate;
		minNumToConstruct = _mBuilding.minNumToConstruct;
		softMoneyNeeded 	= _mBuilding.softMoneyNeeded;
		hardMoneyNeeded 	= _mBuilding.hardMoneyNeeded;
		requestedLevel 	= _mBuilding.requestedLevel;
		expReward 		= _mBuilding.expReward;
		waitTime 		= _mBuilding.waitTime;
		WT_softReward 	= _mBuilding.WT_softReward;
		WT_expReward 	= _mBuilding.WT_expReward;
		WT_hardReward 	= _mBuilding.WT_hardReward;
		isDecoration 	= _mBuilding.isDecoration;
		mGuiTexture 	= _mBuilding.mGuiTexture;
		popUpLevel 		= _mBuilding.popUpLevel;
		mooving 		= _mBuilding.mooving;
		mPlantInfo = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).mPlantInfo;

		inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
		constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;

		textInfo = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).textInfo;
		placingObject = building.transform.FindChild("SueloCollider/Placing").transform;


		Transform[] childs = new Transform[building.transform.GetChildCount()];
		int numChilds = building.transform.GetChildCount();
		int i = 0;
		for(; i < building.transform.GetChildCount(); i++)
			childs[i] = (building.transform.GetChild(i));
		i = 0;
		for(; i < numChilds; i++)
			childs[i].parent = (transform);
		Destroy(building);

		placingObject.gameObject.active = false;
		plantKinds = ((BuildingPlantation)(building.GetComponent(typeof(BuildingPlantation)))).plantKinds;
		getPlantsAndStates();

		if(state == BuildingState.Seeding)
			activePlantState(seedState);

		placingObject.gameObject.active = false;
		constructedObject.active = true;

		textInfo.gameObject.active = false;
    }

	
	/// <summary>
	/// This waits until gameProgress reports its offline time, then adds it to the total grow time.
	/// reCalulateTime splits the same time across stages, and the second serialized increment lets
	/// Update start.
	/// </summary>
	public override IEnumerator onPauseRecoverTime() {
		if(isServerObject)
			yield break;
		
		while(!gProgress.timeIsReady)
			yield return null;
		
		yield return new WaitForSeconds(0.1f);
		seedTotalTime = seedTotalTime + gProgress.acumulatedSeconds;
		reCalulateTime();
		serialized++;
	}
	
	/// <summary>
	/// The offline seconds are spent stage by stage. Whatever is left after finishing the current
	/// stage carries into the next, and a stage with nothing left gets 0. Example:
	/// secondsToConstruct 100, stage 0 at 10 s, 120 s away. That gives 120, then 120-(50-10)=80,
	/// then 80-50=30. Stage 2 needs 33.3 s, so the plot stays ready instead of spoiling.
	/// </summary>
	public override void reCalulateTime() {
		double m_time = gProgress.acumulatedSeconds;
		
		if(state == BuildingState.Seeding) {
			if(seedState == 0) {
				Debug.Log("state 0");
				acumulated01 = (float)m_time;
				
				float diff = secondsToConstruct/2 - currentTimeToConstruct;
				m_time -= diff;
				acumulated02 = (float)m_time;
				
				diff = secondsToConstruct/2;
				m_time -= diff;
				acumulated03 = (float)m_time;
				
				diff = secondsToConstruct/3;
				m_time -= diff;
			}
			else if(seedState == 1) {
				Debug.Log("state 1");
				acumulated01 = 0;
				acumulated02 = (float)m_time;
				
				float diff = secondsToConstruct/2 - currentTimeToConstruct;
				m_time -= diff;
				acumulated03 = (float)m_time;
				
				diff = secondsToConstruct/3;
				m_time -= diff;
			}
			else if(seedState == 2) {
				Debug.Log("state 2");
				acumulated01 = 0;
				acumulated02 = 0;
				acumulated03 = (float)m_time;
			}
			Debug.Log(acumulated01);
			Debug.Log(acumulated02);
			Debug.Log(acumulated03);
			// Negative remainders mean the time ran out in an earlier stage. They are cleared so
			// Seed does not push a later stage backwards.
			if(!(acumulated01 >= 0))
				acumulated01 = 0;
			if(!(acumulated02 >= 0))
				acumulated02 = 0;
			if(!(acumulated03 >= 0))
				acumulated03 = 0;
		}
	}
	
	/// <summary>
	/// Each kind's children fill a four-slot array and are hidden. Then currentPlantStates is
	/// chosen for the saved currentPlantKind.
	/// </summary>
	public override void getPlantsAndStates() {
		plantArray = new UnityScript.Lang.Array();
		foreach (GameObject pKind in plantKinds)
		{
			int m_i = 0;
			GameObject[] m_plantArray = (new GameObject[4]);
			foreach (Transform m_trans in pKind.transform) {
				m_plantArray[m_i] = (m_trans.gameObject);
				m_plantArray[m_i].active = (false);
				m_i++;
			}
			plantArray.Add(m_plantArray);
		}
		currentPlantStates = (GameObject[])plantArray[currentPlantKind];
	}
	
	/// <summary>
	/// Finds a plant by exact name with a linear search; returns null when no entry matches.
	/// </summary>
	public override Texture2D getPlantImage(string mName)
	{
		int m_i = 0;
		
		for(m_i = 0; m_i < mPlantInfo.Length; m_i ++) {
			if(mName.Equals(mPlantInfo[m_i].name)) {
				return mPlantInfo[m_i].mGuiTexture;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Hides all four stage objects, then shows the requested one; mPlantState must be 0 to 3.
	/// </summary>
	public override void activePlantState(int mPlantState)
	{
		for (int i = 0; i < 4; i++)
		{
			(currentPlantStates[i].gameObject).active = (false);
		}
		currentPlantStates[mPlantState].gameObject.active = (true);
	}
	
	/// <summary>
	/// Only placing, preConstruct, Construct and Seeding have per-frame work. Ready and PreSeeding
	/// do nothing here.
	/// </summary>
	public override void Update ()
	{
		if(isServerObject)
			return;

		if(serialized < 2) 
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
		if(state == BuildingState.Seeding) {
			Seed();
			return;
		}
	}
	
	public override void placing()
	{
	}
	
	public override void preConstruct()
	{
	}
	
	/// <summary>
	/// When elapsed time reaches secondsToConstruct, the finished model is shown and missions are
	/// notified. Every worker in constructArray is released, and a save follows.
	/// </summary>
	public override void Construct()
	{
		currentTimeToConstruct += Time.deltaTime;
		if (!(currentTimeToConstruct < secondsToConstruct))
		{
			inConstrcutObject.active = (false);
			constructedObject.active = (true);
			state = BuildingState.Ready;
			ConstructedDelegate(prefabName);
			// The count is read once because each Pop shrinks constructArray.
			int workerCount = constructArray.Count;
			for (int i = 0; i < workerCount; i++)
			{
				sManager.setInhabitantFree((GameObject)constructArray.Pop());
			}
			gProgress.WaitAndSaveData(0.5f);
		}
	}
	
	/// <summary>
	/// Stage lengths are half, half and then a third of secondsToConstruct. With 60 s, the plot
	/// sprouts at once, grows at 30 s, is ready at 60 s and spoils at 80 s.
	/// </summary>
	public override void Seed()
	{
		if(seedState == 3) {
			return;
		}
		// addInhabitantToSeed sets seedState to -1 and the timer to 0, so this start block runs on
		// the first frame after seeding.
		if(seedState == -1 && currentTimeToConstruct == 0) {
			activePlantState(0);
			seedState = 0;
			seedTotalTime = 0;

			s_grow.Play();

			gProgress.SendNotification(
				GameGlobal.GetInstance().mTranslate.translate("Plantation Ready")
				,(int)secondsToConstruct
				,((StoreInformation)(gameObject.GetComponent(typeof(StoreInformation)))).Id
			);
			
			
		}
		
		currentTimeToConstruct += Time.deltaTime;
		seedTotalTime += Time.deltaTime;
		
		// Each stage resets the timer on its transition. Only one transition can happen per frame,
		// because the timer is 0 after each one.
		if(seedState == 0 && !(currentTimeToConstruct < (secondsToConstruct/2))) {
			seedState = 1;
			currentTimeToConstruct = 0;
			activePlantState(1);
			s_grow.Play();
		}
		
		if(seedState == 1 && !(currentTimeToConstruct < (secondsToConstruct/2))) {
			seedState = 2;
			currentTimeToConstruct = 0;
			activePlantState(2);
			
			// The worker is released and the game saved once the crop is ready, not when it
			// spoils.
			sManager.setInhabitantFree(mWorker.gameObject);
			gProgress.WaitAndSaveData(0.5f);
			s_done.Play();
		}
		
		if(seedState == 2 && !(currentTimeToConstruct < (secondsToConstruct/3))) {
			seedState = 3;
			currentTimeToConstruct = 0;
			activePlantState(3);
			
			s_lose.Play();
		}
		
		
		
			
		// Offline time is added after the transition checks, so a large payout crosses into the
		// next stage on the following frame. Any remainder is then added there.
		if(seedState == 0 && !(acumulated01 <= 0)) {
			currentTimeToConstruct += acumulated01;
			acumulated01 = 0;
		}
	
		if(seedState == 1 && !(acumulated02 <= 0)) {
			currentTimeToConstruct += acumulated02;
			acumulated02 = 0;
		}	

		if(seedState == 2 && !(acumulated03 <= 0)) {
			currentTimeToConstruct += acumulated03;
			acumulated03 = 0;
		}
	}
	
	/// <summary>
	/// Returns the plot to Ready. Rewards and the mission event happen only if the crop was at
	/// stage 2; stage 3 just plays the clearing sound.
	/// </summary>
	public override void ResetSeed()
	{
		for (int i = 0; i < 4; i++)
		{
			(currentPlantStates[i].gameObject).active = (false);
		}
		state = BuildingState.Ready;

		if(seedState == 2) {
			gProgress.spawnSoftMoney(transform.Find("center"), mPlantInfo[currentPlantKind].softMoneyReward, false);
			gProgress.spawnHardMoney(transform.Find("center"), mPlantInfo[currentPlantKind].hardMoneyReward, false);
			gProgress.spawnExperience(transform.Find("center"), mPlantInfo[currentPlantKind].experienceReward, false);
			
			((MissionManager)(GameObject.FindGameObjectWithTag("MissionManager")
			                  .GetComponent(typeof(MissionManager))))
				.CollectedVegetable(mPlantInfo[currentPlantKind].name);

			// Plant earnings are also totalled in gameProgress when an object tagged "Paperazzi"
			// exists.
			if(GameObject.FindGameObjectWithTag("Paperazzi")) {
				gProgress.acumulatedPlantsSoft += mPlantInfo[currentPlantKind].softMoneyReward;
				gProgress.acumulatedPlantsExp += mPlantInfo[currentPlantKind].experienceReward;
			}
			
			s_collect.Play();
		}
		if(seedState == 3) {
			Debug.Log("Reset estado chof");
			s_clean.Play();
		}
		
		seedState = -1;
	} 

	
	/// <summary>
	/// Decorations get a zero build time. Construct then finishes at once, since any elapsed time
	/// is at least 0. Other buildings ask SceneManager for minNumToConstruct workers.
	/// </summary>
	public override void toPlaceBuilding()
	{
		inConstrcutObject.active = (true);
		constructedObject.active = (false);
		state = BuildingState.preConstruct;
		if (isDecoration)
		{
			secondsToConstruct = 0;
			Construct();
		}
		else
		{
			sManager.assignInhabitantsToConstruct(minNumToConstruct, gameObject);
		}
	}
	
	/// <summary>
	/// Each arriving worker is kept in constructArray so Construct can release them later. Building
	/// starts once their number reaches minNumToConstruct.
	/// </summary>
	public override void addInhabitantToConstruct(GameObject _inhabitant)
	{
		currentNumToConstruct++;
		constructArray.Add(_inhabitant);
		if (currentNumToConstruct >= minNumToConstruct)
		{
			state = BuildingState.Construct;
			(placingObject.gameObject).active = (false);
		}
		gProgress.WaitAndSaveData(0.5f);
	}
	
	public override void preSeed() {
		state = BuildingState.PreSeeding;
	}
	
	/// <summary>
	/// kind is one-based: kind 1 selects index 0 in plantArray and mPlantInfo. secondsToConstruct
	/// is reused as this crop's growing time.
	/// </summary>
	public override void addInhabitantToSeed(GameObject _inhabitant, int kind) {
		currentPlantKind = kind-1;
		
		currentPlantStates = (GameObject[])plantArray[currentPlantKind];
		mWorker = ((Inhabitant)(_inhabitant.GetComponent(typeof(Inhabitant))));
		currentTimeToConstruct = 0;
		
		secondsToConstruct = mPlantInfo[currentPlantKind].timeToPlant;
		
		state = BuildingState.Seeding;
		
		((MissionManager)(GameObject.FindGameObjectWithTag("MissionManager")
		                  .GetComponent(typeof(MissionManager))))
		              .NewVegetable(mPlantInfo[currentPlantKind].name);
		
		seedState = -1;
		for (int i = 0; i < 4; i++)
		{
			(currentPlantStates[i].gameObject).active = (false);
		}
		
		gProgress.WaitAndSaveData(0.5f);
	}
	
	/// <summary>
	/// Shows the current kind's soft money and experience on textInfo for two seconds, then hides
	/// it.
	/// </summary>
	public override IEnumerator showReward() {
		
		textInfo.text = "+ S " + mPlantInfo[currentPlantKind].softMoneyReward
			+ "\n"
			+ "Exp " + mPlantInfo[currentPlantKind].experienceReward;
		
		textInfo.gameObject.active = true;
		yield return new WaitForSeconds(2);
		textInfo.gameObject.active = false;
		
	}
}
