/*
 * Turns mouse or touch input over this object's collider, as seen through cam2d, into a per-frame
 * vertical delta relYPos that ScrollView reads, along with the isTouching and isWheel flags. A
 * press on the collider starts tracking, and each held frame stores the change in local y. Leaving
 * the collider or releasing ends the drag. After release the last delta is kept as momentum and
 * later eased to zero by resetYRel. Input is ignored while a popup above popUpLevel is open.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchInput_ScrollView : MonoBehaviour {
	Collider mCollider;
	int mFinger = - 1;
	
	public Camera cam2d;
	
	int frameCount = 0;
	
	[HideInInspector]
	public float firstYPos = 0;
	[HideInInspector]
	public float lastYPos = 0;
	public float relYPos;
	[HideInInspector]
	public float mScroll;
	
	float totalTime = 0;
	
	
	
	[HideInInspector]
	public bool isReady = false;
	[HideInInspector]
	bool firstTouch = false;
	[HideInInspector]
	public bool isTouching = false;
	
	[HideInInspector]
	public bool isWheel = false;
	
	float x;
	float y;
	
	[HideInInspector]
	public Collider mCollider_tier;
	bool hasWin = false;
	
	private GameProgress gProgress;
	public int popUpLevel = 1;
	
	
	
	public virtual void Start (){
		mCollider = collider;
		relYPos = 0;
		gProgress = GameGlobal.GetInstance().gameProgress;
	}
	
	public virtual void  Update (){
		
		if (gProgress.currentPopUpLevel > popUpLevel) return;
		if(!cam2d.enabled) return;
		Ray mRay = cam2d.ScreenPointToRay(Input.mousePosition);		
		RaycastHit mhit = new RaycastHit() ;
		RaycastHit tierHit = new RaycastHit() ;
		int  mLayerToIgnore= 1 << 4;
		if ( mCollider.Raycast(mRay, out mhit, 10000)) {
			mScroll = Input.GetAxis("Mouse ScrollWheel");
			if(mScroll != 0) {			
				// Wheel input counts only while the pointer is over the collider.
				relYPos = mScroll * 0.75f;
				isWheel = true;
				frameCount = 0;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(mFinger == 0 && mCollider.Raycast(mRay, out mhit, 10000)) {
				
			}
			
			mFinger = -1;			
			isTouching = false;
			frameCount = 0;		
			isReady = true;
			mCollider_tier = null;
		}
		else if(Input.GetMouseButtonDown(0))
		{		
			mCollider_tier = null;
			if ( mCollider.Raycast(mRay, out mhit, 10000)) {
				
				// Local y is doubled; normalTouch uses the same scale, so deltas are measured
				// against this start.
				float small = transform.InverseTransformPoint(mhit.point).y*2;
				firstYPos = transform.InverseTransformPoint(mhit.point).y*2;
				frameCount = 0;
				y = firstYPos;
				lastYPos = y;
				relYPos = 0;
				totalTime = 0;
				isReady = false;
				firstTouch = true;
				isTouching = true;
				
				mFinger = 0;
	
				
				
				
			}
			// The press frame returns before the clamp, with relYPos already zeroed.
			return;
		}		
		else if(Input.GetMouseButton(0) && mFinger == 0)
		{
			
			
			
			if(mCollider.Raycast(mRay, out mhit, 10000) )
			{
				
				normalTouch(mhit);
					
			}
			else
			{
				// Dragging off the collider ends the touch as if it were released.
				StartCoroutine(resetYRel());
				mFinger = -1;			
				isTouching = false;
				isReady = true;
				mCollider_tier = null;
			}
			frameCount = 0;
		}
		else
		{
			// This is started on every idle frame, but only the run that brings frameCount to 5
			// does the easing, so the release delta keeps acting unchanged for four frames first.
			StartCoroutine(resetYRel());
			mFinger = -1;			
			isTouching = false;
			isReady = true;
			mCollider_tier = null;
			return;
		}
		
		if(!(relYPos >= - 2))
		relYPos = - 2;
		
		if(!(relYPos <= 2))
		relYPos = 2;
	}
	
	public virtual  void normalTouch (RaycastHit hit){
		
		y = transform.InverseTransformPoint(hit.point).y*2;
		// The delta is positive when the pointer moved down in local y; for example, last 0.4 and
		// now 0.3 gives 0.1.
		relYPos = lastYPos - y ;
		
		lastYPos = y;
		totalTime += Time.deltaTime;
		firstTouch = false;
	}
	
	public virtual void resetJoy () {
	}
	
	/// <summary>
	/// Moves relYPos toward zero at 0.25 per second from either sign, then sets it to 0 and clears
	/// isWheel. A new press, which sets firstTouch, stops the easing.
	/// </summary>
	public virtual IEnumerator resetYRel() {
		int sign = 1;
		if(frameCount < 10) frameCount ++;
		if(frameCount == 5)
		{
			
			if(!(relYPos <= 0))
			{
				while ( relYPos > 0)
				{
					if(firstTouch) yield break;
					 relYPos -= 0.25f*Time.deltaTime;		
					yield return null;
				}
				relYPos = 0;
				isWheel = false;
			}	
			
			if(!(relYPos >= 0))
			{
				while ( relYPos < 0)
				{
					if(firstTouch) yield break;
					relYPos += 0.25f*Time.deltaTime;
					yield return null;
				}
				relYPos = 0;
				isWheel = false;
			}		
		}
		yield break;
	}
	
	public virtual void Main (){}
}
