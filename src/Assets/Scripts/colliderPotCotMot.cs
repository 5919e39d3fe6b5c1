/*
 * Turns a tap on this object's collider into a one-time reward. Each Update it snaps to the
 * followed mesh and polls mouse input. A press on the collider records the time and position and
 * raises the shared popup level to 500. A quick release on the collider with little movement marks
 * the click. The completed click restores the popup level, spawns soft money, plays a sound, shows
 * the first child, reports numCollider to the police building and disables the collider.
 */
using System.Collections;

[System.Serializable]
public class colliderPotCotMot : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject mPJ;
	public UnityEngine.Transform mesh;
	public int numCollider;
	public bool finished;

	private UnityEngine.Camera mCam;
	protected GameProgress gProgress = null;
	private MoveObject mObject;

	private float clickState = -1; // -1 nada, 0 = dentro, 1 = click final
	private float mTime = 0;
	private UnityEngine.Vector2 touchPos;
	private int lastPopUpLevel = 0;

	public virtual void Start() {
		gProgress = GameGlobal.GetInstance().gameProgress;
		mObject = (MoveObject) UnityEngine.GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject));
		mCam = UnityEngine.Camera.mainCamera;
	}

	public virtual void Update() {
		if (mesh) {
			transform.position = mesh.position;
			checkCollision();
		}
	}

	public virtual IEnumerator normalPopUpLevel() {
		// Waits 0.7 s, then restores the saved popup level only if the level is still 500, so a
		// change made meanwhile is kept.
		yield return new UnityEngine.WaitForSeconds (0.7f);
		if(gProgress.currentPopUpLevel == 500)  {	
			UnityEngine.Debug.Log("devolver popUpLevel "  +lastPopUpLevel);	
			gProgress.currentPopUpLevel = lastPopUpLevel;
		}
	}

	public virtual void checkCollision() {
		// The loop body runs at most once because it ends in break; the loop only gives the guard
		// checks a way to skip input handling.
		while(mCam.enabled) {
			if (mObject.inEditMode == true) break;
			if (mObject.inInfoMode == true) break;
			if (UnityEngine.Input.touchCount > 1) break;

			if(UnityEngine.Input.GetMouseButtonUp(0)) {
				UnityEngine.Ray mRay = mCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
				UnityEngine.RaycastHit mHit = new UnityEngine.RaycastHit();
				// The click counts only if it began on this collider and lasted under 0.3 s. It
				// must also have moved less than about 141 pixels (squared distance 20000), with
				// the saved level at most 1 and the level still 500.
				if (collider.Raycast(mRay, out mHit, 100) && clickState == 0 && mTime < 0.3f && (touchPos - (UnityEngine.Vector2)UnityEngine.Input.mousePosition).sqrMagnitude < 20000 && lastPopUpLevel <= 1 && gProgress.currentPopUpLevel == 500)  {
					clickState = 1;
				}
				
				StartCoroutine_Auto (normalPopUpLevel());
				
			} else if (UnityEngine.Input.GetMouseButtonDown(0)) {
				UnityEngine.Ray mRay = mCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
				UnityEngine.RaycastHit mHit = new UnityEngine.RaycastHit();
				if(collider.Raycast(mRay, out mHit, 100)) {
					mTime = 0;
					clickState = 0;
					touchPos = UnityEngine.Input.mousePosition;
					
					// Only levels below 500 are saved and replaced, so a second press while 500 is
					// active keeps the first saved level.
					if(gProgress.currentPopUpLevel != 500 && gProgress.currentPopUpLevel < 500 )  {
						lastPopUpLevel = gProgress.currentPopUpLevel;
						gProgress.currentPopUpLevel = 500;
						StartCoroutine_Auto (normalPopUpLevel());
					}
				}
				
			} else if(UnityEngine.Input.GetMouseButton(0)) {
				mTime += UnityEngine.Time.deltaTime;
			} else {
				clickState = -1;
				mTime = 0;
			}

			break;
		}

		// The reward runs once: the collider is disabled afterwards, so later raycasts against it
		// miss.
		if(clickState == 1) {
			clickState = -1;
			gProgress.currentPopUpLevel = lastPopUpLevel;
			gProgress.spawnSoftMoney(transform, 5, true); 
			
			((UnityEngine.AudioSource) UnityEngine.GameObject.FindGameObjectWithTag("readyS").GetComponent(typeof(UnityEngine.AudioSource))).Play();
			transform.GetChild(0).renderer.enabled = true;
			((BuildingPoliceDep) UnityEngine.GameObject.FindGameObjectWithTag("PoliceDep").GetComponent(typeof(BuildingPoliceDep))).setCollider(numCollider);
			collider.enabled = false;
		} 
	}

	public virtual void Main() {
	}
}
