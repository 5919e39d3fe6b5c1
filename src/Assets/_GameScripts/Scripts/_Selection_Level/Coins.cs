/*
 * Empty component with no behaviour beyond its empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class Coins : MonoBehaviour{
	
	public virtual void Main (){
	}

}
