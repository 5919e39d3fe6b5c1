/*
 * Scrolls a vertical column of tier objects parented under childrenTopPos. Each frame it is driven
 * by the drag or wheel delta that the TouchInput_ScrollView on the same object leaves in relYPos.
 * Update does work only in readyToScroll: it eases the content's local y toward lerpPosition. When
 * the content passes the last tier, or is dragged below the pull threshold relPushPos, Update
 * hands control to a coroutine that animates the content and sets state back when done. The add
 * methods stack children one sizeOfTier apart and raise botomYPos, the limit for scrolling up. A
 * pull can call updateDelegate and waits until something sets updateIsReady before returning to
 * the top.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ScrollView : MonoBehaviour {
	private TouchInput_ScrollView mTouchInput;
	
	private float topYPos;
	/// <summary>
	/// Highest world y childrenTopPos may reach, which puts the last tier at the view's lower edge;
	/// it is never below minBotomYpos.
	/// </summary>
	private float botomYPos;
	/// <summary>
	/// World y of the view's local top edge (local y 0.5), where childrenTopPos rests when not
	/// scrolled.
	/// </summary>
	private float minBotomYpos;
	
	public Transform childrenTopPos;
	
	/// <summary>
	/// Target local y for childrenTopPos. Update moves it by the input delta and eases the real
	/// position toward it; the movement coroutines reset it to the current position so a stale
	/// target cannot pull the content back.
	/// </summary>
	private float lerpPosition;
	
	public Transform transformBotomPos;
	
	[HideInInspector]
	public int numChildren;
	
	
	public GameObject tier;
		
	/// <summary>
	/// Multiplier on the input delta; Start sets it to 1.8 and Update lowers it to 1 once any touch
	/// is seen.
	/// </summary>
	private float speed_scroll = 1;
	public float sizeOfTier = 1;
	public float sizeOfTier_pull = 0.3f;
	
	[HideInInspector]
	public UnityScript.Lang.Array childArray;
	
	private ScrollState state;
	
	
	[HideInInspector]
	public System.Action updateDelegate;
	[HideInInspector]
	public bool updateIsReady = false;
	public GameObject loading;
	/// <summary>
	/// World y at or below which a released drag counts as a pull: minBotomYpos minus
	/// sizeOfTier_pull.
	/// </summary>
	private float relPushPos;
	
	
	private bool isExternPull= false;
	public bool isScrollWithUpdate = true;
	
	
	public bool isInitalized;
	public Camera mCam;
	public bool manualMode;
	

	public virtual void Awake () {
		updateDelegate = new System.Action(this.blankUpdate);		
	}
	
	public virtual void Start () {
		speed_scroll = 1.8f;
		// The template is detached from its parent; the parameterless addChild() clones it.
		if(tier) tier.transform.parent = null;
		mTouchInput = (TouchInput_ScrollView) GetComponent(typeof(TouchInput_ScrollView));
		topYPos = 0.5f;
		minBotomYpos = transform.TransformPoint(new Vector3(0,0.5f,0)).y;
		botomYPos = minBotomYpos;
		Vector3 topLocalPos = childrenTopPos.localPosition;
		topLocalPos.y = topYPos;
		childrenTopPos.localPosition = topLocalPos;
		lerpPosition = childrenTopPos.localPosition.y;
		Vector3 leftLocalPos = childrenTopPos.localPosition;
		leftLocalPos.x = -0.5f;
		childrenTopPos.localPosition = leftLocalPos;
		transformBotomPos.position = childrenTopPos.position;
		state = ScrollState.toBottomPos;
		childArray = new UnityScript.Lang.Array();
		// With minBotomYpos 2 and sizeOfTier_pull 0.3, a drag must bring the top to y 1.7 or lower
		// to count as a pull.
		relPushPos = minBotomYpos - sizeOfTier_pull;
		state = ScrollState.readyToScroll;
		if(loading) loading.SetActiveRecursively(false);
		lerpPosition = childrenTopPos.localPosition.y;
		isInitalized = true;
	}
	
	public virtual void Update () {
		if(manualMode) return;
		if(!mCam.enabled) return;	
		if (Input.touchCount > 0) speed_scroll = 1f;
		if (state == ScrollState.readyToScroll)
		{		
			// Wheel down while the content is above a point a tenth of a tier below botomYPos
			// glides it to the bottom.
			if (mTouchInput.isWheel && !(mTouchInput.mScroll >= 0))
			if(!(childrenTopPos.position.y <= botomYPos - sizeOfTier*0.1f))
			{
				state = ScrollState.toBottomPos;
				StartCoroutine( toBottomPos());
				return;
			}
			// Wheel up while the content is within a tenth of a tier above its resting top starts
			// a pull.
			if (mTouchInput.isWheel && !(mTouchInput.mScroll <= 0))
			if(!(childrenTopPos.position.y >= minBotomYpos + sizeOfTier*0.1f))
			{			
				state = ScrollState.toPullPos;
				StartCoroutine(goToPullPosition());
				return;
			}
			
			
			// When refresh-on-pull is off, the same two checks use the drag delta, so a flick near
			// either end jumps to that end.
			if ( !isScrollWithUpdate && !(mTouchInput.relYPos >= 0))
			if(!(childrenTopPos.position.y <= botomYPos - sizeOfTier*0.1f))
			{
				state = ScrollState.toBottomPos;
				StartCoroutine( toBottomPos());
				return;
			}
			if (!isScrollWithUpdate && !(mTouchInput.relYPos <= 0))
			if(!(childrenTopPos.position.y >= minBotomYpos + sizeOfTier*0.1f))
			{			
				state = ScrollState.toPullPos;
				StartCoroutine(goToPullPosition());
				return;
			}
			
			
			// Past the bottom limit, a released drag springs back at once; while the drag is still
			// held, the content may overshoot by up to 1.5 tiers before it is pulled back.
			if(!(childrenTopPos.position.y <= botomYPos) && !mTouchInput.isTouching)
			{
				state = ScrollState.toBottomPos;
				StartCoroutine( toBottomPos());					
			}
			else if(!(childrenTopPos.position.y <= botomYPos + sizeOfTier*1.5f))
			{
				state = ScrollState.toBottomPos;
				StartCoroutine( toBottomPos());					
			}
			
			// relYPos is positive for a downward drag, so subtracting it lowers the target. For
			// example, relYPos 0.1 with speed 1.8 and a 1/60 s frame lowers it by 0.075.
			lerpPosition -= mTouchInput.relYPos*25*speed_scroll*Time.deltaTime ;
			
			Vector3 scrollPos = childrenTopPos.localPosition;
			// Each frame closes 10·deltaTime of the remaining gap, which smooths jumps in the
			// target.
			scrollPos.y = Mathf.Lerp(childrenTopPos.localPosition.y, lerpPosition, Time.deltaTime*10);
			childrenTopPos.localPosition = scrollPos;
			
			// Released between the resting top and the pull threshold, the content returns to the
			// top without a refresh.
			if(!(childrenTopPos.position.y >= minBotomYpos))
			if(!(childrenTopPos.position.y <= relPushPos) && !mTouchInput.isTouching)
			{
				state = ScrollState.toInitPos;
				StartCoroutine(resetToInitPos());				
			}
						
			// Released at or below the threshold starts a pull. While the drag is still held,
			// reaching relPushPos/1.5 also does; for example, a threshold of 1.8 gives 1.2.
			if(!(childrenTopPos.position.y > relPushPos) && !mTouchInput.isTouching)
			{
				state = ScrollState.toPullPos;
				StartCoroutine(goToPullPosition());				
			}
			else if(!(childrenTopPos.position.y > relPushPos/1.5f))
			{
				state = ScrollState.toPullPos;
				StartCoroutine(goToPullPosition());					
			}
		}
	}
	
	/// <summary>
	/// Drags the content down in code, easing toward relPushPos − 0.1 and stopping once it is below
	/// relPushPos − 0.05, then runs the same sequence as a user pull. Setting state first keeps
	/// Update idle meanwhile.
	/// </summary>
	public virtual IEnumerator externPull () {
		state = ScrollState.toPullPos;
		isExternPull = true;
		while(childrenTopPos.position.y > relPushPos - 0.05f)
		{
			Vector3 pullPos = childrenTopPos.position;
			pullPos.y = Mathf.Lerp(childrenTopPos.position.y, relPushPos - 0.1f, Time.deltaTime*5);
			childrenTopPos.position = pullPos;
			yield return null;
		}
		
		StartCoroutine(goToPullPosition());	
	}	
	
	public virtual void  removeAllChilds (){
		// Returns early when numChildren is 0, even if childArray still holds entries.
		if(numChildren == 0) return;
		for(int i=0; i<childArray.length; i++)
		{
			object childEntry = childArray[i];
			// childArray is untyped; entries that are not already GameObjects are coerced through
			// the Boo runtime before the cast.
			if(!(childEntry is GameObject)) childEntry = (GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(childEntry, typeof(GameObject));
			GameObject childObject = (GameObject)childEntry;
			Destroy(childObject);
		}
		childArray.Clear();
		numChildren = 0;
		// With the list emptied, the scroll range collapses, so the next add starts again at the
		// top.
		botomYPos = minBotomYpos;
	}
	
	public virtual void  disableAllChilds (){
		if(numChildren == 0) return;
		for(int i=0; i<childArray.length; i++)
		{
			object childEntry = childArray[i];
			if(!(childEntry is GameObject)) childEntry = (GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(childEntry, typeof(GameObject));
			GameObject childObject = (GameObject)childEntry;
			// Children are hidden rather than destroyed, but they are still dropped from
			// childArray, so later calls no longer reach them.
			childObject.active = false;
		}
		childArray.Clear();
		numChildren = 0;
		botomYPos = minBotomYpos;
	}
	
	public virtual GameObject  addChild (){
		GameObject newChild = (GameObject)Instantiate(tier, tier.transform.position, tier.transform.rotation);
		newChild.transform.parent = childrenTopPos;
		newChild.transform.localPosition = new Vector3(0,0,0);
		int numThisChilds = - 1;
		Vector3 localPos = newChild.transform.localPosition;
		// Each child gets the same local depth offset of −1.
		localPos.z = numThisChilds;
		newChild.transform.localPosition = localPos;
		
		Vector3 worldPos = newChild.transform.position;
		// Each new child goes numChildren tiers lower: with sizeOfTier 1, the first sits at the
		// top's y and the third sits 2 units below it.
		worldPos.y = newChild.transform.position.y + numChildren*sizeOfTier*-1;
		newChild.transform.position = worldPos;
		
		Vector3 bottomPos = transformBotomPos.position;
		// The bottom marker follows one tier under the newest child.
		bottomPos.y = newChild.transform.position.y + sizeOfTier*-1;
		transformBotomPos.position = bottomPos;
		
		// The limit is the world y of the view's bottom edge plus the stacked height. With the
		// bottom edge at −2, tier size 1 and a third child, this gives −2 + 3 = 1. A short stack
		// that yields less than minBotomYpos is clamped, so it cannot scroll.
		botomYPos = transform.TransformPoint(new Vector3(0,-0.5f,0)).y + (numChildren+1)*sizeOfTier;
		if(botomYPos < minBotomYpos) 
		botomYPos = minBotomYpos;
		
		childArray.Add(newChild);
		numChildren ++;
		return newChild;
	}
	
	/// <summary>
	/// Stacks an existing object like addChild(). It first gives the object this view's position
	/// and rotation, and does not change its active state.
	/// </summary>
	public virtual GameObject  __addChild (GameObject newChild){		
		
		newChild.transform.position = transform.position;
		newChild.transform.rotation = transform.rotation;
		newChild.transform.parent = childrenTopPos;
		newChild.transform.localPosition = new Vector3(0,0,0);
		int numThisChilds = - 1;
		Vector3 localPos = newChild.transform.localPosition;
		localPos.z = numThisChilds;
		newChild.transform.localPosition = localPos;
		
		Vector3 worldPos = newChild.transform.position;
		worldPos.y = newChild.transform.position.y + numChildren*sizeOfTier*-1;
		newChild.transform.position = worldPos;
		
		Vector3 bottomPos = transformBotomPos.position;
		bottomPos.y = newChild.transform.position.y + sizeOfTier*-1;
		transformBotomPos.position = bottomPos;
		
		botomYPos = transform.TransformPoint(new Vector3(0,-0.5f,0)).y + (numChildren+1)*sizeOfTier;
		if(botomYPos < minBotomYpos) 
		botomYPos = minBotomYpos;
		
		childArray.Add(newChild);
		numChildren ++;
		return newChild;
	}
	
	
	public virtual GameObject  addChild (GameObject newChild){
		
		newChild.transform.position = transform.position;
		newChild.transform.rotation = transform.rotation;
		newChild.transform.parent = childrenTopPos;
		// Unlike the other adds, this offsets the child half a unit right and down by its own
		// scale.y/1.9, and later activates it.
		newChild.transform.localPosition = new Vector3(0.5f,-newChild.transform.localScale.y/1.9f,0);
		int numThisChilds = - 1;
		Vector3 localPos = newChild.transform.localPosition;
		localPos.z = numThisChilds;
		newChild.transform.localPosition = localPos;
		Vector3 worldPos = newChild.transform.position;
		worldPos.y = newChild.transform.position.y + numChildren*sizeOfTier*-1;
		newChild.transform.position = worldPos;
		
		Vector3 bottomPos = transformBotomPos.position;
		bottomPos.y = newChild.transform.position.y + sizeOfTier*-1;
		transformBotomPos.position = bottomPos;
		
		botomYPos = transform.TransformPoint(new Vector3(0,-0.5f,0)).y + (numChildren+1)*sizeOfTier;
		if(botomYPos < minBotomYpos) 
		botomYPos = minBotomYpos;
		
		newChild.active = true;
		childArray.Add(newChild);
		numChildren ++;
		
		return newChild;
	}
	
	
	
    /// <summary>
    /// Eases the local y up toward 0.5 until it reaches 0.49. It then recomputes minBotomYpos, in
    /// case the view moved, and snaps the top exactly onto it; content already at or above 0.49
    /// snaps at once.
    /// </summary>
    public virtual IEnumerator resetToInitPos () {    	
    	// Zeroing the delta stops leftover momentum from moving the target once Update resumes.
    	mTouchInput.relYPos = 0;
    	while(childrenTopPos.localPosition.y < 0.49f)
    	{
    		Vector3 initPos = childrenTopPos.localPosition;
    		initPos.y = Mathf.Lerp(childrenTopPos.localPosition.y, 0.5f, Time.deltaTime*10);
    		childrenTopPos.localPosition = initPos;
    		lerpPosition = childrenTopPos.localPosition.y;
    		yield return null;
    	}
    	minBotomYpos = transform.TransformPoint(new Vector3(0,0.5f,0)).y;
    	Vector3 finalPos = childrenTopPos.position;
    	finalPos.y = minBotomYpos;
    	childrenTopPos.position = finalPos;
    	lerpPosition = childrenTopPos.localPosition.y;
    	state = ScrollState.readyToScroll;
    	yield break;
    }
    
    
    public virtual IEnumerator goToPullPosition () {    	
    	mTouchInput.relYPos = 0;
    	updateIsReady = false;
		if (isScrollWithUpdate)
    	{			
    		// Eases the content up from below the threshold, then parks it 0.01 above it.
    		while(childrenTopPos.position.y < relPushPos - 0.01f)
    		{
    			Vector3 pullPos = childrenTopPos.position;
    			pullPos.y = Mathf.Lerp(childrenTopPos.position.y, relPushPos, Time.deltaTime*5);
    			childrenTopPos.position = pullPos;
    			lerpPosition = childrenTopPos.localPosition.y;
    			yield return null;
    		}
    		Vector3 finalPos = childrenTopPos.position;
    		finalPos.y = relPushPos + 0.01f;
    		childrenTopPos.position = finalPos;
    		lerpPosition = childrenTopPos.localPosition.y;
    		state = ScrollState.pullUpdating;
    		// The delegate (blankUpdate unless replaced) must set updateIsReady to true, now or
    		// later; until it does, this coroutine waits and the view stays in pullUpdating.
    		updateDelegate.Invoke();
    		while (!updateIsReady) yield return null;
    	} else {
    		// Without refresh-on-pull, the sequence goes straight to the return to the top.
    		updateIsReady = true;
    	}
    	
    	state = ScrollState.toInitPos;
    	StartCoroutine(resetToInitPos());
    	isExternPull = false;
    	if(loading) loading.SetActiveRecursively(false);
    	yield break;
    }
	
	/// <summary>
	/// Eases the content down to botomYPos until it is within 0.01, then snaps onto it; content
	/// already at or below that point snaps at once.
	/// </summary>
	public virtual IEnumerator toBottomPos (){	
		mTouchInput.relYPos = 0;
		while(childrenTopPos.position.y > botomYPos + 0.01f)
		{
			Vector3 bottomPos = childrenTopPos.position;
			bottomPos.y = Mathf.Lerp(childrenTopPos.position.y, botomYPos, Time.deltaTime*10);
			childrenTopPos.position = bottomPos;
			lerpPosition = childrenTopPos.localPosition.y;
			yield return null;
		}
		Vector3 finalPos = childrenTopPos.position;
		finalPos.y = botomYPos;
		childrenTopPos.position = finalPos;
		lerpPosition = childrenTopPos.localPosition.y;
		state = ScrollState.readyToScroll;
		yield break;
	}
	/// <summary>
	/// Starts the return to the top without waiting for input.
	/// </summary>
	public virtual void forceInitPos () {
		state = ScrollState.toInitPos;
    	StartCoroutine(resetToInitPos());
	}
	
	/// <summary>
	/// Default updateDelegate, set in Awake; it only logs and never sets updateIsReady.
	/// </summary>
	public virtual void blankUpdate () {
		Debug.Log("blankUpdate");
	}
	
	
	public virtual void Main (){}
} // END CLASS
