/*
 * Runs one whack-a-mole platform cycle: spawn a mole under toPlaceObject, raise the platform, wait
 * until a timer or outside code sets canDown, then lower it and destroy the mole. moleState gates
 * entry: show needs Idle and manualShow needs Manual, and both leave that state at once. A repeat
 * call mid-cycle therefore falls through, and the platform only returns to Idle after the last 0.1
 * s pause.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class molePlatform : MonoBehaviour {
	
	public molePlatformState moleState;
	
	public Transform toPlaceObject; //donde se crea topo
	
	public bool canDown;
	
	public Transform graphicObject;
	
	private int mKind;
	
	public virtual void Start (){
		
		// Detached so the graphic stays put while this transform slides between y = -3 and y = 0.
		graphicObject.parent = null;
		
		canDown = false;
		
		moleState = molePlatformState.Idle;
		Vector3 pos = transform.position;
		pos.y = -3;
		transform.position = pos;
	}
	
	public virtual void Update (){
			
	}
	
		
	public virtual IEnumerator show(int kind){
		
		
		// When not Idle, the coroutine ends at once without spawning anything.
		if(moleState == molePlatformState.Idle){
			
			moleState = molePlatformState.preUp;
			canDown = false;
			
			string resourceName = null;
			
			// Kinds 1 to 6 load mole_01 to mole_06; any other value, such as 0 or 7, loads
			// mole_01.
			if(kind == 1){
				resourceName = "mole_01";
			}else if(kind == 2){
				resourceName = "mole_02";
			}else if(kind == 3){
				resourceName = "mole_03";
			}else if(kind == 4){
				resourceName = "mole_04";
			}else if(kind == 5){
				resourceName = "mole_05";
			}else if(kind == 6){
				resourceName = "mole_06";
			}else{
				resourceName = "mole_01";
			}

			
			var moleObject = Instantiate(Resources.Load(resourceName, typeof(GameObject))) as GameObject;
			moleObject.transform.parent = toPlaceObject;
			moleObject.transform.localPosition =  Vector3.zero;
			moleObject.transform.localRotation = Quaternion.identity;
			
			yield return new WaitForSeconds(.1f);
			
			yield return StartCoroutine(goUp());
			
			// Set before waitAndDown starts because its delay depends on it: kind 3 goes down
			// after 1 s, others after 3 s.
			mKind = kind;
			
			// Started by name so StopCoroutine("waitAndDown") can cancel it; canDown is public, so
			// setting it from outside also ends the wait early.
			StartCoroutine("waitAndDown");
			
			while(canDown == false) {
				yield return null;
			}
			
			StopCoroutine("waitAndDown");
			
			yield return StartCoroutine(goDown());
			
			canDown = false;
			
			Destroy(moleObject);
			
			yield return new WaitForSeconds(.1f);
			
			moleState = molePlatformState.Idle;
		}
	}
	
	public virtual IEnumerator manualShow(GameObject moleObject){

		if(moleState == molePlatformState.Manual){
			
			moleState = molePlatformState.preUp;
			canDown = false;
			// Not one of the show kinds, so waitAndDown uses the 3 s delay.
			mKind = 7;
				
			moleObject.transform.parent = toPlaceObject;
			moleObject.transform.localPosition =  Vector3.zero;
			moleObject.transform.localRotation = Quaternion.identity;
			
			yield return new WaitForSeconds(.1f);
			
			yield return StartCoroutine(goUp());
					
			StartCoroutine("waitAndDown");
			
			while(canDown == false) {
				yield return null;
			}
			
			StopCoroutine("waitAndDown");
			
			yield return StartCoroutine(goDown());
			
			canDown = false;
			
			Destroy(moleObject);
			
			yield return new WaitForSeconds(.1f);
			
			moleState = molePlatformState.Idle;
		}
	}
	
	public virtual IEnumerator waitAndDown (){
		
		if(mKind == 3){
			yield return new WaitForSeconds(1);
		}else{
			yield return new WaitForSeconds(3);
		}
		canDown = true;
	}
	
	public virtual IEnumerator goUp (){
		
		moleState = molePlatformState.MovingUp;
		

		float mTime = 0;
		Vector3 pos;
		
		// Eases toward y = 0 for about one second of frame time, covering 5*deltaTime of the
		// remaining gap each frame; at 60 fps from -3 the first step reaches about -2.75, and the
		// final assignment snaps to exactly 0.
		while(mTime < 1){
			
			pos = transform.position;
			pos.y = Mathf.Lerp(transform.position.y , 0 , 5*Time.deltaTime);
			transform.position = pos;
			mTime += Time.deltaTime;
			yield return null;
		}
				
		pos = transform.position;
		pos.y = 0;
		transform.position = pos;
		
		moleState = molePlatformState.Up;

	}
	
	public virtual IEnumerator goDown (){
		
		moleState = molePlatformState.MovingDown;
		
		
		float mTime = 0;
		Vector3 pos;
		
		while(mTime < 1){
			
			pos = transform.position;
			// Same easing as goUp, but toward -3, the depth set in Start.
			pos.y = Mathf.Lerp(transform.position.y , -3 , 5*Time.deltaTime);
			transform.position = pos;
			mTime += Time.deltaTime;
			yield return null;
		}
				
		pos = transform.position;
		pos.y = -3;
		transform.position = pos;
		
		moleState = molePlatformState.Down;
				
	}

	
}
