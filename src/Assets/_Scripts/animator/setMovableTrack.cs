/*
 * When a layer-18 collider with a CarretaController enters, looks up the RandomLevel on the
 * "SM"-tagged object and starts setMovable with the parent object and this transform, or
 * rePosition instead when repositionTrack is set.
 */
using System ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class setMovableTrack : MonoBehaviour {
	public bool repositionTrack;
	public virtual void Start (){
		
	}
	
	public virtual void OnTriggerEnter ( Collider other  ){
		if ( other.gameObject.layer == 18 )
		{
			if ( ( other.gameObject.GetComponent ( typeof ( CarretaController )) as CarretaController ) == null )
			{
				return;
			}
			RandomLevel mManager = GameObject.FindGameObjectWithTag ( "SM" ).GetComponent ( typeof ( RandomLevel )) as RandomLevel;
			if ( ! repositionTrack )
			{
				StartCoroutine( mManager.setMovable ( transform.parent.gameObject, transform ) );
			}
			else
			{
				StartCoroutine( mManager.rePosition () );
			}
		}
	}
	
	public virtual void Main (){
		
		
	}
	
}
