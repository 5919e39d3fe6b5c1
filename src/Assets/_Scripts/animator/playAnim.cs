/*
 * Empty MonoBehaviour whose Start, Update and Main hooks do nothing.
 */
using System ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class playAnim : MonoBehaviour {
	public virtual void Start (){
		
	}
	
	public virtual void Update (){
		
		
	}
	
	public virtual void Main (){
		
		
	}
	
}
