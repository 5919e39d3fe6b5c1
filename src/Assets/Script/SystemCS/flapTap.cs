/*
 * Starting from Start, endlessly pulses mTransform between 75% and full scale, switching every 0.1
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class flapTap : MonoBehaviour
{
	public Transform mTransform;

	private Vector3 originalSize;

	public virtual void Start()
	{
		originalSize = mTransform.localScale;
		StartCoroutine(mUpdate());
	}

	public virtual IEnumerator mUpdate()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			mTransform.localScale = originalSize * 0.75f;
			yield return new WaitForSeconds(0.1f);
			mTransform.localScale = originalSize;
			// Waits one extra frame before the next shrink.
			yield return null;
		}
	}
}
