/*
 * Moves this object after target, either pinning its height or easing it, and chases loopTarget
 * instead while inLoop is set. Start detaches the object, waits 2.1 seconds, places it 3.5 units
 * above target and starts waitForGround. That coroutine pins the height once CarretaController
 * reports postGrounded outside a loop, and activeIfNoGround releases it while the controller is
 * not grounded.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CopyPosition : MonoBehaviour{
	 public Transform target;
	 [HideInInspector]
	 public bool inLoop;
	 [HideInInspector]
	 public bool changefixedY;
	 [HideInInspector]
	 public Transform loopTarget;
	 private float fixedYPos = 5 ;
	 private float fixedTime;
	
	private CarretaController mCarreta;
	private SmoothFollow mSmoothFollow;
	private float wait;
	public bool shouldWait = true;
	
	public IEnumerator Start()
	{
		transform.parent = null;
		mCarreta = (CarretaController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(CarretaController));
		mSmoothFollow = (SmoothFollow)Camera.main.gameObject.GetComponent(typeof(SmoothFollow));
		inLoop = false;
		yield return new WaitForSeconds(2.1f);
		fixedTime = 1;
		fixedYPos = target.position.y +3.5f;
		transform.position = new Vector3(transform.position.x,fixedYPos,transform.position.z);
		changefixedY = true;
		StartCoroutine(waitForGround());

	}
	
	public void Update ()
	{
		// Nothing in this class clears shouldWait; until it is false, Update only adds to wait.
		if(shouldWait) wait+=Time.deltaTime;
		else{
			if(!inLoop){
				// Eases toward a point 10 units ahead on x; at 60 fps t is about 0.42 per frame.
				transform.position = Vector3.Lerp(transform.position,target.position +Vector3.right*10,Time.deltaTime*25);
				if(!changefixedY){
					transform.position = new Vector3(transform.position.x,fixedYPos,transform.position.z);
					fixedTime = 0;
				}else{
					// fixedTime resets to 0 while pinned, then grows by 2 per second. Because
					// Mathf.Lerp clamps t at 1, the height reaches target y + 3.5 after about half
					// a second.
					fixedYPos = Mathf.Lerp(fixedYPos,target.position.y +3.5f,fixedTime);
					fixedTime+= Time.deltaTime*2;
					transform.position = new Vector3(transform.position.x,fixedYPos,transform.position.z);
				}
			}else{
				transform.position = Vector3.Lerp(transform.position,loopTarget.position,Time.deltaTime*10);
			}
		}
		
	}
	
	public IEnumerator waitForGround(){
		while(!mCarreta.postGrounded) yield return null;
		if(!mCarreta.inLoop) changefixedY = false;
	}
	
	public void activeIfNoGround(){
		if(!mCarreta.postGrounded) changefixedY = true;
	}
	
	
	
	public virtual void Main (){
	}

}
