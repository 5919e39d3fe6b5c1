/*
 * Marker that follows a mesh 2.5 units above it and deactivates once its mission is COMPLETED.
 * Each enable waits 0.1 s, resets scale to 1 and plays a bounce. x and z grow at 3 per second and
 * y at 1.5 until x reaches 1.5, then shrink to 0.85, then grow back to 1.
 */
using System.Collections;

[System.Serializable]
public class readyMission : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject mPJ;
	public UnityEngine.Transform mesh;
	public SimpleMission mMission;
	public bool finished;
	/// <summary>
	/// Guards touchAnimated so only one bounce runs at a time.
	/// </summary>
	private bool isAnimed = false;

	public virtual void Start()  {
	}

	public virtual void Update()  {
		if (mesh) {
			transform.position = mesh.position;
			float _y = transform.position.y + 2.5f;
			UnityEngine.Vector3 _cloneLocal = transform.position;
			_cloneLocal.y = _y;
			transform.position = _cloneLocal;
		}
		// Once inactive, Update stops running, so the marker stays hidden until something enables
		// it again.
		if (mMission && mMission.state == MissionState.COMPLETED)
			transform.active = false;
	}

	public virtual IEnumerator _OnEnable() {
		yield return new UnityEngine.WaitForSeconds(0.1f);
		// Scale is reset so the bounce always starts from 1. x then peaks at 1.5 while y reaches
		// 1.25, dips to 0.85 while y is 0.925, and both end near 1.
		transform.localScale = new UnityEngine.Vector3(1,1,1);
		StartCoroutine_Auto(touchAnimated());
	}

	public virtual void OnEnable()  {
		// Deactivating the object stops its coroutines, which can leave isAnimed true mid-bounce;
		// clearing it here lets the next bounce run.
		isAnimed = false;
		StartCoroutine_Auto(_OnEnable());
	}

	public virtual IEnumerator touchAnimated() {
		if (isAnimed) yield break;
		isAnimed = true;
		UnityEngine.Transform mTransform = transform;
		while (mTransform.localScale.x < 1.5f) {
			float x = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleX = mTransform.localScale;
			scaleX.x = x;
			mTransform.localScale = scaleX;
			float y = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 scaleY = mTransform.localScale;
			scaleY.y = y;
			mTransform.localScale = scaleY;
			float z = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleZ = mTransform.localScale;
			scaleZ.z = z;
			mTransform.localScale = scaleZ;
			yield return null;
		}
		while (mTransform.localScale.x > 0.85f) {
			float x = mTransform.localScale.x - UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleX = mTransform.localScale;
			scaleX.x = x;
			mTransform.localScale = scaleX;
			float y = mTransform.localScale.y - UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 scaleY = mTransform.localScale;
			scaleY.y = y;
			mTransform.localScale = scaleY;
			float z = mTransform.localScale.z - UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleZ = mTransform.localScale;
			scaleZ.z = z;
			mTransform.localScale = scaleZ;
			yield return null;
		}
		while (mTransform.localScale.x < 1) {
			float x = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleX = mTransform.localScale;
			scaleX.x = x;
			mTransform.localScale = scaleX;
			float y = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 scaleY = mTransform.localScale;
			scaleY.y = y;
			mTransform.localScale = scaleY;
			float z = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 scaleZ = mTransform.localScale;
			scaleZ.z = z;
			mTransform.localScale = scaleZ;
			yield return null;
		}
		// Cleared only after all three phases finish.
		isAnimed = false;
	}

	public virtual void Main() {
	}
}
