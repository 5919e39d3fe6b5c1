/*
 * When the flappy cart enters this trigger, the RandomLevel on the object tagged SM runs
 * setMovable with this trigger's parent and transform, or rePosition if repositionTrack is set.
 * Either runs as a coroutine started on this component.
 */
using UnityEngine;

public class setMovableTrack_Flappy : MonoBehaviour {
	
	public bool repositionTrack;
	
	public void Start(){
		
	}
	
	public void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == 18){
			
			if((flappyController)other.gameObject.GetComponent(typeof(flappyController)) == null)
				return;
			
			RandomLevel mSM = (RandomLevel)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(RandomLevel));
			
			if(!repositionTrack)
				StartCoroutine( mSM.setMovable(transform.parent.gameObject ,transform ));
			else
				StartCoroutine( mSM.rePosition());
				
		}
		
	}
}
