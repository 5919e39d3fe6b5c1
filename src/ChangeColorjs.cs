/*
 * Gives the renderer's material a random opaque color. When a saved level is being restored, it
 * waits for that to finish and reapplies the serialized color without starting the loop. Otherwise
 * it picks a color, then recolors the object and nudges it along x once per second.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ChangeColorjs : MonoBehaviour
{
	[SerializeThis]
	private Color color;

	public virtual IEnumerator Start()
	{
		if (LevelSerializer.IsDeserializing)
		{
			while (LevelSerializer.IsDeserializing)
			{
				yield return null;
			}
			// Reached only after deserialization has filled the serialized color field.
			base.renderer.material.color = this.color;
		}
		else
		{
			this.color.r = UnityEngine.Random.value;
			this.color.g = UnityEngine.Random.value;
			this.color.b = UnityEngine.Random.value;
			this.color.a = 1;
			UnityEngine.Debug.Log("start init");
			base.renderer.material.color = this.color;
			this.StartCoroutine_Auto(this._Update());
		}
	}

	public virtual IEnumerator _Update()
	{
		Vector3 tempPos;
		while (true)
		{
			this.color.r = UnityEngine.Random.value;
			this.color.g = UnityEngine.Random.value;
			this.color.b = UnityEngine.Random.value;
			// Each step adds a random amount from 0 to 2, so the object only drifts toward
			// positive x.
			float x = base.transform.position.x + (UnityEngine.Random.value * 2);
			// Vector3 is a struct, so the position is copied, edited and assigned back.
			tempPos = base.transform.position;
			tempPos.x = x;
			base.transform.position = tempPos;
			base.renderer.material.color = this.color;
			yield return new WaitForSeconds(1f);
		}
	}

	public virtual void Main()
	{
	}
}
