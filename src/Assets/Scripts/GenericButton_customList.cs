/*
 * Makes a button that, when clicked, collapses the child button of every other
 * GenericButton_customList and grows its own child open. mUpdate polls the mouse each frame and
 * treats a press and a release on the collider as one click that fires clickDelegate, which is
 * bound to Clicked. Clicked then calls DisableChild on each instance, and each one except the
 * sender runs _disableChild. After that, _enableChild animates the child's y scale up to the value
 * that Start stored. The child's GenericButton is enabled only once it is fully grown.
 */
using UnityEngine;
using System;
using System.Collections;
using ExtraClasses;
[Serializable]
public class GenericButton_customList : GenericButton {
	public Renderer mRender;
	public Transform childButton;
	/// <summary>
	/// The child's full y scale, read in Start before the child is collapsed, and used as the
	/// target height in _enableChild.
	/// </summary>
	float childScale;
	public override void Awake () {
		gProgress = GameGlobal.GetInstance().gameProgress;
		clickDelegate += Clicked;
		if(mRender == null)mRender = gameObject.GetComponent(typeof(Renderer)) as Renderer;
	}
	
	public override void Start () {
		// This must be read before the scale is set to 0 below, or the grow target would be zero.
		childScale = childButton.localScale.y;
		Vector3 childLocalScale = childButton.gameObject.transform.localScale;
		childLocalScale.y = 0;
		childButton.gameObject.transform.localScale = childLocalScale;
		(childButton.GetComponent(typeof(GenericButton)) as GenericButton).enabled = false;
		childButton.active = false;
		mCollider = GetComponent(typeof(Collider)) as Collider;
		localScale = transform.localScale;
		clickState = -1;
		StartCoroutine("mUpdate");	
		started = true;
		screenH = Screen.height *1f;
		screenH /= 320f;
	}
	
	public override void OnEnable () {
		// Start launches mUpdate itself, so skipping OnEnable before Start keeps two copies of the
		// coroutine from running.
		if(!started)return;
		gProgress = GameGlobal.GetInstance().gameProgress;
		StartCoroutine("mUpdate");
	}
	
	public override void OnDisable () {
		StopCoroutine("mUpdate");
	}
	
	public override IEnumerator mUpdate () {
		while(true){
			// While a higher pop-up level is open, input is ignored and the button state is left
			// as it is.
			if(gProgress.currentPopUpLevel > popUpLevel){}
			else if(mRender.isVisible && childButton.active !=true && mCam.enabled){
				if(Input.GetMouseButtonUp(0)){
					Ray ray01 = mCam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit01 = new RaycastHit();
					if(mCollider.Raycast(ray01,out hit01,100F)){
						// Scroll buttons count a click only on a quick tap. The release must be
						// within 5*screenH pixels vertically of the press and come in under 0.2
						// seconds. With a 640-pixel-high screen, screenH is 2, so the limit is 10
						// pixels.
						if(!isScrollButton)
							clickState++;
						else
							if(Mathf.Abs(yTouchPos-Input.mousePosition.y)<5*screenH &&
							clickTime <0.2f)
								clickState++;
								
						// clickState starts at -1, the press on the collider raises it to 0, and a
						// counted release raises it to 1.
						if(clickState == 1)clickDelegate();
						clickState = -1;
					}
				}
				else if(Input.GetMouseButtonDown(0)){
					Ray ray02 = mCam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit02 = new RaycastHit();
					if(Input.touchCount > 0)isTouch = true;
					if(mCollider.Raycast(ray02,out hit02,100F)){
						if(otherSound == null) gClickSound.Play();
						else	otherSound.Play();
						clickTime = 0;
						clickState++;
						yTouchPos = Input.mousePosition.y;
					}
				}
				else if(Input.GetMouseButton(0)){
					Ray ray03 = mCam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit03 = new RaycastHit();
					if(mCollider.Raycast(ray03,out hit03,100F)){
						// onceScale records the scale already applied, so the scale is only set
						// again when the state changes.
						if(onceScale != -10) transform.localScale = localScale*0.95f;
						onceScale = -10;
						clickTime += Time.deltaTime;
					}
				}
				else {
					clickState = -1;
					Ray ray04 = mCam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit04 = new RaycastHit();
					// The 1.05 hover scale is used only for mouse input, not after a touch.
					if(!isTouch && mCollider.Raycast(ray04,out hit04,100F)){
						if(onceScale != 10) transform.localScale = localScale*1.05f;
						onceScale = 10;
						clickTime += Time.deltaTime;
					}
					else {
						if(onceScale != 1) transform.localScale = localScale;
						onceScale = 1;
					}
				}
			}
			yield return null;
		}
	}
	
	public override void Clicked () {
		SendMessage("DisableChild",(GetComponent(typeof(GameObject)) as UnityEngine.Object) as GameObject,SendMessageOptions.DontRequireReceiver);	
		GenericButton_customList[] buttons = FindObjectsOfType(typeof(GenericButton_customList)) as GenericButton_customList[];
		// Each instance ignores a call that passes its own gameObject, so only the other buttons
		// collapse.
		foreach(GenericButton_customList button in buttons)
			button.DisableChild(gameObject);
		if(!childButton.active)StartCoroutine(_enableChild());
	}
	public virtual void DisableChild(GameObject button){
		if(button == null)return;
		if(button == gameObject)return;
		StartCoroutine(_disableChild());
	}
	
	public virtual IEnumerator _disableChild(){

		// The collapse happens one frame after the call.
		yield return null;
		Vector3 childLocalScale = childButton.gameObject.transform.localScale;
		childLocalScale.y = 0;
		childButton.gameObject.transform.localScale = childLocalScale;
		(childButton.GetComponent(typeof(GenericButton)) as GenericButton).enabled = false;
		childButton.active = false;
		yield return null;		
	}
	
	public virtual IEnumerator _enableChild(){
		childButton.active = true;
		while(childButton.localScale.y < childScale){
			Vector3 growingScale = childButton.localScale;
			// The lerp aims 0.1 past childScale, so the height goes past the target and the loop
			// ends. At 60 fps each step covers about a sixth of the remaining gap.
			growingScale.y = Mathf.Lerp(childButton.localScale.y,childScale+0.1f,10*Time.deltaTime);
			childButton.localScale = growingScale;
			yield return null ;
		}
		// The final assignment snaps the overshoot back to the exact stored height.
		Vector3 finalScale = childButton.localScale;
		finalScale.y = childScale;
		childButton.localScale = finalScale;
		(childButton.GetComponent(typeof(GenericButton)) as GenericButton).enabled = true;

	}
}
