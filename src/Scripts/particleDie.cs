/*
 * Destroys its own GameObject three seconds after a caller starts StartDie.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class particleDie : MonoBehaviour {
	
	public virtual IEnumerator StartDie (){
		yield return new WaitForSeconds(3);
			
		Destroy(gameObject);
		
	}
	
	public virtual void Update (){
		
	}
}
