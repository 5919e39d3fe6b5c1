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
		original_position = ((Component)this).transform.position;
		Component[] componentsInChildren = ((Component)this).GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer childRenderer in componentsInChildren)
		{
			if (((Component)childRenderer).gameObject.active && childRenderer.enabled)
			{
				mRenderer = childRenderer;
				Debug.Log((object)("seach render " + ((UnityEngine.Object)((Component)mRenderer).gameObject).name));
				break;
			}
		}
		alreadyStarted = true;
	}

	public virtual void OnEnable()
	{
		if (alreadyStarted)
		{
			((Component)this).transform.position = original_position;
		}
		else
		{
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
			Vector3 position = ((Component)this).transform.localPosition;
			position.z = ((Component)this).transform.localPosition.z - 10f * Time.deltaTime;
			((Component)this).transform.localPosition = position;
			yield return (object)null;
		}
	}
}
