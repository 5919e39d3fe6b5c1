/*
 * Ends a stage when a layer-18 collider carrying a CarretaController enters this trigger. It
 * points the camera target's CopyPosition at mLoopTarget in loop mode, starts the controller's
 * finishStage coroutine, and 1.5 seconds later calls finishStage on the GUICarreta under the
 * "guiCam" tag.
 */
using System ;
using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class setFinishTrack : MonoBehaviour {
	private CopyPosition cPosition;
	public Transform mLoopTarget;
	public virtual void Start (){
		// Finds the CopyPosition on the object the main camera's SmoothFollow is following; Start
		// must run before any trigger uses cPosition.
		cPosition = ( ( SmoothFollow ) Camera.main.GetComponent ( typeof ( SmoothFollow )) ).target.GetComponent ( typeof ( CopyPosition )) as CopyPosition;
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if ( other.gameObject.layer == 18 )
		{
			CarretaController mCarreta = other.gameObject.GetComponent ( typeof ( CarretaController )) as CarretaController;
			if ( ( other.gameObject.GetComponent ( typeof ( CarretaController )) as CarretaController ) == null )
			{
				yield break;
			}
			cPosition.loopTarget = mLoopTarget;
			cPosition.inLoop = true;
			StartCoroutine( mCarreta.finishStage () );
			yield return new WaitForSeconds ( 1.5f );
			( GameObject.FindGameObjectWithTag ( "guiCam" ).GetComponent ( typeof ( GUICarreta )) as GUICarreta ).finishStage ();
		}
	}
	
	public virtual void Main (){
		
		
	}
	
}
