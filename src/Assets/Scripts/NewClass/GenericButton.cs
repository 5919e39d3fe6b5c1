/*
 * Polls mouse input each frame in the mUpdate coroutine and raycasts through mCam against the
 * button's collider. A press over it sets isPressed and fires start_clickDelegate. A release over
 * it after such a press fires clickDelegate one frame later. Input is handled only while
 * gProgress.currentPopUpLevel is at or below popUpLevel, mCam is enabled and fewer than two
 * touches are down. The button shrinks while held and eases back to its starting scale afterwards.
 */
using System.Collections;
using UnityEngine;

public class GenericButton : MonoBehaviour
{
	public Camera mCam; 
	protected Collider mCollider;
	protected bool started = false;

	public System.Action clickDelegate;
	public System.Action start_clickDelegate;
	protected int clickState;
	protected Vector3 localScale;
	protected bool isTouch = false;
	protected float yTouchPos;
	protected GameProgress gProgress;
	[HideInInspector]
	public float screenH;
	public int popUpLevel;
	public bool isScrollButton;
	protected int onceScale = 0;
	protected AudioSource gClickSound;
	public AudioSource otherSound;
	protected float clickTime;
	public bool isPressed = false;

	protected Vector3 originalScale;
	protected Vector3 secondScale;
	protected Vector3 thirdScale;

	[HideInInspector]
	public bool invalidateButton = false;

	public virtual void Awake () {
		gProgress = GameGlobal.GetInstance().gameProgress;
		// Subscribing the empty virtual handlers keeps both delegates non-null when they are
		// invoked, and subclasses can override them.
		clickDelegate += Clicked;
		start_clickDelegate += start_Clicked;
		isTouch = true;
	}

	public virtual void Start () {
		mCollider = GetComponent(typeof(Collider)) as Collider;
		localScale = transform.localScale;
		originalScale = localScale;
		secondScale = localScale * 1.1f;
		thirdScale = localScale * 0.9f;
	        clickState = -1;
	        // The coroutine is started by name so that OnDisable can stop it by name.
	        StartCoroutine("mUpdate");
		started = true;
		screenH = Screen.height*1.0f;
		// Scale factor relative to a 320-pixel-high screen, e.g. a 640-pixel screen gives 2, used
		// for the scroll drag tolerance.
		screenH /= 320;
		gClickSound = GameObject.FindGameObjectWithTag("g_click").GetComponent(typeof(AudioSource)) as AudioSource;
	}

	public virtual void OnEnable () {
		// Before Start has run, Start launches the loop itself, so skipping here avoids a second
		// copy.
		if(!started)return;
		gProgress = GameGlobal.GetInstance().gameProgress;
		StartCoroutine("mUpdate");
	}

	public virtual void OnDisable () {
		StopCoroutine("mUpdate");
	}

	public virtual IEnumerator mUpdate () {
		while(true)
			{
			// A higher popup level is active, so this button ignores input.
			if(gProgress.currentPopUpLevel > popUpLevel) {}
			else
			{
			if(!invalidateButton && Input.touchCount < 2 && mCam.enabled)
			{
			// MOUSE
		    	if(Input.GetMouseButtonUp(0))
			    	{
			    	Ray ray01 = mCam.ScreenPointToRay (Input.mousePosition);
			    	RaycastHit hit01;
			    	if(mCollider.Raycast(ray01, out hit01, 100))
			    		{
			    		if(!isScrollButton)
			    			clickState += 1;
			    		else
			    			{
			    		        // Scroll buttons count a release as a click only for a tap: less
			    		        // than 5*screenH pixels of vertical movement and under 0.2 seconds
			    		        // held, so dragging a list does not click.
			    		        if(Mathf.Abs(yTouchPos - Input.mousePosition.y) < 5*screenH && clickTime < 0.2f)
			    				clickState += 1;
			    			}
		    			// clickState reaches 1 only if the press also hit this button: -1 becomes
		    			// 0 on press, then 1 on release. A release with no matching press gives 0
		    			// and is dropped.
		    			if(clickState == 1)
		    				{
			    			// Waiting one frame and checking again lets a popup opened in that
			    			// frame block the click.
			    			yield return null;
			    			if(!invalidateButton && gProgress.currentPopUpLevel <= popUpLevel)
			    			    {
			    				if(isScrollButton)
			    					if(otherSound == null)
				    					gClickSound.Play();
				    				else
				    					otherSound.Play();
			    				clickDelegate();
			    			    }
			    			 else
			    			    transform.localScale = localScale;
			    			}
		    		      clickState = -1;
			    		}
			    	}
			    else if(Input.GetMouseButtonDown(0))
			    	{
			    	Ray ray02 = mCam.ScreenPointToRay (Input.mousePosition);
			    	RaycastHit hit02;
			    	if(Input.touchCount > 0)
			    		isTouch = true;
			    	if(mCollider.Raycast(ray02, out hit02, 100))
			    		{
			    		clickState += 1;
			    		clickTime = 0;
			    		yTouchPos = Input.mousePosition.y;
		    			if(!isScrollButton)
		    				if(otherSound == null)
		    					gClickSound.Play();
		    				else
		    					otherSound.Play();
			    		isPressed = true;
			    		start_clickDelegate();
			    		}
			    	}
		    	else if(Input.GetMouseButton(0))
			    	{
			    	Ray ray03 = mCam.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit03;
				if(mCollider.Raycast(ray03, out hit03, 100))
					{
					// Marks the button as scaled, so the exact snap back runs once it is at rest.
					onceScale = -10;
				    	transform.localScale = Vector3.Lerp(transform.localScale, thirdScale, 20*Time.deltaTime);
				    	clickTime+=Time.deltaTime;
			    	    }
		    	        }
		    	else
			    	{
			    	clickState = -1;
			    	isPressed = false;
			    	Ray ray04 = mCam.ScreenPointToRay (Input.mousePosition);
			    	RaycastHit hit04;
			    	// The hover growth toward secondScale applies only while isTouch is false.
			    	if(!isTouch && mCollider.Raycast(ray04, out hit04, 100))
			    		transform.localScale = Vector3.Lerp(transform.localScale, secondScale, 10*Time.deltaTime);
			    	else
				    	if((transform.localScale - localScale).sqrMagnitude > 0.001f)
					    transform.localScale = Vector3.Lerp(transform.localScale, localScale, 10 * Time.deltaTime);
				    else
				    	{
				    	// Once the scale is close enough, it is set exactly, and onceScale 1 stops
				    	// this from repeating.
				    	if(onceScale != 1)
				    		transform.localScale = localScale;
				    	onceScale = 1;
				    	}
			    	}
			}
			}
			yield return null;
			}
	}

	public virtual void Clicked () {
	}

	public virtual void start_Clicked () {
	}

	public virtual void UpdateScale () {
		// Setting 99 resets the marker, so the exact snap can run again later.
		onceScale = 99;
		transform.localScale = localScale;
	}
}
