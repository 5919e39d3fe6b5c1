/*
 * Spins the object about local z at a speed that is picked again on each enable.
 */
using System;
using UnityEngine;

[Serializable]
public class animRotation01 : MonoBehaviour
{
	private float randomSpeed;

	public animRotation01()
	{
		randomSpeed = 30f;
	}

	public virtual void OnEnable()
	{
		// Integer Random.Range excludes 35, so the speed is a whole 28 to 34 degrees per second.
		randomSpeed = UnityEngine.Random.Range(28, 35);
	}

	public virtual void Update()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = angles.z + Time.deltaTime * randomSpeed;
		transform.localEulerAngles = angles;
	}
}
