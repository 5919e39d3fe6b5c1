/// <summary>
/// Positions a marker between the building held in gProgress.lastBuilding and the camera transform
/// mCam. With no building, it hides the marker once by dropping its local y to -100. Otherwise it
/// casts a ray from the building's "center" child toward mCam against mCollider. It places the
/// marker at the hit and lowers it in inverse proportion to the hit distance.
/// </summary>
[System.Serializable]
public class editoModePosition : UnityEngine.MonoBehaviour {

	public UnityEngine.Collider mCollider;
	public UnityEngine.Transform mCam;
	protected GameProgress gProgress = null;

	private UnityEngine.Transform mCenter;
	private bool unShowed = false;
	private UnityEngine.GameObject _lastBuilding;

	public virtual void Update()  {
		if (gProgress.lastBuilding == null) {
			if (!unShowed) {
				UnityEngine.Vector3 _cloneLocal = transform.localPosition;
				_cloneLocal.y = -100;
				transform.localPosition = _cloneLocal;
				unShowed = true;
			}
			_lastBuilding = null;
		} else {
			// The child lookup by name is cached and redone only when the building changes.
			if (_lastBuilding != gProgress.lastBuilding) {
				mCenter = gProgress.lastBuilding.transform.Find ("center");
				_lastBuilding = gProgress.lastBuilding;
			}
			UnityEngine.Vector3 origin = mCenter.position;
			UnityEngine.Vector3 dir = mCam.position - mCenter.position;
			UnityEngine.Ray mRay = new UnityEngine.Ray(origin, dir);
			UnityEngine.RaycastHit mHit = new UnityEngine.RaycastHit();
			if (mCollider.Raycast(mRay, out mHit, 100)) {
				transform.position = mHit.point;
				// The drop is 30 / distance, so a hit 10 units away lowers the marker by 3 and one
				// 30 away lowers it by 1.
				float _y = transform.localPosition.y - 30 * (1 / mHit.distance);
				UnityEngine.Vector3 _cloneLocal2 = transform.localPosition;
				_cloneLocal2.y = _y;
				transform.localPosition = _cloneLocal2;
				unShowed = false;
			}
		}
	}

	public virtual void OnEnable()  {
		// gProgress is fetched here, so Update depends on OnEnable having run first.
		gProgress = GameGlobal.GetInstance().gameProgress;
		if (gProgress.lastBuilding == null) {
			UnityEngine.Vector3 _cloneLocal = transform.localPosition;
			_cloneLocal.y = -100;
			transform.localPosition = _cloneLocal;
		} else {
			mCenter = gProgress.lastBuilding.transform.Find ("center");
			_lastBuilding = gProgress.lastBuilding;
		}
	}

	public virtual void Main() {
	}
}
