/*
 * Holds a startsCount value set in the Inspector; its Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class CarretaSM : MonoBehaviour{
	 public int startsCount;
	
	public void Start (){
	
	}
	
	public void Update (){
	
	}
	
	
	public virtual void Main (){
	}

}
