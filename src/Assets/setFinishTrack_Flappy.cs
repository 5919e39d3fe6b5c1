/*
 * When a layer 18 object enters this trigger, tells its flappyController to begin the finish
 * glide, waits five seconds, then calls finishStage on the GUIFlappy of the object tagged guiCam.
 * OnTriggerEnter runs as a coroutine, so the wait doesn't block.
 */
using UnityEngine;
using System.Collections;

public class setFinishTrack_Flappy : MonoBehaviour {
	
	CopyPosition cPosition;
	public Transform mLoopTarget;
	
	public void Start(){
	}
	
	public IEnumerator OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == 18){
			
			flappyController mCarreta = (flappyController)other.gameObject.GetComponent(typeof(flappyController));
			
			
			mCarreta.finishStage();
			yield return new WaitForSeconds(5);
			
			
			((GUIFlappy)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIFlappy))).finishStage();
		}
	}
}
