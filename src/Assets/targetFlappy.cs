/*
 * After movement each frame, pins this object's world height at 4 and leaves x and z as they are.
 */
using UnityEngine;

public class targetFlappy : MonoBehaviour {
	
	private Transform target;
	
	public void Start(){
		
		target = transform.parent;
	}
	
	public void LateUpdate(){
		
		
		Vector3 targetPosition = transform.position;
		targetPosition.y = 4;
		transform.position = targetPosition;
	}
	
}
