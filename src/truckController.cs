/*
 * Steers a Rigidbody truck across the XZ plane from arrow keys or swipes. Each Update, normalMove
 * turns input into a target velocity in moveDirection, drains fuel and sets shouldUpdate;
 * FixedUpdate then applies that velocity. When fuel runs out, or a trigger on layer 9 is entered,
 * a coroutine sets dontMove, costs a life, refills fuel, clears packages and puts the truck back
 * at its spawn point. dontMove blocks input and keeps a second sequence from starting. A separate
 * coroutine keeps yellowPoint five units ahead of the mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class truckController : MonoBehaviour {
	public Rigidbody controller;
	protected bool shouldUpdate;
	protected Vector3 moveDirection;
	protected Vector3 moveDirection_now;
	protected Vector3 moveDirection_last;
	public Transform mesh;
	public float speed = 1f;
	public Camera mCam;
	public SwipeControlXY mSwipe;
	public Collider upCollider;
	public Collider downCollider;
	public Collider rightCollider;
	public Collider leftCollider;

	private int mTouchId = -1;
	private int mLastTouchId = -1;

	private float x_dir;
	private float y_dir;
	private int lastTouch = -1;

	/// <summary>
	/// These hold direction components between frames: input sets them to ±1, and the axis crossing
	/// the last key is eased back to 0.
	/// </summary>
	private float _z_dir;
	private float _x_dir;
	/// <summary>
	/// The codes are 1 up, 2 down, 3 right and 4 left.
	/// </summary>
	private int lastKey = -1;

	private float stoppedX = 0;
	private int stopPosX = 0;
	private float stoppedZ = 0;
	private int stopPosZ = 0;
	private bool invalidateStopPosZ = false;
	private bool invalidateStopPosX = false;
	public float stopedXTime = 0;
	public float stopedZTime = 0;
	public giobattaManager mSceneManager;
	private bool dontMove = false;
	private Vector3 initPos;
	public Transform initPos01;
	public Transform initPos02;
	public Transform initPos03;
	public Transform initPos04;
	private int currentLevel = 1;

	public Vector3 yellowPoint;

	AudioSource sound_cart_crash;
	AudioSource sound_crash;

	GUIGiobattaIngame mGuiCam;
	// Use this for initialization
	void Start() {
		sound_cart_crash = (AudioSource)GameObject.Find("00Music2D/cart_crash").GetComponent(typeof(AudioSource));
		sound_crash = (AudioSource)GameObject.Find("00Music2D/crash").GetComponent(typeof(AudioSource));
		controller = (Rigidbody)GetComponent(typeof(Rigidbody));
		moveDirection_last = new Vector3(1, 0, 0);
		// For a level outside 1 to 4, the scene position and the serialized speed are left as they
		// are.
		GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
		currentLevel = gProgress.gioLevel;
		if (currentLevel == 1) transform.position = initPos01.position;
		if (currentLevel == 2) transform.position = initPos02.position;
		if (currentLevel == 3) transform.position = initPos03.position;
		if (currentLevel == 4) transform.position = initPos04.position;


		if (currentLevel == 1) speed = 4;
		if (currentLevel == 2) speed = 5;
		if (currentLevel == 3) speed = 5.5f;
		if (currentLevel == 4) speed = 6;
		// Captured after the level placement, this is where both crash coroutines put the truck
		// back.
		initPos = transform.position;
		yellowPoint = transform.position;
		StartCoroutine(generateYellowPoint());

		mGuiCam = (GUIGiobattaIngame)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame));
	}

	IEnumerator generateYellowPoint() {
		while (true) {
			yellowPoint = transform.position + mesh.forward * 5;
			yield return null;
		}
	}

	public void generateYellowPointNow() {
		// Unlike the coroutine, this uses the velocity direction; at zero velocity the normalized
		// vector is zero, so the point equals the position.
		yellowPoint = transform.position + controller.velocity.normalized * 5;
	}

	void Update()
    {
		normalMove();

		// FixedUpdate only applies a force after an Update has refreshed moveDirection since the
		// previous physics step.
		shouldUpdate = true;
    }

	void FixedUpdate()
    {
		// A VelocityChange force of (target − current) sets the velocity to moveDirection in one
		// step, regardless of mass, and also cancels vertical velocity, since moveDirection.y is
		// 0.
		if((shouldUpdate) && (!dontMove)) controller.AddForce(moveDirection - controller.velocity, ForceMode.VelocityChange);
		if(dontMove) controller.velocity = Vector3.zero;
		shouldUpdate = false;
    }

	public void normalMove() {
		if (!dontMove) {
			

			float swipeThreshold = 2;

			// Only one branch runs per frame, with up checked first. Setting one axis leaves the
			// other as it was, so a turn starts out diagonal.
			if (Input.GetKeyDown(KeyCode.UpArrow) || (mSwipe.yVel100 > swipeThreshold)) {

				_z_dir = 1f;
				lastKey = 1;

				mSwipe.ReadSwip();

			} else if (Input.GetKeyDown(KeyCode.DownArrow) || (mSwipe.yVel100 < -swipeThreshold)) {
				_z_dir = -1f;
				lastKey = 2;

				mSwipe.ReadSwip();
			} else if (Input.GetKeyDown(KeyCode.RightArrow) || (mSwipe.xVel100 > swipeThreshold)) {
				_x_dir = 1f;
				lastKey = 3;


				mSwipe.ReadSwip();
			} else if (Input.GetKeyDown(KeyCode.LeftArrow) || (mSwipe.xVel100 < -swipeThreshold)) {
				_x_dir = -1f;
				lastKey = 4;

				mSwipe.ReadSwip();
			} else {
				// Once the new axis carries more than half of speed (2 at speed 4), the old axis
				// decays with t = deltaTime*20, about 0.33 per frame at 60 fps.
				if (lastKey == 1 || lastKey == 2) if (Mathf.Abs(controller.velocity.z) > speed/2) _x_dir = Mathf.Lerp(_x_dir, 0, Time.deltaTime * 20);
				if (lastKey == 3 || lastKey == 4) if (Mathf.Abs(controller.velocity.x) > speed/2) _z_dir =  Mathf.Lerp( _z_dir,0, Time.deltaTime * 20);
			}
			
			y_dir = 0;
			x_dir = 0;

			float vel_x = _x_dir;
			float vel_y = _z_dir;

			if (Mathf.Abs(_x_dir) > 0) { // si esta intentando lanzarse en el eje x
				Vector3 dir = Vector3.right * _x_dir;
				dir.z = 0;
				dir.y = 0;
				// This is a mask for layer 1 only. A wall within 0.6 units blocks that axis for
				// this frame, but _x_dir is kept, so motion resumes once the way is clear.
				int wallMask = (1 << 1);
				RaycastHit hit;

				if (Physics.Raycast(transform.position, dir, out hit, 0.6f, wallMask)) {
					vel_x = 0;
				}
			}

			if (Mathf.Abs(_z_dir) > 0) { // si esta intentando lanzarse en el eje z
				int wallMask = (1 << 1);
				Vector3 dir = Vector3.forward * _z_dir;
				dir.x = 0;
				dir.y = 0;
				RaycastHit hit;

				if (Physics.Raycast(transform.position, dir, out hit, 0.6f, wallMask)) {
					vel_y = 0;
				}
			}

			moveDirection = new Vector3(vel_x, 0f, vel_y);

			moveDirection *= speed;

			Vector3 faceDir = new Vector3();
			// On a diagonal the mesh faces the actual velocity once its squared magnitude exceeds
			// 5 (about 2.24 units/s).
			if (Mathf.Abs(vel_y) > 0.25f && Mathf.Abs(vel_x) > 0.25f) {
				if(controller.velocity.sqrMagnitude > 5) faceDir = controller.velocity;
				else faceDir = moveDirection;
			} else {
				faceDir = moveDirection;
			}

			faceDir.y = 0;

			if (faceDir != Vector3.zero) {
				Quaternion rot = Quaternion.LookRotation(faceDir);
				if (Quaternion.Angle(mesh.rotation, rot) > 2)  mesh.rotation = Quaternion.Lerp(mesh.rotation, rot, Time.deltaTime*10);
			}

			// Above squared speed 10, drain grows with squared speed; on level 1 at speed 4 that
			// is 16*0.1 = 1.6 per second. Below it, drain is a flat 15*0.2 = 3 per second.
			if (controller.velocity.sqrMagnitude > 10) {
				if (currentLevel==1) mSceneManager.fuel -= controller.velocity.sqrMagnitude * Time.deltaTime*0.1f;
				if (currentLevel == 2) mSceneManager.fuel -= controller.velocity.sqrMagnitude * Time.deltaTime * 0.15f;
				if (currentLevel == 3) mSceneManager.fuel -= controller.velocity.sqrMagnitude * Time.deltaTime * 0.2f;
				if (currentLevel == 4) mSceneManager.fuel -= controller.velocity.sqrMagnitude * Time.deltaTime * 0.22f;
			} else mSceneManager.fuel -= 15 * Time.deltaTime* 0.2f;

			if (mSceneManager.fuel <= 35) mGuiCam.ShowPumps();
			else mGuiCam.StopPumps();
			// StartCoroutine runs up to the first yield at once, so dontMove is already true when
			// this call returns, and the block is skipped on the frames that follow.
			if (mSceneManager.fuel <= 0) StartCoroutine(fuelOut());
		} else {
			// Held directions are cleared, so after a respawn the truck stays still until new
			// input.
			moveDirection = Vector3.zero;
			_x_dir = 0;
			_z_dir = 0;
		}
	}

	IEnumerator fuelOut() {
		if (dontMove) yield break;
		dontMove = true;
		yield return null;
		sound_crash.Play();
		StartCoroutine(((GUIGiobattaIngame)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).showOutOfFuel());
		yield return new WaitForSeconds(2);
		mSceneManager.fuel = 100;
		mSceneManager.life += -1;
		mSceneManager.numPackages = 0;
		((GUIGiobattaIngame)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).updatePackages();
		// When lives reach 0, dontMove stays true and the truck remains frozen while finishStage
		// runs.
		controller.position = initPos;
		if (mSceneManager.life > 0) {
			yield return new WaitForSeconds(.1f);
			dontMove = false;
		} else ((GUIGiobatta)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobatta))).finishStage();
	}

	void OnTriggerEnter(Collider other) {
		// A ghost hit starts the same reset as running out of fuel, but the sound plays before the
		// freeze and no out-of-fuel display is shown.
		if (other.gameObject.layer == 9) StartCoroutine(ghostDamage());
	}

	IEnumerator ghostDamage() {
		if (dontMove) yield break;

		Debug.Log("ghost Collision");
		sound_cart_crash.Play();
		dontMove = true;
		yield return null;

		yield return new WaitForSeconds(2);
		mSceneManager.fuel = 100;
		mSceneManager.life += -1;
		mSceneManager.numPackages = 0;
		((GUIGiobattaIngame)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobattaIngame))).updatePackages();
		controller.position = initPos;
		if (mSceneManager.life > 0) {
			yield return new WaitForSeconds(.1f);
			dontMove = false;
		} else ((GUIGiobatta)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobatta))).finishStage();

	}





}
