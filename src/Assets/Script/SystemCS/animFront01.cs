/*
 * Slides an object toward lower local z once one of its renderers becomes visible. Start records
 * the position and picks the first active, enabled renderer. OnEnable puts the object back at that
 * position, and OnDisable clears loop so Update can start the slide again after a later enable.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class animFront01 : MonoBehaviour
{
	private Vector3 original_position;

	private bool alreadyStarted;

	private bool loop;

	public Renderer mRenderer;

	public virtual void Start()
	{
		original_position = transform.position;
		// GetComponentsInChildren includes renderers on this object itself, not only on its
		// children.
		Component[] componentsInChildren = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer childRenderer in componentsInChildren)
		{
			if (childRenderer.gameObject.active && childRenderer.enabled)
			{
				mRenderer = childRenderer;
				Debug.Log("seach render " + mRenderer.gameObject.name);
				break;
			}
		}
		alreadyStarted = true;
	}

	public virtual void OnEnable()
	{
		if (alreadyStarted)
		{
			transform.position = original_position;
		}
		else
		{
			// OnEnable can fire before Start, so Start is called here the first time to capture
			// the position.
			Start();
		}
	}

	public virtual void OnDisable()
	{
		loop = false;
	}

	public virtual void Update()
	{
		if (mRenderer != null && mRenderer.isVisible && !loop)
		{
			loop = true;
			StartCoroutine(_Update());
		}
	}

	public virtual IEnumerator _Update()
	{
		while (loop)
		{
			Vector3 position = transform.localPosition;
			// Moves 10 units per second along local z, scaled by frame time.
			position.z = transform.localPosition.z - 10f * Time.deltaTime;
			transform.localPosition = position;
			yield return null;
		}
	}
}
