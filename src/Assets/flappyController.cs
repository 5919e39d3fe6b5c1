/*
 * Drives the player cart in the flying mini-game through a gameStage state machine that Update
 * reads each frame. Start picks the character, animation, mesh, material and tuning for the
 * current flappyLevel, waits at stage -2 for any key, then sets -1, where the cart runs in and key
 * presses fill a landing bar that picks landingMode. A trigger calls InitFly for stage 0, a timed
 * climb whose strength depends on landingMode, which passes to stage 1 free flight after two
 * seconds; finishStage sets stage 2, a slowing glide. Hitting layer 9 starts a slowdown and
 * blinking period that blocks star pickups.
 */
using UnityEngine;
using System.Collections;

public class flappyController : MonoBehaviour {
	
	/// <summary>
	/// When true, stage 1 uses hold-to-rise flight (getInputB, normalMoveB); otherwise each tap
	/// sets the upward speed to jumpSpeed.
	/// </summary>
	public bool alternativeGamePlay;
	private CharacterController controller;
	/// <summary>
	/// Vertical speed carried between frames; landingMove seeds it and the move methods integrate
	/// it.
	/// </summary>
	private float velocityJump ;
	private Vector3 moveDirection = Vector3.zero;
	public float mGravity  = 40;
	public float jumpSpeed = 17;
	/// <summary>
	/// Rise rate per second and upward speed cap for the hold mode; Start overrides both for levels
	/// 1 to 4.
	/// </summary>
	public float jumpSpeedB = 80;
	public float maxJumpSpeedB = 10;
	public float speed =10;
	/// <summary>
	/// Jump request set by input and read by the move methods.
	/// </summary>
	private bool miniJump ;
	/// <summary>
	/// Set while the slowdown runs so overlapping hits don't start it again.
	/// </summary>
	private bool caerObstacle;
	public bool canPickStars = true;
	public Material[] caliMats;
	public Renderer[] caliMeshes ;
	public Renderer caliMesh ;
	
	public Material caliMat;
	/// <summary>
	/// The mesh's material at Start, restored between blinks.
	/// </summary>
	private Material caliMatOr;
	
	/// <summary>
	/// Level speed that the crash slowdown and the stage 0 climb recover to.
	/// </summary>
	private float originalSpeed;

	/// <summary>
	/// Stages: -2 waits for a key, -1 run-in and landing bar, 0 climb, 1 flight, 2 finish glide.
	/// </summary>
	[HideInInspector]
	public int gameStage = -1;
	/// <summary>
	/// Horizontal speed for stages -1, 0 and 2; it grows during the run-in and finishStage resets
	/// it to 10.
	/// </summary>
	private float speed_init = 5;
	
	
	/// <summary>
	/// Seconds spent in stage 0.
	/// </summary>
	private float mInit_Time;
	/// <summary>
	/// Landing bar fill: each key press adds 0.5 and it drains over time.
	/// </summary>
	private float numKeys=0;
	private int landingMode = 1;
	
	public Transform landingBar;
	public GameObject landingGUI;
	public Animation[] caliAnims;
	public Animation caliAnim;
	public GameObject[] pjObjects;
	
	private AudioSource sound_bird_loop;
	private AudioSource sound_cart_jump;
	private AudioSource sound_cart_crash;
	
	#region Auxiliares
	
