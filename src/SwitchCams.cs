/*
 * Toggles between two cameras. Start hooks the button's click delegate and shows only cam01, and
 * each click starts a coroutine that swaps which camera is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


[Serializable]
public class SwitchCams
	:MonoBehaviour
{
	
	public GenericButton switchCamButton;
	public Camera cam01;
	public Camera cam02;
	
	public virtual void Start ()
	{
		switchCamButton.clickDelegate += switchCamButton_click;
		cam01.enabled = true;
		cam02.enabled = false;
	}
	
	public virtual void switchCamButton_click ()
	{
		StartCoroutine(_switchCamButton_click());
	}
	
	public virtual IEnumerator _switchCamButton_click ()
	{
		// The swap runs one frame after the click, not inside the click callback itself.
		yield return null;
		
		print ("Click switch Cams");
		if(cam01.enabled)
		{
			cam01.enabled = false;
			cam02.enabled = true;
		}
		else
		{
			cam01.enabled = true;
			cam02.enabled = false;
		}
	}
	
}
