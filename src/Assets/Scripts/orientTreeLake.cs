/*
 * Aligns the object with the main camera's forward, reversed when flip is set, then zeroes its x
 * Euler angle so it stays upright. Updates happen only when the parent's rotation has moved more
 * than 1 degree since the last update. They also require the 3-second window still to be open or
 * MoveObject to be in edit mode.
 */
using System.Collections;

[System.Serializable]
public class orientTreeLake : UnityEngine.MonoBehaviour {

	public UnityEngine.Transform mCamOrient;
	private UnityEngine.Quaternion _rotation;
	private UnityEngine.Quaternion lastValue;
	private MoveObject mObject;
	public bool flip = false;
	private float mTime = 0;

	public virtual void OnEnable()  {
		StartCoroutine_Auto(searchMainCam());
	}

	public virtual IEnumerator searchMainCam() {
		while(UnityEngine.Camera.mainCamera == null)
			yield return null;
		
		mCamOrient =  UnityEngine.Camera.mainCamera.transform;
		mObject = (MoveObject) mCamOrient.parent.GetComponent(typeof(MoveObject));
		mTime = 0;
	}

	public virtual void LateUpdate()  {
		// When the camera's parent has no MoveObject, only the 3-second window applies and edit
		// mode is never consulted.
		if (mObject == null) {
			
			if (mCamOrient && mTime < 3) {
				// Comparing against the parent's last rotation skips the work on frames where the
				// parent has turned 1 degree or less.
				if (UnityEngine.Quaternion.Angle (lastValue, transform.parent.rotation) > 1) {
					if (!flip)
						transform.forward = mCamOrient.forward;
					
					if (flip)
						transform.forward = mCamOrient.forward * -1;
					UnityEngine.Quaternion _rot = transform.rotation;
					UnityEngine.Vector3 _temp = _rot.eulerAngles;
					_temp.x = 0;
					_rot.eulerAngles = _temp;
					transform.rotation = _rot;
					lastValue = transform.parent.rotation;
					
					// mTime advances only on frames that actually reorient, so the 3 s window
					// counts updating frames, not elapsed time.
					if (mTime < 3)
						mTime += UnityEngine.Time.deltaTime;
				}
			}
			
		} else if (mCamOrient) {
			if (mObject.inEditMode== true || mTime < 3) {
				if (UnityEngine.Quaternion.Angle (lastValue, transform.parent.rotation) > 1) {
					if (!flip)
						transform.forward = mCamOrient.forward;
					
					if (flip)
						transform.forward = mCamOrient.forward * -1;
					UnityEngine.Quaternion _rot = transform.rotation;
					UnityEngine.Vector3 _temp = _rot.eulerAngles;
					_temp.x = 0;
					_rot.eulerAngles = _temp;
					transform.rotation = _rot;
					lastValue = transform.parent.rotation;
					
					if (mTime < 3)
						mTime += UnityEngine.Time.deltaTime;
				}
			}
		}
	}

	public virtual void Main() {
	}
}
