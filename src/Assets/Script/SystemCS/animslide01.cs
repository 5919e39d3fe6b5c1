/*
 * Moves an object back and forth along local z between initValue and endValue at 5 units per
 * second. Each enable starts it at a random point at least 0.5 inside both ends, moving up.
 */
using System;
using UnityEngine;

[Serializable]
public class animslide01 : MonoBehaviour
{
	public float initValue;

	public float endValue;

	private float side;

	public animslide01()
	{
		side = 1f;
	}

	public virtual void OnEnable()
	{
		float startZ = UnityEngine.Random.Range(initValue + 0.5f, endValue - 0.5f);
		Vector3 position = transform.localPosition;
		position.z = startZ;
		transform.localPosition = position;
		side = 1f;
	}

	public virtual void Update()
	{
		if (side == 1f)
		{
			float upZ = transform.localPosition.z + 5f * Time.deltaTime;
			Vector3 upPosition = transform.localPosition;
			upPosition.z = upZ;
			transform.localPosition = upPosition;
		}
		if (side == -1f)
		{
			float downZ = transform.localPosition.z - 5f * Time.deltaTime;
			Vector3 downPosition = transform.localPosition;
			downPosition.z = downZ;
			transform.localPosition = downPosition;
		}
		// Direction only flips once z has passed a bound, so the object can overshoot by up to one
		// frame's step.
		if (!(transform.localPosition.z >= initValue))
		{
			side = 1f;
		}
		if (!(transform.localPosition.z <= endValue))
		{
			side = -1f;
		}
	}
}
