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
		Vector3 position = ((Component)this).transform.localPosition;
		position.z = startZ;
		((Component)this).transform.localPosition = position;
		side = 1f;
	}

	public virtual void Update()
	{
		if (side == 1f)
		{
			float upZ = ((Component)this).transform.localPosition.z + 5f * Time.deltaTime;
			Vector3 upPosition = ((Component)this).transform.localPosition;
			upPosition.z = upZ;
			((Component)this).transform.localPosition = upPosition;
		}
		if (side == -1f)
		{
			float downZ = ((Component)this).transform.localPosition.z - 5f * Time.deltaTime;
			Vector3 downPosition = ((Component)this).transform.localPosition;
			downPosition.z = downZ;
			((Component)this).transform.localPosition = downPosition;
		}
		if (!(((Component)this).transform.localPosition.z >= initValue))
		{
			side = 1f;
		}
		if (!(((Component)this).transform.localPosition.z <= endValue))
		{
			side = -1f;
		}
	}
}
