/*
 * Drives a physics cart, with a rider character, along a side-scrolling track. Each frame Update
 * casts rays down to align the cart with the ground, reads touch, mouse and keyboard input, and
 * builds a target velocity in moveDirection. FixedUpdate then applies that velocity to the
 * Rigidbody and forces its rotation to rigidRotation. Speed steps between 25, 30 and 40.
 * Coroutines run the start sequence, jumps, crashes, falls from loops and the finish, and they
 * share speed, isGrounded, velocityJump, caerObstacle, canPickStars, accelState and calimAnimSate,
 * so each of them reads and overwrites state the others rely on. Start must run first, because it
 * picks the character variant and caches components and audio sources.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarretaController : MonoBehaviour {
	
	/// <summary>
	/// Set at the end of each Update and cleared by each FixedUpdate, so when several physics steps
	/// fall in one frame only the first applies the freshly computed moveDirection.
	/// </summary>
	private bool shouldUpdate = false;

	public Transform mesh;
	private Rigidbody controller;
	private Collider mCollider;
	/// <summary>
	/// Target world-space velocity. FixedUpdate turns it into a velocity change, and the loop-fall
	/// and hole coroutines write it directly while normal movement is paused.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	public	bool isGrounded = false;
	public bool postGrounded = false;
	/// <summary>
	/// Vertical speed while airborne. A jump sets it to jumpSpeed and normalMove lowers it by
	/// mGravity per second; checkGround treats values within safeJump of jumpSpeed as a jump that
	/// has just launched.
	/// </summary>
	public	float velocityJump = 0;
	private float lastVelocityJump = 0;
	public bool mJumpButton;
	public Camera mJumpCam;
	public Collider mJumpCollider;
	
	public float mGravity = 40;
	public float jumpSpeed = 17;
	/// <summary>
	/// Start sets this to 20% of jumpSpeed: 17 gives 3.4. checkGround then skips its rays while
	/// velocityJump is at least 13.6, which is the first 0.085 s of a jump when mGravity is 40.
	/// </summary>
	private float safeJump;
	/// <summary>
	/// Forward speed. Gameplay uses exactly 25, 30 and 40, plus 0.001 when parked and 2 and upward
	/// during crash recovery; getInput compares with ==, so only the exact ladder values allow
	/// shifting.
	/// </summary>
	public float speed = 10;
	
	public bool inLoop;
	public bool dontMove = false;
	public bool caerObstacle = false;
	public bool canPickStars = true;
	
	/// <summary>
	/// Desired orientation. FixedUpdate applies it to the rigidbody unless invalideRotation is set,
	/// and the ground and collision code copies it to the detached mesh.
	/// </summary>
	private Quaternion rigidRotation;
	private float groundDistance = 100;
	
	public touchGestureCarreta mTouchInput;
	public Transform mineCartMesh2;
	/// <summary>
	/// 1 while accelUp tilts the cart, -1 while accelDown does, 0 when idle. Each of the two
	/// coroutines first writes 0, which makes an older tilt loop that is still running exit.
	/// </summary>
	private int accelState = 0;
	/// <summary>
	/// Lets only one disableLoop run at a time; later calls from checkGround return at once.
	/// </summary>
	private bool disablingLoop = false;
	
	//CALIMERO
	public Animation[] caliAnims;
	public Animation caliAnim;
	/// <summary>
	/// Which animation coroutine owns the rider: 0 start, 1 idle, 2 jump fall, 3 landing, 4 speed
	/// up, 5 speed down. A coroutine goes back to Idle only if its own value is still set, so a
	/// newer animation is not cut off.
	/// </summary>
	private int calimAnimSate = 0;
	
	public Renderer[] caliMeshes;
	public Renderer caliMesh;
	public Renderer mineMesh;
	public Renderer mineMesh02;
	
	public Material[] caliMats;
	public Material caliMat;
	public Material mineMat;
	
	/// <summary>
	/// Saved in Start from sharedMaterial so setOriginalMat can undo setAlphaMat.
	/// </summary>
	private Material caliMatOr;
	private Material mineMatOr;
	
	//AYUDANTE
	public bool semiLoop = false;
	public Animator punchAnim;
	public CopyPosition cPosition;
	
	/// <summary>
	/// True during the start sequence so FixedUpdate stops forcing rigidRotation onto the
	/// rigidbody.
	/// </summary>
	private bool invalideRotation = false;	
	
	/// <summary>
	/// One entry per cart level. Start turns off indices 0 to 3 and turns on mineCartLevel-1, so
	/// the array needs at least four entries and the level must index it, like caliAnims,
	/// caliMeshes and caliMats.
	/// </summary>
	public GameObject[] pjObjects;
	
	//sonido
	AudioSource sound_building_done;
	AudioSource sound_cart_break;
	AudioSource sound_cart_crash;
	AudioSource sound_cart_jump;
	AudioSource sound_cart_land;
	AudioSource sound_cart_loop;
	AudioSource sound_cart_push;
	AudioSource sound_cart_throttle;
	
	// Use this for initialization
	public void  Start (){
		// Pins the physics step at 0.02 s, that is 50 steps per second.
		Time.fixedDeltaTime = 0.02f;
		GameProgress p = GameGlobal.GetInstance().gameProgress;
		
		// These objects under 00Music2D must exist when Start runs; Find returns null for a
		// missing path.
		sound_building_done = GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_break = GameObject.Find("00Music2D/cart_break").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_crash = GameObject.Find("00Music2D/cart_crash").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_jump = GameObject.Find("00Music2D/cart_jump").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_land = GameObject.Find("00Music2D/cart_land").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_loop = GameObject.Find("00Music2D/cart_loop").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_push = GameObject.Find("00Music2D/cart_push").GetComponent(typeof(AudioSource)) as AudioSource;
		sound_cart_throttle = GameObject.Find("00Music2D/cart_throttle").GetComponent(typeof(AudioSource)) as AudioSource;
	
			
		pjObjects[0].active = false;
		pjObjects[1].active = false;
		pjObjects[2].active = false;
		pjObjects[3].active = false;
		pjObjects[p.mineCartLevel-1].active = true;
	
		caliAnim = caliAnims[p.mineCartLevel-1];
		caliMesh = caliMeshes[p.mineCartLevel-1];
		caliMat = caliMats[p.mineCartLevel-1];
		
		controller = GetComponent(typeof(Rigidbody)) as Rigidbody;
		mCollider =  GetComponent(typeof(Collider)) as Collider;
		safeJump = jumpSpeed * 0.2f;
		
		moveDirection = new Vector3(0,0,0);
		velocityJump = 0;
		lastVelocityJump = 0;
		
		// Detaching the mesh stops it from inheriting the rigidbody's rotation. udpateMesh copies
		// only the position, and rotation comes from rigidRotation.
		mesh.parent = null;
		rigidRotation = controller.rotation;
		
		caliMatOr = caliMesh.sharedMaterial;
		mineMatOr = mineMesh.sharedMaterial;
		
		// Turns collisions back on between layer 18 and layers 8, 9 and 10, which the crash and
		// loop-fall coroutines switch off for a time.
		Physics.IgnoreLayerCollision(8, 18, false);
		Physics.IgnoreLayerCollision(9, 18, false); 
		Physics.IgnoreLayerCollision(18, 10, false); 
		
		StartCoroutine(startCalimeroAnim());		
	}
	
	/// <summary>
	/// Calls accelDown for the brake sound and tilt, then drains speed from 25 at 30 per second
	/// until it is below 0.1, which takes about 0.83 s. It then parks at 0.001 and stops the
	/// rolling sound.
	/// </summary>
	public IEnumerator finishStage (){
		StartCoroutine(accelDown());
		speed = 25;
		while (speed > 0.1f){
			speed -= Time.deltaTime*30;
			yield return null;
		}
		speed = 0.001f;
		sound_cart_loop.Stop();
	}

	public void  setOriginalMat (){
		caliMesh.sharedMaterial = caliMatOr;
		mineMesh.sharedMaterial = mineMatOr;
		mineMesh02.sharedMaterial = mineMatOr;
	}
	
	public void  setAlphaMat (){
		caliMesh.sharedMaterial = caliMat;
		mineMesh.sharedMaterial = mineMat;
		mineMesh02.sharedMaterial = mineMat;
	}
	
	/// <summary>
	/// Holds the cart nearly still with velocityJump at 0 for one second, then shows the Start clip
	/// frozen for 0.7 s and plays it. At 60% it triggers the helper's push and sound. At 71% it
	/// hands rotation back to FixedUpdate, sets cruising speed with its tilt, and 0.6 s later
	/// releases cPosition.
	/// </summary>
	public IEnumerator startCalimeroAnim (){
		speed = 0.001f;
		caliAnim.gameObject.active = false;
		velocityJump = 0;
		invalideRotation = true;
		
		float mTime = 0.0f;
		while (mTime < 1){
			mTime += Time.deltaTime;
			velocityJump = 0;
			yield return null;
		}
		// Runs alongside the start: jump sound now, land sound once grounded, and again once Start
		// passes 20%.
		StartCoroutine(soundWaitGround());
		
		calimAnimSate = 0;
		caliAnim.gameObject.active = true;
		caliAnim.CrossFade("Start",0.1f);
		// Speed 0 freezes the clip on its first frame during the 0.7 s wait that follows.
		caliAnim["Start"].speed = 0;
		
		yield return new WaitForSeconds(0.7f);
		caliAnim["Start"].speed = 1;
		while (caliAnim["Start"].normalizedTime < 0.6f) yield return null;
		punchAnim.SetBool("start",true);
		sound_cart_push.Play();
		while (caliAnim["Start"].normalizedTime < 0.71f) yield return null;
		invalideRotation = false;
		
		speed = 25;
		StartCoroutine(accelUp());
		yield return new WaitForSeconds(0.6f);
		
		//POS DE AYUDANTE AQUI;
		cPosition.shouldWait = false;
		
	}
	
	public IEnumerator soundWaitGround(){
		sound_cart_jump.Play();
		while (!isGrounded) yield return null;
		sound_cart_land.Play();
		while (caliAnim["Start"].normalizedTime < 0.2f) yield return null;
		sound_cart_land.Play();
	}
	
	/// <summary>
	/// Waits until velocityJump drops below jumpSpeed - safeJump, the same threshold checkGround
	/// uses, then plays Jump_Down, Jump_Ground on landing and Idle at 90%. The state checks let a
	/// speed-up or speed-down started meanwhile keep the rider.
	/// </summary>
	public IEnumerator jumpCalimeroAnim(){
		while (velocityJump+safeJump >= jumpSpeed )	yield return null;
		calimAnimSate = 2;
		caliAnim.CrossFade("Jump_Down",0.1f);
		while (!isGrounded) yield return null;
		if (calimAnimSate != 2) yield break;
		calimAnimSate = 3;
		caliAnim.CrossFade("Jump_Ground",0.1f);
		while (caliAnim["Jump_Ground"].normalizedTime < 0.9f) yield return null;
		if (calimAnimSate == 3 || calimAnimSate == 2){
			calimAnimSate = 1;
			caliAnim.CrossFade("Idle",0.1f);
		}
	}
	
	/// <summary>
	/// Returns to Idle at 80% of Speed_Up only if no other animation took over in the meantime.
	/// </summary>
	public IEnumerator speedUpCalimeroAnim(){
		calimAnimSate = 4;
		caliAnim.CrossFade("Speed_Up",0.1f);
		while (caliAnim["Speed_Up"].normalizedTime < 0.8f) yield return null;
		if (calimAnimSate == 4){
			calimAnimSate = 1;
			caliAnim.CrossFade("Idle",0.2f);
		}
	} 
	
	public IEnumerator speedDownCalimeroAnim(){
		calimAnimSate = 5;
		caliAnim.CrossFade("Speed_Down",0.1f);
		while (caliAnim["Speed_Down"].time < 0.6f) yield return null;
		if (calimAnimSate == 5){
			calimAnimSate = 1;
			caliAnim.CrossFade("Idle",0.1f);
		}
	} 
	
	// Update is called once per frame
	public void  Update (){
		// While dontMove is set by CaerLoop or caerHueco, moveDirection keeps the value those
		// coroutines write, and FixedUpdate still applies it.
		if (!dontMove){
			// checkGround must come first, since getInput and normalMove read the isGrounded and
			// rigidRotation it sets.
			checkGround();
			getInput();
			normalMove();
		}
		animation();
		udpateMesh();
		shouldUpdate = true;
	}
	
	public void  FixedUpdate (){
		
		if (shouldUpdate){
			// A VelocityChange of target minus current velocity moves the rigidbody's velocity to
			// moveDirection in one step, whatever its mass.
			controller.AddForce(moveDirection - controller.velocity, ForceMode.VelocityChange);
			if (!invalideRotation)
				controller.MoveRotation(rigidRotation);
		}
		shouldUpdate = false;
		
	}
	
	public void  normalMove (){
		if (isGrounded) { 
		
			if (!sound_cart_loop.isPlaying){
				if (speed >= 2){
					sound_cart_loop.Play();
					sound_cart_land.Play();
				}
			}
			// Pitch follows speed: 25 gives 0.925, 30 gives 1.0 and 40 gives 1.15.
			sound_cart_loop.pitch = 1.0f + (speed-30)*0.015f;
			
			if (mJumpButton){
				// Jumps are taken only at cruising speed, so none happen during the start or
				// during crash recovery below 25.
				if (speed >= 25){	
					sound_cart_jump.Play();
					mJumpButton = false;
					isGrounded = false;
					velocityJump = jumpSpeed;
					lastVelocityJump = 0;
					StartCoroutine(jumpCalimeroAnim());
				}else{
					velocityJump = 0;
				}
			}else{
				velocityJump = 0;
			}
		}else{
			sound_cart_loop.Stop();
			// With jumpSpeed 17 and mGravity 40 the cart reaches its highest point 0.425 s after
			// the jump.
			velocityJump -= mGravity * 1 * Time.deltaTime;
			lastVelocityJump = velocityJump;
		}
		
		
		
		
		
		if (isGrounded){
			// The forward axis is aligned to the track by checkGround, so grounded motion follows
			// slopes and loops.
			moveDirection = transform.forward;
			moveDirection *= speed;
			
			// When the ground is more than 0.55 away, an extra 2 units/s along the cart's down
			// axis pull it onto the track.
			if (!postGrounded)
				moveDirection += transform.up * -1.0f * 2;
			
		}else{
			// Airborne forward motion is always world +X whatever the cart's rotation, with the
			// vertical part taken from velocityJump.
			moveDirection = new Vector3(1,0,0);
			moveDirection *= speed;
			moveDirection += new Vector3(0, velocityJump, 0);
		}
		
		
		Debug.DrawRay(transform.position, moveDirection, Color.yellow);
		
		// The jump request is used up every frame, so a press while airborne or slow is dropped,
		// not kept for later.
		mJumpButton = false;
	}
	
	
	public void  udpateMesh (){
		mesh.position = transform.position;
	}
	
	/// <summary>
	/// Does nothing inside loops. A finished swipe, a click that hits mJumpCollider through
	/// mJumpCam, or Jump or Space set the request; arrows and A/D shift speed unless recovering
	/// from a crash, and they override a swipe made in the same frame.
	/// </summary>
	public void  getInput (){
		
		int accelValue = 0;
		
		if (!inLoop){
		
			if (mTouchInput.isReady){
				mTouchInput.isReady = false;
				// A zero horizontal delta counts as a left swipe, -1.
				float direccion= (mTouchInput.lastXPos-mTouchInput.firstXPos);
				if (direccion > 0)
					accelValue = 1;
				else
					accelValue = -1;
			}
			
			if (Input.GetMouseButtonDown (0)){
				Ray mRay = mJumpCam.ScreenPointToRay (Input.mousePosition);
				RaycastHit mHit = new RaycastHit();
				if (mJumpCollider.Raycast(mRay,out mHit,100.0f))
					mJumpButton = true;
			}
			
			if(Input.GetButtonDown("Jump")) 
				mJumpButton = true;
			else
				if (Input.GetKeyDown(KeyCode.Space))
					mJumpButton = true;

			
			if (!caerObstacle){
				if (Input.GetKeyDown("left")){
					accelValue = -1;
				}else
				if (Input.GetKeyDown("right")){
					accelValue = 1;
				}
				
				if (Input.GetKeyDown("a")){
					accelValue = -1;
				}else
				if (Input.GetKeyDown("d")){
					accelValue = 1;
				}
			}
			
			// +1 moves 25 to 30 to 40 and -1 moves back down; any other speed, such as 17 during
			// recovery or 0.001 at start, ignores the request.
			if (accelValue == 1){
				if (speed == 25){
					speed = 30;
					StartCoroutine(accelUp());
				}else
				if (speed == 30){
					speed = 40;
					StartCoroutine(accelUp());
				}
			}
			if (accelValue == -1){
				if (speed == 40){
					speed = 30;
					StartCoroutine(accelDown());
				}else
				if (speed == 30){
					speed = 25;
					StartCoroutine(accelDown());
				}
			}
		}
	}
	
	/// <summary>
	/// After writing 0 it waits three frames, so an older tilt loop can see 0 and stop. It then
	/// yaws mineCartMesh2 toward 12 degrees for 0.5 s and eases it back to 0 for up to 3 s.
	/// </summary>
	public IEnumerator accelUp (){
		accelState = 0;
		yield return null;
		yield return null;
		yield return null;
		accelState = 1;
		if (isGrounded)
			StartCoroutine(speedUpCalimeroAnim());
		sound_cart_throttle.Play();
		float mTime = 0.0f;
		Vector3 mEuler;
		while (accelState > 0 && mTime < 0.5f){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = Mathf.LerpAngle(mEuler.y, 12, Time.deltaTime*10);
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
			mTime += Time.deltaTime;
			yield return null;
		}
		mTime = 0;
		while (accelState > 0 && mTime < 3){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = Mathf.LerpAngle(mEuler.y, 0, Time.deltaTime*5);
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
			mTime += Time.deltaTime;
			yield return null;
		}
		// Snaps yaw to exactly 0 only when no other tilt coroutine reset accelState; an
		// interrupted run leaves the mesh to the newer one.
		if (accelState != 0){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = 0;
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
		}
		accelState = 0;
	}
	
	/// <summary>
	/// The mirror of accelUp: Speed_Down animation and brake sound at once, -8 degrees for 0.5 s,
	/// then back to 0 for up to 2 s.
	/// </summary>
	public IEnumerator accelDown (){
		if (isGrounded)
			StartCoroutine(speedDownCalimeroAnim());
		sound_cart_break.Play();
		accelState = 0;
		yield return null;
		yield return null;
		yield return null;
		accelState = -1;
		float mTime = 0.0f;
		Vector3 mEuler;
		while (accelState < 0 && mTime < 0.5f){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = Mathf.LerpAngle(mEuler.y, -8, Time.deltaTime*10);
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
			mTime += Time.deltaTime;
			yield return null;
		}
		mTime = 0;
		while (accelState < 0 && mTime < 2){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = Mathf.LerpAngle(mEuler.y, 0, Time.deltaTime*5);
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
			mTime += Time.deltaTime;
			yield return null;
		}
		if (accelState != 0){
			mEuler = mineCartMesh2.localRotation.eulerAngles;
			mEuler.y = 0;
			mineCartMesh2.localRotation = Quaternion.Euler(mEuler);
		}
		accelState = 0;
	}
	
	
	
	public void  animation (){
		
	}
	
	/// <summary>
	/// Stops normal movement, drops speed to 0 and ignores layer 10. The fall starts at -10 and
	/// grows by 10 per second until a ray within 0.8 hits layer 8, then recovery runs like
	/// doCaerObstacle.
	/// </summary>
	public IEnumerator CaerLoop (){
		dontMove = true;
		yield return null;
		float localGravity = -10.0f;
		moveDirection = Vector3.zero;
		moveDirection += new Vector3(0,localGravity,0);
		speed = 0;
		isGrounded = false;
		sound_cart_loop.Stop();
		sound_cart_crash.Play();
		float mDistance = 100;
		Physics.IgnoreLayerCollision(18, 10, true);
		yield return new WaitForSeconds(0.1f);
		while (mDistance > 0.8f ){
			Vector3 origin = transform.position;
			Vector3 mDir = transform.up * -1.0f;
			// 256 is bit 8, so only layer 8 is tested.
			int layerMask = 256;
			RaycastHit hitInfo = new RaycastHit();
			Debug.DrawLine(origin, origin + mDir*0.8f, Color.blue, Time.deltaTime, true);
			if ( Physics.Raycast(origin , mDir, out hitInfo, 0.8f, layerMask )){
				mDistance = hitInfo.distance;
			}
			
			Quaternion colliderRotation = Quaternion.LookRotation( Vector3.right, hitInfo.normal );
			if (Quaternion.Angle(transform.rotation,colliderRotation) > 1){
				rigidRotation = Quaternion.Lerp(rigidRotation,colliderRotation,Time.deltaTime*2);
			}
			mesh.rotation = rigidRotation;
			// After one second of falling the vertical velocity is -20.
			localGravity -= Time.deltaTime*10;
			moveDirection.y = localGravity;
			yield return null;
		}
		Debug.Log("Fin contando distancia");
		dontMove = false;
		Physics.IgnoreLayerCollision(18, 10, true);
		caerObstacle = true;
		canPickStars = false;
		speed = 2;
		float mTime = 0.0f;
		// Starting at 2 and gaining 5 per second would take 4.6 s to reach 25, so the 3 s cap ends
		// first, near 17, and speed is then set to 25.
		while (mTime < 3 && speed < 25){
			mTime += Time.deltaTime;
			speed+= Time.deltaTime*5;
			yield return null;
		}
		if (speed < 25){
			speed = 25;
		}
		speed = 25;
		StartCoroutine(accelUp());
		Physics.IgnoreLayerCollision(18, 10, false);
		caerObstacle = false;
		canPickStars = true;
	}
	
	/// <summary>
	/// For 2 s moveDirection stays zero while normal movement is paused, so FixedUpdate keeps
	/// driving the cart toward zero velocity.
	/// </summary>
	public IEnumerator caerHueco (){
		dontMove = true;
		yield return null;
		moveDirection = Vector3.zero;
		isGrounded = false;
		yield return new WaitForSeconds(2);
		dontMove = false;
	}
	
	
	
	/// <summary>
	/// Casts 1 unit along the cart's down axis against layers 8 and 10, first from 0.8 ahead and
	/// then from the centre. A hit more than 50 degrees off the cart's up changes nothing.
	/// Otherwise it aligns the cart with the surface, sets isGrounded, and sets postGrounded when
	/// the ground is within 0.55. With no hit, the cart turns toward its motion and counts as
	/// airborne.
	/// </summary>
	public void  checkGround (){
		
		if (velocityJump + safeJump >= jumpSpeed){
			isGrounded = false;
			postGrounded = false;
			return;
		}
		
		Vector3 origin = transform.position;
		Vector3 origin2 = transform.position + transform.forward * 0.8f;
		Vector3 mDir = transform.up * -1.0f;
		int layerMask = 256| 1024;
		RaycastHit hitInfo = new RaycastHit();
		Debug.DrawLine(origin, origin + mDir, Color.blue, Time.deltaTime, true);
		Debug.DrawLine(origin2, origin2 + mDir, Color.cyan, Time.deltaTime, true);
		if ( Physics.Raycast(origin2 , mDir, out hitInfo, 1.0f, layerMask )){
			if (Vector3.Angle(hitInfo.normal,transform.up) > 50){
				Debug.DrawRay(origin, hitInfo.normal * 3.0f , Color.gray, 1.0f);
			}else{
			
			groundDistance = hitInfo.distance;
			// Standing on a layer 10 surface starts its collapse in disableLoop.
			if (hitInfo.collider.gameObject.layer == 10)
				StartCoroutine(disableLoop(hitInfo.collider));
			
			// On flat ground the normal is (0,1,0): the cross of (0,-1,0) with (0,0,-1) is
			// (1,0,0), so the cart faces +X.
			Vector3 direction = Vector3.Cross( -hitInfo.normal,-Vector3.forward);
			Quaternion colliderRotation = Quaternion.LookRotation(direction, hitInfo.normal);
			
			// Turns toward the surface at rate 20 per second until within 1 degree, then snaps
			// onto it.
			if (Quaternion.Angle(transform.rotation,colliderRotation) > 1){
					rigidRotation = Quaternion.Lerp(rigidRotation,colliderRotation,Time.deltaTime*20);
			}else{
				rigidRotation = colliderRotation;
			}
			
			mesh.rotation = rigidRotation;
			isGrounded = true;
			if (groundDistance > 0.55f){
				postGrounded = false;
			}
			else{
				postGrounded = true;
			}
			}		
		}else if ( Physics.Raycast(origin , mDir, out hitInfo, 1.0f, layerMask )){
			if (Vector3.Angle(hitInfo.normal,transform.up) > 50 ){
				Debug.DrawRay(origin, hitInfo.normal * 3.0f , Color.gray, 1.0f);
			}else{
			groundDistance = hitInfo.distance;
			if (hitInfo.collider.gameObject.layer == 10)
				StartCoroutine(disableLoop(hitInfo.collider));
			
			Vector3 direction = Vector3.Cross( -hitInfo.normal,-Vector3.forward);
			Quaternion colliderRotation = Quaternion.LookRotation(direction, hitInfo.normal);
			
			if (Quaternion.Angle(transform.rotation,colliderRotation) > 1){
					rigidRotation = Quaternion.Lerp(rigidRotation,colliderRotation,Time.deltaTime*20);
			}else{
				rigidRotation = colliderRotation;
			}
			mesh.rotation = rigidRotation;
			isGrounded = true;
			if (groundDistance > 0.55f){
				postGrounded = false;
			}
			else{
				postGrounded = true;
			}
		}
		}else{
			groundDistance = 100;
			Quaternion moveRotation = Quaternion.LookRotation( moveDirection, Vector3.up );
			// During crash recovery the airborne cart keeps its current orientation, and the mesh
			// follows only above speed 1.
			if (!caerObstacle && Quaternion.Angle(transform.rotation,moveRotation) > 1){
				rigidRotation = Quaternion.Lerp(rigidRotation,moveRotation,Time.deltaTime*20);
			}
			if (speed > 1)
				mesh.rotation = rigidRotation;
			isGrounded = false;
			postGrounded = false;
		}
	}
	
	
/// <summary>
/// Waits until the front ray no longer hits this collider, then disables it. For 3 s it lowers and
/// yaws the collider's parent at a rate that grows 50 per second, about 33.75 units down and 67.5
/// degrees in all. Finally it calls restorePos on the collider's activeCollider.
/// </summary>
public IEnumerator disableLoop ( Collider mColider  ){
	if (disablingLoop) yield break;
	disablingLoop = true;
	bool collision = true;
	while (collision){
		Vector3 origin = transform.position  + transform.forward * 0.8f;
		Vector3 mDir = transform.up * -1.0f;
		int layerMask = 256| 1024;
		RaycastHit hitInfo = new RaycastHit();
		
		if ( Physics.Raycast(origin , mDir, out hitInfo, 0.8f, layerMask )){
			if (hitInfo.collider == mColider){
				collision = true;
			}else{
				collision = false;
			}
		}else{
			collision = false;
		}
		yield return null;
	}
	Transform mParent = mColider.transform.parent;
	mColider.enabled = false;
	float mTime = 0.0f;
	float accel = 0f;
	while (mTime < 3){
		Vector3 mPos = mParent.transform.position;
		mPos.y = mPos.y-0.15f*accel*Time.deltaTime;
		mParent.transform.position = mPos;
		Vector3 mEuler = mParent.transform.localRotation.eulerAngles;
		mEuler.y = mEuler.y-0.3f*accel*Time.deltaTime;
		mParent.transform.localRotation = Quaternion.Euler(mEuler);
		mTime += Time.deltaTime;
		accel+= 50*Time.deltaTime;
		yield return null;
	}
	(mColider.GetComponent(typeof(activeCollider)) as activeCollider).restorePos();
	disablingLoop = false;
}	
	
	public void  resetGravity (){
		velocityJump = 0;
		moveDirection = Vector3.zero;
		rigidRotation = Quaternion.LookRotation( Vector3.right, Vector3.up );
		transform.rotation = rigidRotation;
		mesh.rotation = rigidRotation;
	}
	
	/// <summary>
	/// Layer 9 always crashes the cart. Layer 8 crashes it outside loops only when a contact normal
	/// lies within about 32 degrees of world -X (dot -0.85). Otherwise, when the cart is airborne,
	/// the first contact sets its rotation the same way checkGround does.
	/// </summary>
	public void  OnCollisionEnter ( Collision collision  ){
		if (collision.gameObject.layer == 9){
			StartCoroutine(doCaerObstacle());
		}else if (!inLoop && !semiLoop && collision.gameObject.layer == 8){
			foreach (ContactPoint mContact in collision.contacts){
				float dot = Vector3.Dot(mContact.normal, Vector3.right);
				if (dot >= -1.0f && dot <= -0.85f){
					StartCoroutine(doCaerObstacle());
					return;
				}
			}
		}
		
		if (isGrounded)
			return;
			
		ContactPoint contact =  collision.contacts[0];
		Vector3 direction = Vector3.Cross( -contact.normal,-Vector3.forward);
		rigidRotation = Quaternion.LookRotation(direction, contact.normal);
	}
	
	public void  OnCollisionStay ( Collision collision  ){
		
	}
	
	public void  OnCollisionExit ( Collision collision  ){
		
	}
	
	/// <summary>
	/// Nothing in this class clears inLoop; while it is set, getInput and layer 8 wall crashes are
	/// skipped.
	/// </summary>
	public void  enterLoop (){
		inLoop = true;
		caerObstacle = false;
		Physics.IgnoreLayerCollision(9, 18, false);
	}
	
	/// <summary>
	/// Drops speed to 2, ramps it back to 25 and makes the cart translucent. caerObstacle clears at
	/// 25 so input works again, but canPickStars and layer 9 collisions come back only after 2 s
	/// plus blinking that speeds up from 0.3 s to 0.1 s, 5.6 s after the ramp ends.
	/// </summary>
	public IEnumerator doCaerObstacle (){
		// CaerLoop also sets caerObstacle and clears canPickStars, so hits during its recovery are
		// ignored as well.
		if 	(caerObstacle || !canPickStars)	yield break;
		sound_cart_crash.Play();
		caerObstacle = true;
		canPickStars = false;
		Physics.IgnoreLayerCollision(9, 18, true);
		setAlphaMat();
		speed = 2;
		float mTime = 0.0f;
		while (mTime < 3 && speed < 25){
			mTime += Time.deltaTime;
			speed+= Time.deltaTime*5;
			yield return null;
		}
		speed = 25;
		StartCoroutine(accelUp());
		caerObstacle = false;
		
		yield return new WaitForSeconds(2);
		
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
		Physics.IgnoreLayerCollision(9, 18, false);
	}
}
