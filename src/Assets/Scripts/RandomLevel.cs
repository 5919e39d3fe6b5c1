/*
 * Lays a track out of pooled pieces placed end to end, moving each new piece so its ref1 child
 * sits on the previous piece's ref2 point. Four pools are collected by tag, and the stored level
 * of the chosen minigame selects a pool through the codes 100 to 103 in kindsOfTracks. Awake lays
 * ten pieces, each rePosition call advances trackType and lays ten more, and once trackType passes
 * the end of kindsOfTracks the finish piece closes the chain. Random pieces are queued in
 * currentTracks, and setMovable returns the front one to its pool once the GameController object
 * has moved away from it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class RandomLevel : MonoBehaviour
{
public virtual void  Main (){}
private GameObject[] tracksA;
private int tracksALength;
private GameObject[] tracksB;
private int tracksBLength;
private GameObject[] tracksC;
private int tracksCLength;
private GameObject[] tracksD;
private int tracksDLength;
/// <summary>
/// Only the first currentTracksLength (20) slots are used, as a queue of laid random pieces in
/// placement order.
/// </summary>
private GameObject[] currentTracks;
private int currentTracksLength;
private GameObject actualObject;
private GameObject lastObject;
private int numPoint;
private GameObject emptySpeed;
/// <summary>
/// empty1or2 says which speed piece comes next and flips between 1 and 2 each batch.
/// </summary>
private GameObject emptySpeed2;
private GameObject emptyFinish;
private int empty1or2;
/// <summary>
/// Index into kindsOfTracks for the batch being laid; starts at 0 and only rePosition raises it.
/// </summary>
private int trackType;
/// <summary>
/// Found in Start by the GameController tag; setMovable measures distance from it.
/// </summary>
private Transform mCarreta;
public int[] kindsOfTracks;

protected GameProgress gProgress;
public miniGame _MiniGame = miniGame.MineCart; 


/// <summary>
/// Must run before any getRandomTrack call, which Awake ensures by calling it first. Both entries
/// get the same code, so both batches draw from one pool: level 2 gives 101 and pool B. A level
/// outside 1 to 4 leaves both at 0, which getRandomTrack sends to pool C.
/// </summary>
public virtual void  pre_Awake(){
	gProgress =  GameGlobal.GetInstance().gameProgress;
	int tempLevel = 0;
	
	switch(_MiniGame){
	case miniGame.MineCart: tempLevel = gProgress.mineCartLevel; break;
	case miniGame.Flappy: tempLevel = gProgress.flappyLevel; break;
	}

	kindsOfTracks = new int[2];
	
	if(tempLevel == 1){
		kindsOfTracks[0] = 100;
		kindsOfTracks[1] = 100;	
	}
	if(tempLevel == 2){
		kindsOfTracks[0] = 101;
		kindsOfTracks[1] = 101;	
	}
	if(tempLevel == 3){
		kindsOfTracks[0] = 102;
		kindsOfTracks[1] = 102;	
	}
	if(tempLevel == 4){
		kindsOfTracks[0] = 103;
		kindsOfTracks[1] = 103;	
	}
}

public virtual void  Start(){
	mCarreta = GameObject.FindGameObjectWithTag("GameController").transform;
}

public virtual void  Awake (){
	
	pre_Awake();
	
	tracksA = GameObject.FindGameObjectsWithTag("bs00");
	tracksALength = tracksA.Length;
	tracksB = GameObject.FindGameObjectsWithTag("bs01");
	tracksBLength = tracksB.Length;
	tracksC = GameObject.FindGameObjectsWithTag("bs02");
	tracksCLength = tracksC.Length;
	tracksD = GameObject.FindGameObjectsWithTag("bs03");
	tracksDLength = tracksD.Length;
	
	currentTracks = new GameObject[29];
	currentTracksLength = 20;
	for (int i = 0; i < currentTracksLength; i++) {
		currentTracks[i] = null;
	}
	
	// The chain starts from the piece tagged emptyTrack, moved to the origin and unparented.
	actualObject = GameObject.FindGameObjectWithTag("emptyTrack");
	actualObject.transform.position = Vector3.zero;
	actualObject.transform.parent = null;
	
	emptySpeed = GameObject.FindGameObjectWithTag("emptySpeed");
	emptySpeed2 = GameObject.FindGameObjectWithTag("emptySpeed2");
	empty1or2 = 1;
	
	emptyFinish = GameObject.FindGameObjectWithTag("emptyFinish");
	
	
	GameObject baseTracks = GameObject.FindGameObjectWithTag("baseTracks");
	// Unity's tag lookups find only active objects, so every lookup above runs before this object
	// is switched off.
	baseTracks.active = false;
	
	// With every pool empty the finish piece is attached straight to the start piece.
	if(tracksALength == 0 && tracksBLength == 0 && tracksCLength == 0 && tracksDLength == 0 ){
		StartCoroutine_Auto( finishState() );
	}
	else{
		Vector3 pos = new Vector3();
		Quaternion rot = new Quaternion();
		Transform ref1 = null;
		for (int i = 0; i < 10; i++) {
			lastObject = actualObject;
			pos = lastObject.transform.Find("ref2").position;
			rot = lastObject.transform.Find("ref2").rotation;

			// The eighth piece of each batch is a speed marker taken from no pool, so it never
			// enters currentTracks; emptySpeed is used in this batch and emptySpeed2 in the next.
			if (i == 7) {
				if(empty1or2 == 1){
					actualObject = emptySpeed;
					empty1or2 = 2;
				}
				else{
					actualObject = emptySpeed2;
					empty1or2 = 1;
				}
			} 
			else{
				actualObject = getRandomTrack(trackType);
			}
			
			actualObject.transform.parent = null;
			actualObject.active = true;
			// Alignment: ref1 is detached, the piece is parented to it, moving ref1 onto the
			// previous ref2 carries the piece along, then the hierarchy is restored with ref1 back
			// under the piece.
			ref1 = actualObject.transform.Find("ref1");
			ref1.parent = null;
			actualObject.transform.parent = ref1;
			ref1.position = pos;
			ref1.rotation = rot;
			actualObject.transform.parent = null;
			ref1.parent = actualObject.transform;
		}
	}	
}

/// <summary>
/// With two kinds, the first call lays a second batch at trackType 1 and the second call reaches
/// trackType 2, which attaches the finish piece instead.
/// </summary>
public virtual IEnumerator rePosition (){
	
	trackType++;
	
	if(trackType >= kindsOfTracks.Length){
		StartCoroutine_Auto(  finishState() );
		yield break;
	}
	
	Vector3 pos = new Vector3();
	Quaternion rot = new Quaternion();
	Transform ref1 = null;
	for (int i = 0; i < 10; i++) {
		lastObject = actualObject;
		pos = lastObject.transform.Find("ref2").position;
		rot = lastObject.transform.Find("ref2").rotation;
		if (i == 7) {
			Debug.Log(empty1or2);
			
			if(empty1or2 == 1){
				actualObject = emptySpeed;
				empty1or2 = 2;
			}
			else{
				actualObject = emptySpeed2;
				empty1or2 = 1;
			}
		} 
		else{
			actualObject = getRandomTrack(trackType);
		}
		
		actualObject.transform.parent = null;
		// Each piece is hidden for one frame before it is shown and placed, so a batch of ten
		// spans ten frames.
		actualObject.active = false;
		 
		yield return null;
		
		actualObject.active = true;
		ref1 = actualObject.transform.Find("ref1");
		ref1.parent = null;
		actualObject.transform.parent = ref1; 
		ref1.position = pos;
		ref1.rotation = rot;
		actualObject.transform.parent = null;
		ref1.parent = actualObject.transform;
	}
}

/// <summary>
/// Attaches emptyFinish after the last piece with the same ref1-to-ref2 alignment, one frame after
/// hiding it.
/// </summary>
public virtual IEnumerator finishState (){

	Vector3 pos = new Vector3();
	Quaternion rot = new Quaternion();
	Transform ref1 = null;

	lastObject = actualObject;
	pos = lastObject.transform.Find("ref2").position;
	rot = lastObject.transform.Find("ref2").rotation;

	actualObject = emptyFinish;
	actualObject.transform.parent = null;
	actualObject.active = false;

	yield return null;

	actualObject.active = true;
	ref1 = actualObject.transform.Find("ref1");
	ref1.parent = null;
	actualObject.transform.parent = ref1;
	ref1.position = pos;
	ref1.rotation = rot;
	actualObject.transform.parent = null;
	ref1.parent = actualObject.transform;
}

/// <summary>
/// Acts only when mTrack is at the front of the queue. It waits while the squared distance is under
/// 200, about 14.14 units, then dequeues the piece and puts it back in the pool its tag names; a
/// piece with none of the four tags is not returned.
/// </summary>
public virtual IEnumerator setMovable (GameObject mTrack  ,Transform trigerPos ){
	if(currentTracks[0] != mTrack) yield break;
	
	while((mCarreta.position - trigerPos.position) .sqrMagnitude < 200) yield return null;
	
	GameObject passedTrack = shiftCurrent();
	
	
	if(passedTrack.CompareTag("bs00")) addTrackA(passedTrack);
	
	else if(passedTrack.CompareTag("bs01")) addTrackB(passedTrack);
	
	else if(passedTrack.CompareTag("bs02")) addTrack_C(passedTrack);
	
	else if(passedTrack.CompareTag("bs03")) addTrack_D(passedTrack);
	
	else {
		yield break;
	}
}

/// <summary>
/// Picks a code: 100 with no kinds, the last entry when trackType is past the end, otherwise the
/// entry at trackType; 100 to 103 map to pools A to D and any other code to C. Random slots are
/// retried until one is not null, so the pool needs a free piece; with 5 pieces a value of 0.5
/// picks slot 2. The slot is nulled and the piece queued.
/// </summary>
public virtual GameObject getRandomTrack (int trackType ){
	int index = 0;
	GameObject temp = null;
	
	int _tempkindsOfTracksType = 100;
	
	if(kindsOfTracks.Length == 0 ) _tempkindsOfTracksType = 100;
	else if( trackType >= kindsOfTracks.Length ) 
		_tempkindsOfTracksType = kindsOfTracks[kindsOfTracks.Length - 1];
	else 
		_tempkindsOfTracksType = kindsOfTracks[trackType];
	
	if(_tempkindsOfTracksType == 100){
		index = Mathf.FloorToInt(UnityEngine.Random.value * tracksALength);
		while(tracksA[index] == null ){
			index = Mathf.FloorToInt(UnityEngine.Random.value * tracksALength);
		}
		temp = tracksA[index];
		tracksA[index] = null;
	}
	else if(_tempkindsOfTracksType == 101){
		index = Mathf.FloorToInt(UnityEngine.Random.value * tracksBLength);
		while(tracksB[index] == null ){
			index = Mathf.FloorToInt(UnityEngine.Random.value * tracksBLength);
		}
		temp = tracksB[index];
		tracksB[index] = null;
	}
	else if(_tempkindsOfTracksType == 102){
		index = Mathf.FloorToInt(UnityEngine.Random.value * tracksCLength);
		while(tracksC[index] == null ){
			index = Mathf.FloorToInt(UnityEngine.Random.value * tracksCLength);
		}
		temp = tracksC[index];
		tracksC[index] = null;
	}
	else if(_tempkindsOfTracksType == 103){
		index = Mathf.FloorToInt(UnityEngine.Random.value * tracksDLength);
		while(tracksD[index] == null ){
			index = Mathf.FloorToInt(UnityEngine.Random.value * tracksDLength);
		}
		temp = tracksD[index];
		tracksD[index] = null;
	}
	else{
		index = Mathf.FloorToInt(UnityEngine.Random.value * tracksCLength);
		while(tracksC[index] == null ){
			index = Mathf.FloorToInt(UnityEngine.Random.value * tracksCLength);
		}
		temp = tracksC[index];
		tracksC[index] = null;
	}
	
	
	addTrackCurrent(temp);
	return temp;
}

/// <summary>
/// Stores a returned piece in the first empty slot; with no empty slot it is not stored. The other
/// three pools work the same way.
/// </summary>
public virtual void  addTrackA (GameObject mGameObject ){
	int index = 0;
	
	for (index = 0; index < tracksALength; index++) {
		if (tracksA[index] == null) {
			tracksA[index] = mGameObject;
			break;
		}
	}
}

public virtual void  addTrackB (GameObject mGameObject ){
	int index = 0;

	for (index = 0; index < tracksBLength; index++) {
		if (tracksB[index] == null) {
			tracksB[index] = mGameObject;
			break;
		}
	}
}

public virtual void  addTrack_C (GameObject mGameObject ){
	int index = 0;

	for (index = 0; index < tracksCLength; index++) {
		if (tracksC[index] == null) {
			tracksC[index] = mGameObject;
			break;
		}
	}
}

public virtual void  addTrack_D (GameObject mGameObject ){
	int index = 0;

	for (index = 0; index < tracksDLength; index++) {
		if (tracksD[index] == null) {
			tracksD[index] = mGameObject;
			break;
		}
	}
}

/// <summary>
/// Appends to the first empty slot of the 20; with all full the piece is not queued and setMovable
/// never returns it.
/// </summary>
public virtual void  addTrackCurrent (GameObject mGameObject ){
	int index = 0;
	
	for (index = 0; index < currentTracksLength; index++) {
		if (currentTracks[index] == null) {
			currentTracks[index] = mGameObject;
			break;
		}
	}
}

/// <summary>
/// Returns the front entry and moves each later entry one slot forward.
/// </summary>
public virtual GameObject shiftCurrent (){
	GameObject temp = currentTracks[0];
	int index = 0;
	
	for (index = 0; index < currentTracksLength-1; index++) {
		currentTracks[index] = currentTracks[index+1];
	}
	return temp;
}

/// <summary>
/// Destroys only pieces sitting in the pools at the time; pieces still out in the laid chain were
/// nulled out of their pools and are left alone.
/// </summary>
public virtual void  destroyTracks (){
	int index = 0;
	GameObject mGameObject = null;
	
	for (index = 0; index < tracksALength; index++) {
		mGameObject = tracksA[index];
		Destroy(mGameObject);
	}
	for (index = 0; index < tracksBLength; index++) {
		mGameObject = tracksB[index];
		Destroy(mGameObject);
	}
	for (index = 0; index < tracksCLength; index++) {
		mGameObject = tracksC[index];
		Destroy(mGameObject);
	}
	for (index = 0; index < tracksDLength; index++) {
		mGameObject = tracksD[index];
		Destroy(mGameObject);
	}
}
}
