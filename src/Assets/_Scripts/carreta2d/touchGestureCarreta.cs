/*
 * Tracks one finger touching this object's collider, raycast through a camera on the parent or
 * grandparent. An untracked touch that hits claims the finger and records its start point; later
 * hits by that finger update the last point and add to totalTime. Tracking ends, setting isReady,
 * when the finger lifts, is cancelled or totalTime exceeds 0.5 seconds.
 */
using System ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class touchGestureCarreta : MonoBehaviour {
	private Collider mCollider;
	private int mFinger;
	private Camera cam2d;
	public float firstXPos;
	public float lastXPos;
	public float firstYPos;
	public float lastYPos;
	public float totalTime;
	public bool isReady;
	private float x;
	private float y;
	public touchGestureCarreta (){
		// -1 means no finger is tracked.
		mFinger = -1;
	}
	
	public virtual void Start (){
		if ( transform.parent.parent )
		{
			cam2d = ( ( Camera ) transform.parent.parent.GetComponent ( typeof ( Camera )) );
		}
		else
		{
			cam2d = ( ( Camera ) transform.parent.GetComponent ( typeof ( Camera )) );
		}
		mCollider = collider;
	}
	
	public virtual void Update (){
		int TouchNum = Input.touchCount;
		if ( TouchNum == 0 )
		{
			resetJoy ();
			mFinger = -1;
		}
		else
		{
			int i = 0;
			while ( i < TouchNum )
			{
				Touch touch = Input.GetTouch ( i );
				Ray ray = cam2d.ScreenPointToRay ( touch.position );
				RaycastHit hit = new RaycastHit ();
				if ( mFinger == touch.fingerId )
				{
					if ( ( totalTime > 0.5f ) || ( touch.phase == TouchPhase.Ended ) || ( touch.phase == TouchPhase.Canceled ) )
					{
						mFinger = -1;
						resetJoy ();
						isReady = true;
						// break leaves the remaining touches unchecked this frame.
						break;
					}
				}
				if ( ( mFinger == -1 ) && mCollider.Raycast ( ray, out hit,  100.0F ) )
				{
					// Local hit point doubled: a local x of 0.5 gives 1.
					firstXPos = transform.InverseTransformPoint ( hit.point ).x * 2f;
					firstYPos = transform.InverseTransformPoint ( hit.point ).y * 2f;
					totalTime = 0;
					isReady = false;
					mFinger = touch.fingerId;
					break;
				}
				if ( ( mFinger == touch.fingerId ) && mCollider.Raycast ( ray, out hit,  100.0F ) )
				{
					normalTouch ( hit );
				}
				i++;
			}
		}
	}
	
	public virtual void normalTouch ( RaycastHit hit  ){
		x = transform.InverseTransformPoint ( hit.point ).x * 2f;
		y = transform.InverseTransformPoint ( hit.point ).y * 2f;
		lastXPos = x;
		lastYPos = y;
		totalTime += Time.deltaTime;
	}
	
	public virtual void resetJoy (){
	}
	
	public virtual void Main (){
		
		
	}
	
}
