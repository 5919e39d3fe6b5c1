using System.Collections;

[System.Serializable]
public class readyMission : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject mPJ;
	public UnityEngine.Transform mesh;
	public SimpleMission mMission;
	public bool finished;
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
		if (mMission && mMission.state == MissionState.COMPLETED)
			transform.active = false;
	}

	public virtual IEnumerator _OnEnable() {
		yield return new UnityEngine.WaitForSeconds(0.1f);
		transform.localScale = new UnityEngine.Vector3(1,1,1);
		StartCoroutine_Auto(touchAnimated());
	}

	public virtual void OnEnable()  {
		isAnimed = false;
		StartCoroutine_Auto(_OnEnable());
	}

	public virtual IEnumerator touchAnimated() {
		if (isAnimed) yield break;
		isAnimed = true;
		UnityEngine.Transform mTransform = transform;
		while (mTransform.localScale.x < 1.5f) {
			float cam = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 inline = mTransform.localScale;
			inline.x = cam;
			mTransform.localScale = inline;
			float cam2 = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 cam3 = mTransform.localScale;
			cam3.y = cam2;
			mTransform.localScale = cam3;
			float cam4 = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 cam5 = mTransform.localScale;
			cam5.z = cam4;
			mTransform.localScale = cam5;
			yield return null;
		}
		while (mTransform.localScale.x > 0.85f) {
			float cam6 = mTransform.localScale.x - UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 cam7 = mTransform.localScale;
			cam7.x = cam6;
			mTransform.localScale = cam7;
			float cam8 = mTransform.localScale.y - UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 cam9 = mTransform.localScale;
			cam9.y = cam8;
			mTransform.localScale = cam9;
			float cam10 = mTransform.localScale.z - UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 cam11 = mTransform.localScale;
			cam11.z = cam10;
			mTransform.localScale = cam11;
			yield return null;
		}
		while (mTransform.localScale.x < 1) {
			float cam12 = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 cam13 = mTransform.localScale;
			cam13.x = cam12;
			mTransform.localScale = cam13;
			float cam14 = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
			UnityEngine.Vector3 cam15 = mTransform.localScale;
			cam15.y = cam14;
			mTransform.localScale = cam15;
			float cam16 = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3;
			UnityEngine.Vector3 cam17 = mTransform.localScale;
			cam17.z = cam16;
			mTransform.localScale = cam17;
			yield return null;
		}
		isAnimed = false;
	}

	public virtual void Main() {
	}
}
