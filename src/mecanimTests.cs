/*
 * Moves a character forward and drives its Animator from a smoothed vertical input, taken from the
 * keyboard axis or from a JoyInput. A looping coroutine decides which of the two sources is active
 * and stores it in isTouch. Update reads that flag, eases y_walk toward the chosen input, and uses
 * y_walk for both the walk_speed parameter and the movement. After two frames without input from
 * either source, the walking flag is cleared and y_walk is reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class mecanimTests : MonoBehaviour
{
		private Animator animator;
	
		public int currentState=0;
		public float y_walk=0;
		public float idleTime;
		int idleState;
		int walkState;
	
		private int walk_speedAnim;
		private int walkingAnim;

	private bool isTouch=false;

	public JoyInput mJoy;
	// Use this for initialization
	void Start ()
		{
				animator = (Animator)GetComponent (typeof(Animator));	
				idleState = Animator.StringToHash ("Base Layer.Ide");
				walkState = Animator.StringToHash ("Base Layer.Walk");

				walk_speedAnim = Animator.StringToHash ("walk_speed");
		walkingAnim = Animator.StringToHash ("walking");
				currentState = 0;
				animator.Play ("Idle");
		y_walk=0;
		animator.SetBool(walkingAnim,false);
		StartCoroutine(selectTouch());
	}

	IEnumerator selectTouch(){	
	isTouch = false;
	while (true) {
		
		// A touch selects the joystick. The keyboard is only selected again when there are no
		// touches and the vertical axis is nonzero, so with no input at all the last mode is kept.
		if(Input.touchCount>0) isTouch=true;
		else if(Input.GetAxis("Vertical")!=0) isTouch=false;
		yield return null;
	}
	}
	
	// Update is called once per frame
	void Update ()
		{
		// With t = deltaTime*5, at 60 fps y_walk covers about 8% of the gap to the input each
		// frame.
		if(!isTouch) y_walk=Mathf.Lerp(y_walk,Input.GetAxis("Vertical"),Time.deltaTime*5);
		if(isTouch)
		{
			y_walk=Mathf.Lerp(y_walk,mJoy.y,Time.deltaTime*5);
		}

		


		animator.SetFloat (walk_speedAnim, y_walk);	
		// Travel speed is 10 units per second per unit of y_walk, so it includes the smoothing
		// tail.
		transform.position=transform.position+transform.forward*Time.deltaTime*y_walk*10;
		if(Input.GetAxis("Vertical")==0 && mJoy.y==0){
			idleTime+=1;
			// idleTime counts consecutive frames in which both inputs are zero, and the comparison
			// is exact. The reset therefore happens once, on the second such frame, and not again
			// until input returns and idleTime goes back to 0.
			if(idleTime==2){
			Debug.Log("Idle");
			animator.SetBool(walkingAnim,false);
			y_walk=0;
			}
		}
		else
		{
			animator.SetBool(walkingAnim,true);
			idleTime=0;
		}
	}
	
	
}
