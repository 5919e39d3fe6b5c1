/*
 * Runs one mission attached to a GameObject whose parent groups the missions of one character,
 * moving an integer state through stages: 0 or 1 while waiting for the character and the minimum
 * level, 2 once accepted and tracking progress, 10 when complete, and 11 once rewarded (-1 is not
 * started). Start chooses between a fresh start and restoring saved progress from a per-mission
 * file, and both routes end in the same dispatch that starts, by mKind and state, either a
 * checkInitConditions_ coroutine or a CheckState_ coroutine. Outside callers report game events
 * through the public event coroutines, which set private flags after a delay. The CheckState_
 * loops consume those flags, count progress and, at the target, set state 10, notify
 * MissionManager and spawn a completion marker. SaveMission writes or deletes the progress file,
 * keyed by object name plus parent name.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

  [System.Serializable]
  public class SimpleMission : MonoBehaviour
	{
		/// <summary>
		/// Selects which checkInitConditions_/CheckState_ pair normalStart and __StartSerialized
		/// launch; the two kinds that count objects share numObjects, codeName and
		/// numCollectedObject.
		/// </summary>
		[DoNotSerialize]
		public SimpleMissionKind mKind = SimpleMissionKind.putBuilding;
		
		/// <summary>
		/// Several coroutines fetch this again from GameGlobal before use, so a replaced
		/// gameProgress instance is picked up.
		/// </summary>
		[DoNotSerialize]
		protected GameProgress gProgress;
		/// <summary>
		/// Persisted and copied back by onMissionTreeLoaded. SaveMission deletes the file for -1
		/// and 11; normalStart starts no tracking coroutine for those values.
		/// </summary>
		[SerializeThis]
		public int state = -1;
		/// <summary>
		/// Persisted and copied back by onMissionTreeLoaded together with the other progress
		/// fields.
		/// </summary>
		[SerializeThis]
		public int pj_owned = -1;
		/// <summary>
		/// Used as a tag for FindGameObjectWithTag to locate the character, and matched by
		/// substring in EndDialogStartMision.
		/// </summary>
		[DoNotSerialize]
		public string pj_name;
		/// <summary>
		/// Prefix of every localization key and selector of the tutorial step in
		/// EndDialogStartMision; also passed to the character's unShowMesh/ShowMesh.
		/// </summary>
		[DoNotSerialize]
		public int numMission;
		/// <summary>
		/// Loop bound over description in Localize, _Localize and Localize2, so it must not exceed
		/// description.Length or those loops go out of range.
		/// </summary>
		[DoNotSerialize]
		public int descriptionSize = 1;
		[DoNotSerialize]
		public string[] description = new string[1];
		/// <summary>
		/// Loop bound over description_final, with the same limit against description_final.Length.
		/// </summary>
		[DoNotSerialize]
		public int descriptionSize_final = 1;
		[DoNotSerialize]
		public string[] description_final = new string[1];
		/// <summary>
		/// Holds a key of the form number + character + "_DR" until Localize2 replaces it with
		/// translated text.
		/// </summary>
		[DoNotSerialize]
		public string descriptionResume;
		/// <summary>
		/// The checkInitConditions_ coroutines poll gProgress.getLevel() every 5 seconds until it
		/// reaches this value.
		/// </summary>
		[DoNotSerialize]
		public int minLevel = 1;
		[DoNotSerialize]
		public int softReward = 1;
		[DoNotSerialize]
		public int hardReward = 1;
		[DoNotSerialize]
		public int expReward = 1;
		//buildings
		[DoNotSerialize]
		public bool resetBuildCount;
		/// <summary>
		/// Per-entry baseline of Ready buildings taken when the mission is accepted;
		/// CheckState_PutBuilding counts only buildings above it. Every entry is zero when
		/// resetBuildCount is false, so buildings that already existed count.
		/// </summary>
		[SerializeThis]
		public int[] prev_numBuilds;
		/// <summary>
		/// Target for the summed count of new Ready buildings across all tags in buildings.
		/// </summary>
		[DoNotSerialize]
		public int numBuildings = 1;
		/// <summary>
		/// Rebuilt from zero on every pass of CheckState_PutBuilding; persisted so the restored
		/// value is available before the first recount.
		/// </summary>
		[SerializeThis]
		public int numBuildingsConstructed;
		/// <summary>
		/// Length used for buildings, prev_numBuilds and the working count array; it must not
		/// exceed buildings.Length.
		/// </summary>
		[DoNotSerialize]
		public int buildingsSize = 1;
		/// <summary>
		/// Tags searched by SearchBuilding and matched against names reported to
		/// ConstructedBuilding.
		/// </summary>
		[DoNotSerialize]
		public string[] buildings = new string[1];
		/// <summary>
		/// Set by ConstructedBuilding when a listed tag is reported in state 2;
		/// CheckState_PutBuilding sleeps on it between recounts and clears it.
		/// </summary>
		[DoNotSerialize]
		private bool whileFlag;
		/// <summary>
		/// Set by ConstructedBuilding in state 0 for any building; releases the character-search
		/// loops of the checkInitConditions_ coroutines for their next retry.
		/// </summary>
		[DoNotSerialize]
		private bool whileFlag_someBuilding;
		[DoNotSerialize]
		private bool whileFlag_finishedMission;
		/// <summary>
		/// The single ready marker from CreateReadyObject; it is replaced on each call and
		/// destroyed on completion or when sendCharacter tracking starts.
		/// </summary>
		[DoNotSerialize]
		private GameObject mReadyObject;
		/// <summary>
		/// Seconds accumulated toward waitTime for sendCharacter. It grows by Time.deltaTime each
		/// frame and by gProgress.acumulatedSeconds after a resume, and is persisted so a reload
		/// continues the count.
		/// </summary>
		[SerializeThis]
		public float currentTimeToWait;
		[DoNotSerialize]
		public float HMoneyToSkip = 13;
		/// <summary>
		/// For example, waitTime 60 with a restored currentTimeToWait of 45 needs 15 more seconds
		/// of running frames before completion.
		/// </summary>
		[SerializeThis]
		public int waitTime;
		//Vegetables
		[DoNotSerialize]
		private bool newVegetable;
		/// <summary>
		/// Compared with names passed to NewVegetable and CollectedVegetable.
		/// </summary>
		[DoNotSerialize]
		public string vegetableName;
		/// <summary>
		/// A bool, not a counter, so several matching reports before the loop consumes it count as
		/// one.
		/// </summary>
		[DoNotSerialize]
		private bool collectedVegetable;
		[DoNotSerialize]
		public int numVegetables = 1;
		/// <summary>
		/// Persisted; with numVegetables 3 and a restored count of 2, one more report completes the
		/// mission.
		/// </summary>
		[SerializeThis]
		public int numCollectedVegetable;
		
		//eventos
		[DoNotSerialize]
		private bool newEvento;
		/// <summary>
		/// Matched by NewEvento; some specific values also trigger extra side effects in
		/// checkInitConditions_evento and CheckState_evento.
		/// </summary>
		[DoNotSerialize]
		public string eventoName;
		
		
		//objetos
		[DoNotSerialize]
		private bool newObject;
		/// <summary>
		/// Compared with the integer passed to NewObject and handed to gProgress.spawnObject in
		/// NewEvento.
		/// </summary>
		[DoNotSerialize]
		public int codeName;
		/// <summary>
		/// Target for numCollectedObject in both object-counting kinds.
		/// </summary>
		[DoNotSerialize]
		public int numObjects=1;
		[SerializeThis]
		public int numCollectedObject;
		
		[DoNotSerialize]
		private bool loadingRestored;
		
		
		

		
		
		
		

		

		/// <summary>
		/// Picks the route from LevelSerializer.IsDeserializing at this moment: restore from file
		/// or a fresh start. Both started coroutines wait out deserialization themselves, so this
		/// coroutine's own waiting loop does not gate them.
		/// </summary>
		public virtual IEnumerator Start()
		{
			gProgress = GameGlobal.GetInstance().gameProgress;
			
			if (LevelSerializer.IsDeserializing) StartCoroutine(_StartSerialized()); else StartCoroutine(normalStart());
			gProgress = GameGlobal.GetInstance().gameProgress;
			
			while (LevelSerializer.IsDeserializing) yield return null;
			
			
		}
		
		/// <summary>
		/// Waits one frame, then writes untranslated keys. For example, numMission 3 under a parent
		/// named "SimpleMissions_X" gives "3X_DR", "3X_D0" and "3X_DF1".
		/// </summary>
		public virtual IEnumerator Localize()
		{
			 yield return null;
			 string mCharName = this.transform.parent.name;
			 mCharName = mCharName.Replace("SimpleMissions_", string.Empty);
			 descriptionResume = numMission + mCharName + "_DR";
			 for (var i = 0; i < descriptionSize; i++){
				
				description[i] = "" + numMission + mCharName+ "_D" + i;
			 }
			 for (var i = 0; i < descriptionSize_final; i++){
				description_final[i] = "" + numMission + mCharName+ "_DF"  + i;
			}
			
			}
		
		
		
		/// <summary>
		/// Builds the same keys as Localize without waiting a frame. Localize2 calls it first so
		/// translate always receives keys rather than text it has already translated.
		/// </summary>
		public virtual void  _Localize()
		{
			 string mCharName = this.transform.parent.name;
			 mCharName = mCharName.Replace("SimpleMissions_", string.Empty);
			 descriptionResume = numMission + mCharName + "_DR";
			 for (var i = 0; i < descriptionSize; i++){
				
				description[i] = "" + numMission + mCharName+ "_D" + i;
			 }
			 for (var i = 0; i < descriptionSize_final; i++){
				description_final[i] = "" + numMission + mCharName+ "_DF"  + i;
			}
			 
			
			}
			
		/// <summary>
		/// Waits two frames, one more than Localize when both start together, so the translated
		/// text is written after Localize's keys and is not overwritten by them. It is started only
		/// for state 1 or higher.
		/// </summary>
		public virtual IEnumerator Localize2()
		{
			 yield return null;
			 yield return null;
			 _Localize();
			 descriptionResume = GameGlobal.GetInstance().mTranslate.translate(descriptionResume);
			 for (var i = 0; i < descriptionSize; i++){
				
				description[i] = GameGlobal.GetInstance().mTranslate.translate(description[i]);
			 }
			 for (var i = 0; i < descriptionSize_final; i++){
				description_final[i] = GameGlobal.GetInstance().mTranslate.translate(description_final[i]);
			 }
			
			}
		

		

		

		public virtual void Awake()
		{
			
		}

		/// <summary>
		/// The file name is gameObject.name directly followed by the parent's name, the same key
		/// that _StartSerialized checks. States -1 and 11 remove any saved file and keep nothing;
		/// every other state is saved.
		/// </summary>
		public virtual void  SaveMission()
		{
			
			
			if (state == -1 || state == 11) {//si la mision no ha empezado aun o  si ya ha sido recompensada
				if(File.Exists(Application.persistentDataPath + "/" + gameObject.name+this.transform.parent.gameObject.name )){
					Debug.Log("fichero de mission para borrar " + gameObject.name + this.transform.parent.gameObject.name);
					File.Delete(Application.persistentDataPath + "/" + gameObject.name+this.transform.parent.gameObject.name );
					return;
				}
			}else{
				// StoreInformation is added only for the duration of the save and removed right
				// after, leaving the live object as it was.
				gameObject.AddComponent(typeof(StoreInformation));
				LevelSerializer.SaveObjectTreeToFile(gameObject.name+this.transform.parent.gameObject.name,this.gameObject);
				
				if((gameObject.GetComponent(typeof(StoreInformation)) as StoreInformation)) Destroy(gameObject.GetComponent(typeof(StoreInformation)));
			}
		}

		/// <summary>
		/// A fresh start: waits for deserialization and one frame, then dispatches by mKind and
		/// state. For sendCharacter in state 2 it skips SearchPJ because CheckState_sendCharacter
		/// hides the character and removes the ready marker itself.
		/// </summary>
		public virtual IEnumerator  normalStart()
		{
			while (LevelSerializer.IsDeserializing) yield return null;
			gProgress = GameGlobal.GetInstance().gameProgress;
			yield return null;
			if(state == 2)Debug.Log("te has colao editor");
			if(mKind == SimpleMissionKind.putBuilding){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_PutBuilding());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_PutBuilding());
				}
			}
			if(mKind == SimpleMissionKind.sendCharacter){
				if(state == 2 ){
					StartCoroutine(CheckState_sendCharacter());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_sendCharacter());
				}
			}
			if(mKind == SimpleMissionKind.plantVegetable){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_plantVegetable());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_plantVegetable());
				}
			}
			if(mKind == SimpleMissionKind.collectVegetable){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_collectVegetable());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_collectVegetable());
				}
			}
			if(mKind == SimpleMissionKind.evento){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_evento());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_evento());
				}
			}
			
			if(mKind == SimpleMissionKind.getObjects){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_getObject());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_getObject());
				}
			}
			
			if(mKind == SimpleMissionKind.findObject){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_findObject());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_findObject());
				}
			}
			
			
			
			
			
			
			// Complete but not yet rewarded, so the completion marker is recreated and the reward
			// can still be claimed after a restart.
			if(state == 10){
				GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
				if(mPJ!=null)	CreateFinishObject(mPJ);
			}
			
			StartCoroutine(Localize());
			if(state>=1) StartCoroutine(Localize2());
			
			
		}

		public virtual void finishLoadObject(){
		
		}
		

		/// <summary>
		/// Restores progress only when the mission has a parent and its file exists. Otherwise it
		/// ends without any dispatch, so no tracking coroutine starts on this route.
		/// </summary>
		public virtual IEnumerator _StartSerialized()
		{
			while (LevelSerializer.IsDeserializing) yield return null;
			if(this.transform.parent && File.Exists(Application.persistentDataPath + "/" + gameObject.name+this.transform.parent.gameObject.name ) ) { LevelSerializer.LoadObjectTreeFromFile(gameObject.name+this.transform.parent.gameObject.name,new System.Action<LevelLoader>(onMissionTreeLoaded)); }else{ yield break;}
		}

		/// <summary>
		/// The restored-start counterpart of normalStart, run after onMissionTreeLoaded has copied
		/// the saved fields. It waits one extra second, uses the same dispatch, and also starts
		/// onPauseRecoverTime so time spent away is added to a running timer.
		/// </summary>
		public virtual IEnumerator  __StartSerialized()
		{
			 while (LevelSerializer.IsDeserializing) yield return null;
			 yield return new WaitForSeconds(1);
			if(mKind == SimpleMissionKind.putBuilding){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_PutBuilding());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_PutBuilding());
				}
			}
			if(mKind == SimpleMissionKind.sendCharacter){
				if(state == 2 ){
					StartCoroutine(CheckState_sendCharacter());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_sendCharacter());
				}
			}
			if(mKind == SimpleMissionKind.plantVegetable){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_plantVegetable());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_plantVegetable());
				}
			}
			if(mKind == SimpleMissionKind.collectVegetable){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_collectVegetable());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_collectVegetable());
				}
			}
			
			if(mKind == SimpleMissionKind.evento){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_evento());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_evento());
				}
			}
			
			if(mKind == SimpleMissionKind.getObjects){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_getObject());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_getObject());
				}
			}
			
			if(mKind == SimpleMissionKind.findObject){
				if(state == 2 ){
					StartCoroutine(SearchPJ());
					StartCoroutine(CheckState_findObject());
				}
				if(state == 0 || state == 1){
					StartCoroutine(checkInitConditions_findObject());
				}
			}
			
			
			
			
			
			if(state == 10){
				GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
				if(mPJ!=null)	CreateFinishObject(mPJ);
			}
			
			StartCoroutine(onPauseRecoverTime());
			StartCoroutine(Localize());
			if(state>=1) StartCoroutine(Localize2());

			
		}
		
		/// <summary>
		/// Acts only on resume (pauseStatus false), and only when a SceneManager exists, the
		/// mission has started and game progress is ready; then the time away is added by
		/// onPauseRecoverTime.
		/// </summary>
		public virtual void  OnApplicationPause( bool pauseStatus )
		{
			if(FindObjectOfType(typeof(SceneManager)) as SceneManager == null) return;
			if(state == -1 || state == -11) return;
			if(pauseStatus) return;
			gProgress = GameGlobal.GetInstance().gameProgress;
			if( gProgress.isReady == false) return;
			StartCoroutine(onPauseRecoverTime());
			
		}
		
		/// <summary>
		/// Waits until gProgress reports its time as ready, then 0.1 s more, and adds the
		/// accumulated seconds only in state 2. For example, 20 s counted plus 50 s away gives 70,
		/// which meets a waitTime of 60 on the next frame of CheckState_sendCharacter.
		/// </summary>
		public virtual IEnumerator onPauseRecoverTime(){
			gProgress = GameGlobal.GetInstance().gameProgress;
			while( gProgress.timeIsReady == false) yield return null;
			yield return new WaitForSeconds(0.1f);
			if(state == 2){
				currentTimeToWait += gProgress.acumulatedSeconds;
				
			}
			
		}

		/// <summary>
		/// Shared pattern of every checkInitConditions_ coroutine: wait for the character tagged
		/// pj_name, then the level, then set state 1 and show the ready marker. It then waits for
		/// acceptMissionSend to reach state 2, registers with MissionManager, and finally starts
		/// the kind's CheckState_ loop.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_plantVegetable()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					Debug.Log("Checking mission");
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					// After the first miss, each retry waits 5 seconds and then also waits for a
					// building or finished-mission signal. The search therefore advances only
					// after such a signal.
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					// State 1 means eligible and offered. The wait below ends only when
					// acceptMissionSend moves the state to 2.
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				// Reached both when the mission was already accepted on entry and right after
				// acceptance in the block above.
				if(state == 2 ){
						StartCoroutine(CheckState_plantVegetable());
					
				}
		}
		
		/// <summary>
		/// Same flow as the other checkInitConditions_ coroutines, ending in CheckState_findObject.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_findObject()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					Debug.Log("Checking mission");
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				if(state == 2 ){
						StartCoroutine(CheckState_findObject());
					
				}
		}
		
		/// <summary>
		/// Same flow, with extra steps for specific event names after acceptance.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_evento()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					Debug.Log("Checking mission");
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					// For this event name, a tagged building's construction counter is reset and
					// its ready marker is created before the mission registers.
					if(eventoName.Equals("calimeroGame01")){
						((Building)GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent(typeof(Building))).currentNumToConstruct = 0;
						((Building)GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent(typeof(Building))).createReadyObject();
					}
					
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
					// Runs after registration, so MissionManager already lists this mission when
					// the new super mission is activated.
					if(eventoName.Equals("chestOpened")) ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewSuperMission();
					
				}
				if(state == 2 ){
						StartCoroutine(CheckState_evento());
					
				}
		}
		
		/// <summary>
		/// Same flow, ending in CheckState_collectVegetable.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_collectVegetable()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				if(state == 2 ){
						StartCoroutine(CheckState_collectVegetable());
					
				}
		}
		
		/// <summary>
		/// Same flow, ending in CheckState_getObject.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_getObject()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				if(state == 2 ){
						StartCoroutine(CheckState_getObject());
					
				}
		}

	
	
	

		/// <summary>
		/// Same flow, plus the building baseline taken at acceptance.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_PutBuilding()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					
					
					//para la siguiente mision hace falta construir 2 todysi, la primera, si se construye una todysi ya depués de tener la mision
					//	pero el resto hace falta construir la nueva todysi, con este flag podemos evitar tneer en cuenta las construidas, simplemete no las contamos
					prev_numBuilds = new int[buildingsSize];
					if(resetBuildCount){
						for(var i = 0; i < buildingsSize; i++){
							prev_numBuilds[i] = SearchBuilding(buildings[i]);
							
						}
						
					}else{
						for(var i = 0; i < buildingsSize; i++){
							prev_numBuilds[i] = 0;
						}
						
					}
					((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				// CheckState_PutBuilding indexes prev_numBuilds, so on this route it must already
				// hold buildingsSize entries, as restored by onMissionTreeLoaded.
				if(state == 2){
						if(mKind == SimpleMissionKind.putBuilding && resetBuildCount) numBuildingsConstructed = 0;//reseteamos el número de contruidas al coger la mision por el rpoblema 2 todisy/todysi2
						StartCoroutine(CheckState_PutBuilding());
					
				}
			
			
		}
		
		
		/// <summary>
		/// Same flow, ending in CheckState_sendCharacter.
		/// </summary>
		public virtual IEnumerator  checkInitConditions_sendCharacter()
		{
				//control de nivel mínimo y en caso de que no se tenga, se compruena cada X seg
				if(state == 0 || state == 1){
					yield return new WaitForSeconds(1);
					GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
					while ( mPJ == null) {
						yield return new WaitForSeconds(5);
						mPJ = GameObject.FindGameObjectWithTag(pj_name);
						if ( mPJ != null ) break;
						while( ( whileFlag_someBuilding == false )&& ( whileFlag_finishedMission == false )) yield return null;
						whileFlag_someBuilding = false;
						whileFlag_finishedMission = false;
					}
					
					while( gProgress.getLevel() < minLevel ) yield return  new WaitForSeconds (5);
					
					state = 1;
		
					StartCoroutine(SearchPJ());
					while( state < 2 ) yield return null;
					
						((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddMissionActiveArray(this);
					
				}
				if(state == 2 ){
						
						StartCoroutine(CheckState_sendCharacter());
				}	
		}	
			


		/// <summary>
		/// The character must be present, as its Inhabitant is used without a null check. The mesh
		/// stays hidden until currentTimeToWait reaches waitTime.
		/// </summary>
		public virtual IEnumerator  CheckState_sendCharacter()
		{
			
			GameObject mPJ = GameObject.FindGameObjectWithTag(pj_name);
			(mPJ.GetComponent(typeof(Inhabitant)) as Inhabitant).unShowMesh(numMission);//ocultamos malla del PJ
			
			if(mReadyObject) Destroy(mReadyObject);
			

			while (state < 10) {
				currentTimeToWait += Time.deltaTime;
				
				if(currentTimeToWait >= waitTime ){
				
					(mPJ.GetComponent(typeof(Inhabitant)) as Inhabitant).ShowMesh(numMission);
					
					// One frame passes between showing the mesh and marking completion.
					yield return null;
					state = 10;
				
				
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
				
			}
		}


		/// <summary>
		/// Recounts on the first pass and again each time whileFlag is raised. For example, tags
		/// {A, B} with baseline {1, 0} and current counts {2, 1} give 1 + 1 = 2 new buildings.
		/// </summary>
		public virtual IEnumerator  CheckState_PutBuilding()
		{
			int[] numBuilds = new int[buildingsSize];

			while (state < 10) {
				Debug.Log("Loop CheckState");
				for(var i = 0; i < buildingsSize; i++){
					numBuilds[i] = SearchBuilding(buildings[i]);
				}
				numBuildingsConstructed = 0;
				
				for(var i = 0; i < buildingsSize; i++){
					Debug.Log(gameObject.name);
					Debug.Log(this.transform.parent.gameObject.name);
					Debug.Log("buildingsSize " + buildingsSize);
					Debug.Log("numBuilds " + numBuilds.Length);
					Debug.Log("prev_numBuilds " + prev_numBuilds.Length);
					
					// A tag with fewer Ready buildings than its baseline adds a negative
					// difference, offsetting gains on other tags.
					numBuildingsConstructed += (numBuilds[i] - prev_numBuilds[i]);
				}
				if (numBuildingsConstructed >= numBuildings) {
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				
				while (whileFlag == false)  yield return null; 
				whileFlag = false;
				
			}
		}


		/// <summary>
		/// Completes on the first matching NewVegetable report consumed while tracking; no count is
		/// kept.
		/// </summary>
		public virtual IEnumerator  CheckState_plantVegetable()
		{
			bool success = false;
			while (state < 10) {
				while(!newVegetable)  yield return null;
				newVegetable = false;
					success = true;
				
				if (success) {
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
			}
		}	


		public virtual IEnumerator  CheckState_evento()
		{
			bool success = false;
			
			// These event-specific effects run each time tracking starts, including after a
			// restart, not only when the event happens.
			if(eventoName.Equals("plantGallatecHouse")) { gProgress.canGallatec = true; ((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).levelUpDelegate(); }
			if(eventoName.Equals("hardMoneyGallatecHouse")) gProgress.canGallatecHM = true;
			
			while (state < 10) {
				while(!newEvento)  yield return null;
				newEvento = false;
				success = true;
				
				if (success) {
					// For this event name, a GUI coroutine starts before the mission is marked
					// complete.
					if(eventoName.Equals("calimeroGame01")) StartCoroutine(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI)))._mill_click());
					
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
			}
		}
		
		
		/// <summary>
		/// Counts one per consumed flag and completes once numCollectedVegetable reaches
		/// numVegetables.
		/// </summary>
		public virtual IEnumerator  CheckState_collectVegetable()
		{
			while (state < 10) {
				while(!collectedVegetable)  yield return null;
					collectedVegetable = false;
					numCollectedVegetable ++;
				
				if (numCollectedVegetable >= numVegetables) {
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
			}
		}	

		
		/// <summary>
		/// Counts consumed NewObject reports against numObjects.
		/// </summary>
		public virtual IEnumerator  CheckState_getObject()
		{
			while (state < 10) {
				while(!newObject)  yield return null;
					newObject = false;
					numCollectedObject ++;
				
				if (numCollectedObject >= numObjects) {
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
			}
		}

		
		/// <summary>
		/// Identical counting to CheckState_getObject; for this kind, NewEvento is where objects
		/// get spawned.
		/// </summary>
		public virtual IEnumerator  CheckState_findObject()
		{
			while (state < 10) {
				while(!newObject)  yield return null;
					newObject = false;
					numCollectedObject ++;
				
				if (numCollectedObject >= numObjects) {
					state = 10;
					StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).MissionComplete(this));
					GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
					if(mPJ!=null)	CreateFinishObject(mPJ);
					Destroy(mReadyObject);
				}
				yield return null;
			}
		}	
		

		/// <summary>
		/// After one second, shows the ready marker on the character if found; otherwise nothing is
		/// shown.
		/// </summary>
		public virtual IEnumerator  SearchPJ()
		{
			yield return new WaitForSeconds (1);
			GameObject mPJ  = GameObject.FindGameObjectWithTag(pj_name);
			if(mPJ!=null)	CreateReadyObject(mPJ);
		}

		/// <summary>
		/// Counts only tagged objects that have a Building in the Ready state. Unity throws for a
		/// tag not defined in the project rather than returning an empty list.
		/// </summary>
		public virtual int  SearchBuilding( string _searchName  )
		{
			
			int numPreviousBuild = 0;
			GameObject[] bList = GameObject.FindGameObjectsWithTag(_searchName);
			
			if( bList != null){
				Debug.Log(bList.Length);
				numPreviousBuild = 0;
				for (var i = 0; i < bList.Length; i++) {
					if ((bList[i].GetComponent(typeof(Building)) as Building) &&  (bList[i].GetComponent(typeof(Building)) as Building).state == BuildingState.Ready) {//sumamos la construccion actual al número a comprobar si se ha llegado al número establecido
						
							numPreviousBuild ++;
					}  
				}
			}else{
				numPreviousBuild = 0;
			}
			
			return numPreviousBuild;
		}
		
		public virtual IEnumerator  ConstructedBuilding( string mName  )
		{
			yield return new WaitForSeconds(2);//no quitar este timpo de espera pues hel evento de edificio puesto se ejecuta en building y puede ser que aun no haya posibilidad de subscribirse aquí. puede ser que la bbdd aun no tenga el nuevo elemento
			// In state 0 any building releases the character search; in state 2 only a listed tag
			// wakes the recount; in other states the report has no effect.
			if(state == 0) whileFlag_someBuilding = true;
			if(state != 2) yield break;
			
			
			
			for(var i = 0; i < buildingsSize; i++){
				if(mName.Equals(buildings[i])){
					whileFlag = true;
					yield break;
				}
			}
		}
		
		
		/// <summary>
		/// Sets the flag only in state 2 and only for vegetableName.
		/// </summary>
		public virtual IEnumerator  NewVegetable( string mName  )
		{
			yield return new WaitForSeconds(2);//no quitar este timpo de espera pues hel evento de edificio puesto se ejecuta en building y puede ser que aun no haya posibilidad de subscribirse aquí. puede ser que la bbdd aun no tenga el nuevo elemento
			if(state != 2) yield break;
			if(mName.Equals(vegetableName)) {
				newVegetable = true;
				
				Debug.Log("NewVegetable in mission " + mName);
			}
		}
		
		
		/// <summary>
		/// For findObject, a matching click spawns the currently selected object with codeName
		/// immediately, before the delay. Event matching for the evento kind happens only after the
		/// delay and a second state check.
		/// </summary>
		public virtual IEnumerator  NewEvento( string mName  )
		{
			if(state != 2) yield break;
			
			//si el evento tiene que ser en la ciudad del niño entonces dejamos que busque un objeto para eventizarlo
			if(mKind == SimpleMissionKind.findObject && mName.Equals("clickFindObject")) {
				searchOnNoEdit mSearch = (searchOnNoEdit)GameObject.FindGameObjectWithTag("Dec_noEdit").GetComponent(typeof(searchOnNoEdit));
				gProgress = GameGlobal.GetInstance().gameProgress;
				if(mSearch.mSelectedObject){
					gProgress.spawnObject(mSearch.mSelectedObject, false,codeName);
					mSearch.SelectNew();
				}
			}
			
			yield return new WaitForSeconds(2);//no quitar este timpo de espera pues hel evento de edificio puesto se ejecuta en building y puede ser que aun no haya posibilidad de subscribirse aquí. puede ser que la bbdd aun no tenga el nuevo elemento
			if(state != 2) yield break;
			
			if(mKind == SimpleMissionKind.evento && mName.Equals(eventoName)) {
				newEvento = true;
				
				Debug.Log("NewEvento in mission " + mName);
			}
		}
		
		/// <summary>
		/// Sets the flag only in state 2 and only when the integer equals codeName.
		/// </summary>
		public virtual IEnumerator  NewObject(int mName )
		{
			yield return new WaitForSeconds(2);//no quitar este timpo de espera pues hel evento de edificio puesto se ejecuta en building y puede ser que aun no haya posibilidad de subscribirse aquí. puede ser que la bbdd aun no tenga el nuevo elemento
			if(state != 2) yield break;
			if(mName == codeName) {
				newObject = true;
				
				Debug.Log("NewObject in mission " + mName);
			}
		}
		
		
		
		/// <summary>
		/// Reports arriving before the loop consumes the flag collapse into one count.
		/// </summary>
		public virtual IEnumerator  CollectedVegetable( string mName  )
		{
			yield return new WaitForSeconds(2);//no quitar este timpo de espera pues hel evento de edificio puesto se ejecuta en building y puede ser que aun no haya posibilidad de subscribirse aquí. puede ser que la bbdd aun no tenga el nuevo elemento
			if(state != 2) yield break;
			if(mName.Equals(vegetableName)) {
				collectedVegetable = true;
				
				Debug.Log("NewVegetable in mission " + mName);
			}
		}
		
		
		public virtual IEnumerator  SomeMissionComplete( string mName  )
		{
			yield return new WaitForSeconds(2);
		}
		
		
		/// <summary>
		/// Keeps at most one ready marker by destroying the previous one. Needs the "readyMission"
		/// prefab in Resources, and the character needs an Inhabitant with a mesh.
		/// </summary>
		public virtual void  CreateReadyObject( GameObject mInhabitant  )
		{
			
			if(mReadyObject) Destroy(mReadyObject);
			mReadyObject = (GameObject)Instantiate((GameObject)Resources.Load("readyMission", typeof(GameObject)));
			readyMission r = (readyMission)mReadyObject.GetComponent(typeof(readyMission));
			r.mPJ = mInhabitant;
			r.mMission = this;
			Inhabitant i = (Inhabitant)mInhabitant.GetComponent(typeof(Inhabitant));
			mReadyObject.transform.position = i.mesh.transform.position;
			r.mesh = i.mesh;
		}
		
		
		/// <summary>
		/// The completion marker is not stored, so the Destroy(mReadyObject) calls leave it in
		/// place, and each call adds another one.
		/// </summary>
		public virtual void  CreateFinishObject( GameObject mInhabitant  )
		{
			GameObject mDonereadyObject = (GameObject)Instantiate((GameObject)Resources.Load("completeMission", typeof(GameObject)));
			readyMission r = (readyMission)mDonereadyObject.GetComponent(typeof(readyMission));
			r.mPJ = mInhabitant;
			r.mMission = this;
			Inhabitant i = (Inhabitant)mInhabitant.GetComponent(typeof(Inhabitant));
			mDonereadyObject.transform.position = i.mesh.transform.position;
			r.mesh = i.mesh;
		}

		/// <summary>
		/// Moving state 1 to 2 releases the acceptance wait in checkInitConditions_.
		/// </summary>
		public virtual IEnumerator  acceptMissionSend( string mName  )
		{
			
			if(state == 1) state = 2;
			while(gProgress.currentPopUpLevel > 1) yield return null;//esto garantiza que no aparece encima de la ventana de confirmación mision
			EndDialogStartMision();
		}

		/// <summary>
		/// For numMission 0 to 3, when pj_name contains a specific substring, starts the matching
		/// tutorial step and points the tutorial at this mission.
		/// </summary>
		public virtual void  EndDialogStartMision()
		{
			Debug.Log("endDialog");
			if(numMission == 0 && pj_name.Contains("Calimero")){
				StartCoroutine(((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).CalimeroMision00_01());
				
				((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).currentMission = this;
				
			}
			if(numMission == 1 && pj_name.Contains("Calimero")){
				StartCoroutine(((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).CalimeroMision01_01());
				
				((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).currentMission = this;
				
			}
			if(numMission == 2 && pj_name.Contains("Calimero")){
				StartCoroutine(((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).CalimeroMision02_01());
				
				((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).currentMission = this;
				
			}
			if(numMission == 3 && pj_name.Contains("Calimero")){
				StartCoroutine(((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).CalimeroMision03_01());
				
				((TutorialParticle)GameObject.FindGameObjectWithTag("tutos").GetComponent(typeof(TutorialParticle))).currentMission = this;
				
			}
		}

		/// <summary>
		/// Only a completed mission becomes rewarded; after that, SaveMission deletes its file.
		/// </summary>
		public virtual void  missionRewarded()
		{
			if(state == 10) state = 11;
		}

		

		public virtual void  Main()
		{
		}

		/// <summary>
		/// loader.Last is the freshly loaded copy. Its persisted fields are copied onto this live
		/// mission, the copy is destroyed, and the restored dispatch begins.
		/// </summary>
		internal void onMissionTreeLoaded( LevelLoader loader)
		{
			SimpleMission mission = (SimpleMission)loader.Last.gameObject.GetComponent(typeof(SimpleMission));
			state = mission.state;
			pj_owned = mission.pj_owned;
			prev_numBuilds = mission.prev_numBuilds;
			numBuildingsConstructed = mission.numBuildingsConstructed;
			currentTimeToWait = mission.currentTimeToWait;
			waitTime = mission.waitTime;
			numCollectedVegetable = mission.numCollectedVegetable;
			numCollectedObject = mission.numCollectedObject;
			Destroy(loader.Last.gameObject);
			StartCoroutine(__StartSerialized());
		}
	}
