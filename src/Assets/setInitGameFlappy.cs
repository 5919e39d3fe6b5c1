/*
 * Starts the climb stage: a layer 18 collider that enters this trigger and has a flappyController
 * gets InitFly called on it.
 */
using UnityEngine;

public class setInitGameFlappy : MonoBehaviour {
	public void Start(){
		
	}
	
	
	public void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == 18){
			
			if((flappyController)other.gameObject.GetComponent(typeof(flappyController)) == null)
				return;
			
			((flappyController)other.gameObject.GetComponent(typeof(flappyController))).InitFly();
			
		}
		
	}
}