	public IEnumerator Start () {
		
		sound_bird_loop =  (AudioSource) GameObject.Find("00Music2D/bird_loop").GetComponent(typeof(AudioSource));
		sound_cart_jump =  (AudioSource) GameObject.Find("00Music2D/cart_jump").GetComponent(typeof(AudioSource));
		sound_cart_crash =  (AudioSource) GameObject.Find("00Music2D/cart_crash").GetComponent(typeof(AudioSource));
	
		GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
		
		// All four character objects are hidden and only the one for flappyLevel is shown;
		// flappyLevel must be 1 to 4 for these array indexes.
		pjObjects[0].active = false;
		pjObjects[1].active = false;
		pjObjects[2].active = false;
		pjObjects[3].active = false;
		
		pjObjects[gProgress.flappyLevel -1].active = true;
		
		caliAnim = caliAnims[gProgress.flappyLevel -1];
		
		caliMesh = caliMeshes[gProgress.flappyLevel -1];
		
		caliMat = caliMats[gProgress.flappyLevel -1];
		
		controller =  (CharacterController) GetComponent(typeof(CharacterController));
		miniJump = false;
		caliMatOr = caliMesh.sharedMaterial;
		canPickStars = true;
		
		// Layers 9 and 18 collide again; doCaerObstacle turns this off during its recovery.
		Physics.IgnoreLayerCollision(9, 18,false);
		
		int currentLevel = gProgress.flappyLevel;
			
		// Per-level tuning; any other level keeps the inspector values.
		if(currentLevel == 1){
			mGravity = 40;
			jumpSpeedB = 70;
			maxJumpSpeedB=10;
			speed =10;
		}
		
		if(currentLevel == 3){
			mGravity = 60;
			jumpSpeedB = 50;
			maxJumpSpeedB=10;
			speed =10;
		}
		
		if(currentLevel == 2){
			mGravity = 25;
			jumpSpeedB = 70;
			maxJumpSpeedB=15;
			speed =10;
		}
		
		if(currentLevel == 4){
			mGravity = 60;
			jumpSpeedB = 70;
			maxJumpSpeedB=17;
			speed =15;
		}
		
		originalSpeed = speed;
		
		gameStage = -2;
		
		
		
		// Start runs as a coroutine, so this loop waits one frame at a time until any key is
		// pressed.
		while(!Input.anyKeyDown)
			yield return null;
		
		gameStage = -1;
		
		
	}
	
	public void InitFly(){
		gameStage = 0;
		
		if(!sound_cart_jump.isPlaying)
			sound_cart_jump.Play();
	}
	
	public void Update() 
   	{
		
		
		if(gameStage == -2)
			caliAnim.CrossFade("Idle",0.1f);
		
		
		if(gameStage == -1){
			
			initMove();
			initInput();
		
		}
		
		// InitFly sets this stage; landingMove moves it on to 1.
		if(gameStage == 0){
			
			
			caliAnim.CrossFade("Fly",0.1f);
			
			landingMove(landingMode);
			
			if(!sound_bird_loop.isPlaying)
				sound_bird_loop.Play();
			
		}
		
		
		if(gameStage == 1){
			
			getInput();
			
			//Normal Version
			if(!alternativeGamePlay){
				getInput();
				normalMove();
			}
			
			//Alternative Version
			if(alternativeGamePlay == true){
				getInputB();
				normalMoveB();
			}
			
			// Applied after either flight mode to keep the cart in its height band.
			commondMove();
		}
		
			
		
		if(gameStage == 2)
			finishMove();
	}

	/// <summary>
	/// Tap mode: a press this frame sets a request that stays until normalMove uses it.
	/// </summary>
	public void getInput(){
			if((Input.GetMouseButtonDown(0) || Input.anyKeyDown) )
				miniJump = true;
	}
		
	/// <summary>
	/// Hold mode: the request follows whether a button or key is held this frame.
	/// </summary>
	public void getInputB(){
			if(Input.GetMouseButton(0) || Input.anyKey)
				miniJump = true;
			else
				miniJump = false;
	}
	
	#endregion
	
	#region Move Controls
	
	/// <summary>
	/// Gravity lowers the vertical speed each frame, and a pending tap replaces it with jumpSpeed.
	/// Example: with gravity 40 and jumpSpeed 17, the upward speed reaches zero about 0.43 s after
	/// a tap.
	/// </summary>
	public void normalMove(){
		
		moveDirection = new Vector3(1,0,0);
		moveDirection *= speed ;
		
		velocityJump -= (mGravity * 1	 * Time.deltaTime);
		
		if(miniJump){
			velocityJump = jumpSpeed;
			miniJump = false;
		}
		
		
		moveDirection.y = velocityJump;

		controller.Move(moveDirection * Time.deltaTime);
	}
		
