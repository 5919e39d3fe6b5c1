/*
 * Makes the object sway about its z axis forever. A coroutine started on enable picks a random
 * peak between 3 and 8 degrees and tilts up toward it at a random per-frame rate. It then tilts
 * back down, resets to a small positive angle and repeats.
 */
using System.Collections;

[System.Serializable]
public class animateArbol : UnityEngine.MonoBehaviour {

	public virtual void OnEnable()  {
		StartCoroutine_Auto(_Update());
	}

	public virtual IEnumerator _Update() {
		while (true) {
			float _maxZ = UnityEngine.Random.Range(3f,8f);
			
			UnityEngine.Quaternion _eulerRot = transform.rotation;
			UnityEngine.Vector3 _eulerAngles = _eulerRot.eulerAngles;
			_eulerAngles.z = 0.01f;
			_eulerRot.eulerAngles = _eulerAngles;
			transform.rotation = _eulerRot;
			
			while (transform.rotation.eulerAngles.z < _maxZ) {
				// The step is deltaTime times a fresh random 0..1 times 10, so the object turns at
				// most 10 degrees per second.
				float _z = transform.rotation.eulerAngles.z + UnityEngine.Time.deltaTime * UnityEngine.Random.value * 10;
				UnityEngine.Quaternion _rot = transform.rotation;
				UnityEngine.Vector3 _temp = _rot.eulerAngles;
				_temp.z = _z;
				_rot.eulerAngles = _temp;
				transform.rotation = _rot;
				yield return null;
			}
			while (transform.rotation.eulerAngles.z > 0) {
				float _z = transform.rotation.eulerAngles.z - UnityEngine.Time.deltaTime * UnityEngine.Random.value * 10;
				UnityEngine.Quaternion _rot = transform.rotation;
				UnityEngine.Vector3 _temp = _rot.eulerAngles;
				_temp.z = _z;
				_rot.eulerAngles = _temp;
				transform.rotation = _rot;
				
				
				// When the decrement goes below zero, the angle read back wraps near 360. That
				// fails this test and ends the descent, and the reset below puts z back at 0.01.
				if (!(transform.rotation.eulerAngles.z <= 8.1f))
					break;
				else
					yield return null;
			}
			UnityEngine.Quaternion _rot2 = transform.rotation;
			UnityEngine.Vector3 _temp2 = _rot2.eulerAngles;
			_temp2.z = 0.01f;
			_rot2.eulerAngles = _temp2;
			transform.rotation = _rot2;
			yield return null;
		}
	}

	public virtual void Main() {
	}
}
