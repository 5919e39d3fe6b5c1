/// <summary>
/// Spins the object about its local y axis at 10 degrees per second of frame time, reading back and
/// rewriting the angle each Update.
/// </summary>
[System.Serializable]
public class animateMill : UnityEngine.MonoBehaviour {

	public virtual void Start()  {
	}

	public virtual void Update()  {
		float _y = transform.localRotation.eulerAngles.y + UnityEngine.Time.deltaTime * 10;
		UnityEngine.Quaternion _rot = transform.localRotation;
		UnityEngine.Vector3 _temp = _rot.eulerAngles;
		_temp.y = _y;
		_rot.eulerAngles = _temp;
		transform.localRotation = _rot;
	}

	public virtual void Main() {
	}
}