	/// <summary>
	/// Run-in: the cart is pushed down at 20 units per second to hug the ground while speed_init
	/// grows by 6 per second. RunFly plays at 0.075 times that speed, so 0.375 at the starting
	/// value of 5.
	/// </summary>
	public void initMove(){
		
		moveDirection = new Vector3(1,0,0);
		moveDirection *= speed_init ;
		
		moveDirection.y =-20;
		controller.Move(moveDirection * Time.deltaTime);
		
		speed_init += Time.deltaTime*6;
		
		caliAnim["RunFly"].speed = speed_init*0.075f;
		
		caliAnim.CrossFade("RunFly",0.1f);
		
	}

	/// <summary>
	/// Stage 2: slows the cart by 4 per second and moves it toward the height band from -1.2 to
	/// -0.8.
	/// </summary>
	public void finishMove(){
	
		moveDirection = new Vector3(1,0,0);
		moveDirection *= speed_init ;
		
		
		if((-0.8f <= transform.position.y && transform.position.y <= -1.2f ))
			moveDirection.y =0;
		
		else{
			// Below -1.2 it rises and above -0.8 it sinks, both at 5 units per second; in between,
			// the vertical speed stays 0 from the new vector.
			if(transform.position.y < -1.2f)
				moveDirection.y =5;
			else if(transform.position.y > -0.8f)
				moveDirection.y = -5;
		}
	
		controller.Move(moveDirection * Time.deltaTime);
		
		// speed_init is floored at 0.01 rather than reaching zero or going negative.
		if(speed_init > 0.01f)
			speed_init -=  Time.deltaTime*4; 
		
		else
			speed_init = 0.01f;

		
	}
	
	public void initInput(){
		
		if(Input.anyKeyDown)
			numKeys += 0.5f;

		
		// Bar fill to landing mode: 5 to under 6 gives 2, 6 to under 7 gives 3 (the strongest), 7
		// to under 8 gives 2, and below 5 or from 8 up gives 1. Example: 13 quick presses make
		// 6.5, so mode 3.
		if(numKeys >= 6 && numKeys < 7)
			landingMode = 3;
		else if(numKeys >= 7 && numKeys < 8)
			landingMode = 2;
		else if(numKeys >= 8)
			landingMode = 1;
		else if(numKeys < 6 && numKeys >= 5)
			landingMode = 2;
		else if(numKeys < 5)
			landingMode = 1;
		else		
			landingMode = 1;
		
		// The bar drains at a random 0.5 to 3 per second and is floored at 0.
		numKeys -= Time.deltaTime *  Random.Range(0.5f,3f);
		
		if(numKeys < 0)
			numKeys = 0;
		
		Vector3 barScale = landingBar.localScale;
		// The bar's y scale eases toward numKeys instead of jumping to it.
		barScale.y =  Mathf.Lerp(landingBar.localScale.y,numKeys, 10 * Time.deltaTime) ;	
		landingBar.localScale = barScale;
	}
	
	/// <summary>
	/// Stage 0: climbs at 2, 5 or 10 units per second for landing mode 1, 2 or 3 while speed_init
	/// eases toward originalSpeed, and switches to stage 1 once mInit_Time passes 2 seconds.
	/// </summary>
	public void landingMove(int kind){
			
		
		landingGUI.active = false;
		
		moveDirection = new Vector3(1,0,0);
		moveDirection *= speed_init;
		
		
		
		if(kind == 1)
			moveDirection.y = 2;
		
		if(kind == 2)
			moveDirection.y = 5;
		
		if(kind == 3)
			moveDirection.y = 10;
		
		controller.Move(moveDirection * Time.deltaTime);
		
		speed_init = Mathf.Lerp(speed_init, originalSpeed, Time.deltaTime * 1 ) ;
		
		// Stage 1 starts with this climb speed as its vertical velocity.
		velocityJump = moveDirection.y;
	
		mInit_Time += Time.deltaTime;
		
		if(mInit_Time > 2)
			gameStage = 1;
		
	}
	
