/*
 * Plays a bounce on the object's scale each time it is enabled. x and z grow at 3 per second and y
 * at 1.5 until x reaches 1.5. They then shrink until x falls to 0.85 and grow again until x
 * reaches 1. Only x is tested, so y follows at half the rate.
 */
using System.Collections;

[System.Serializable]
public class completeMission : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject mPJ;
	public SimpleMission mMission;

	public virtual void Start()  {
	}

	public virtual void Update()  {
	}

	public virtual void OnEnable()  {
		StartCoroutine_Auto(touchAnimated());
	}

	public virtual IEnumerator touchAnimated() {
		UnityEngine.Transform mTransform = transform;
		// From scale 1, x peaks at 1.5 while y reaches 1.25. x then dips to 0.85 while y is 0.925,
		// and both end near 1.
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
		// Each loop stops after the frame that crosses its threshold, so the final scale can
		// overshoot 1 by up to one frame's step.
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
	}

	public virtual void Main() {
	}
}