	/// <summary>
	/// Holding adds jumpSpeedB per second and releasing subtracts mGravity; the result is clamped
	/// to between -15 and maxJumpSpeedB and zeroed on the ground. Example on level 1: holding for
	/// 0.1 s adds 7, close to the cap of 10.
	/// </summary>
	public void normalMoveB(){
		
		moveDirection = new Vector3(1,0,0);
		moveDirection *= speed ;
		
		if(miniJump)
			velocityJump += (jumpSpeedB * 1	 * Time.deltaTime);
		else	
			velocityJump -= (mGravity * 1	 * Time.deltaTime);
		
		
		if(velocityJump > maxJumpSpeedB)
			velocityJump = maxJumpSpeedB;
		
		if(velocityJump < -15)
			velocityJump = -15;
		
		if(controller.isGrounded)
			velocityJump = 0;
		
		moveDirection.y = velocityJump;

		controller.Move(moveDirection * Time.deltaTime);
	}
	
	/// <summary>
	/// Keeps the cart between heights -5 and 13; at the top the upward speed is also cleared, so
	/// the cart starts to fall.
	/// </summary>
	public void commondMove(){
		
		if(transform.position.y < -5){
			
			
			Vector3 moveFlappy = transform.position; 
			moveFlappy.y = -5;
			transform.position = moveFlappy;
			
		}
		
		if(transform.position.y > 13){
			
			Vector3 moveFlappyUp = transform.position; 
			moveFlappyUp.y = 13;
			transform.position = moveFlappyUp;
			
			velocityJump = 0;
			
		}
			
		
	}
	#endregion
	
	#region Collision Control
	/// <summary>
	/// Each contact with a layer 9 object starts the recovery coroutine; the caerObstacle guard
	/// drops repeats.
	/// </summary>
	public void OnControllerColliderHit( ControllerColliderHit hit ){
		
		if(hit.gameObject.layer == 9)
			StartCoroutine(doCaerObstacle());
		
	}

	/// <summary>
	/// Crash recovery: speed drops to 2 and gains 5 per second until it reaches originalSpeed or 3
	/// seconds pass, then the mesh blinks between materials with shrinking gaps. Star pickups and
	/// collisions between layers 9 and 18 stay off until the blinking ends. Example: an original
	/// speed of 10 comes back after 1.6 s.
	/// </summary>
	public IEnumerator doCaerObstacle(){
		
		if(caerObstacle)
			yield break;
		
		caerObstacle = true;
		canPickStars = false;
		sound_cart_crash.Play();
		
		Physics.IgnoreLayerCollision(9, 18,true);
		setAlphaMat();
		
		
		
		speed = 2f;
		float mTime = 0;
		
		while(mTime < 3 && speed < originalSpeed){
			mTime += Time.deltaTime;
			speed += Time.deltaTime * 5f;
			yield return null;
		}
		
		speed = originalSpeed;
		
		// The guard clears once speed is restored, before the blink sequence.
		caerObstacle = false;
		yield return new WaitForSeconds(2f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.3f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.3f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.3f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.3f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.3f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.3f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.3f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.3f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.2f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.2f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.1f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.1f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.1f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.1f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.1f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.1f);
		setOriginalMat();
		
		yield return new WaitForSeconds(0.1f);
		setAlphaMat();
		
		yield return new WaitForSeconds(0.1f);
		setOriginalMat();
		canPickStars = true;
		Physics.IgnoreLayerCollision(9, 18,false);
	}
	#endregion
	
	#region Material Controls
	
	public void setOriginalMat(){
		caliMesh.sharedMaterial = caliMatOr;
	}
	
	/// <summary>
	/// Swaps in the per-level caliMat for the hit blink.
	/// </summary>
	public void setAlphaMat(){
		caliMesh.sharedMaterial = caliMat;
	}
	
	#endregion

	#region Finish Stage
	
	/// <summary>
	/// Restarts speed_init at 10 for the slowing glide of stage 2 and detaches the child named
	/// Target so it no longer moves with the cart.
	/// </summary>
	public void finishStage(){
		speed_init = 10;
		gameStage = 2;
		
		transform.FindChild("Target").parent = null;
	}
	
	#endregion
}
