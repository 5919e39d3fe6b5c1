/*
 * Places and scales the direction stick, fire stick and jump button once at start, choosing a
 * layout by the tablet flag and the screen's aspect ratio. Any transform left unassigned is
 * skipped.
 */
using UnityEngine;
using System;
[Serializable]
public class joystickPosition : MonoBehaviour {
	public Transform dirJoy;
	public Transform fireJoy;
	public Transform jumpBut;
	// Use this for initialization
	public virtual void Start (){
		bool isTablet;
		float ratio;
		// Multiplying by 1.0 makes the division floating point, so 1920 by 1080 gives 1.78 rather
		// than 1.
		float tmpWidth = Screen.width*1.0F;
		float tmpHeight = Screen.height*1.0F;
		ratio = tmpWidth/tmpHeight;
		isTablet = true;
		Debug.Log(isTablet);
		Debug.Log(ratio);
		// Without the tablet flag, wide screens get larger sticks at scale 12 and a jump button at
		// scale 7.
		if (!isTablet && ratio > 1.51F){
			if (dirJoy){
				dirJoy.localPosition = new Vector3(20.88947F, -10.95813F, 7.821755F);
				dirJoy.localScale = new Vector3(12, 12, 1);
			}
			if (fireJoy){
				fireJoy.localPosition = new Vector3(-20.88947F, -10.95813F, 7.821755F);
				fireJoy.localScale = new Vector3(12, 12, 1);
			}
			if (jumpBut){
				jumpBut.localPosition = new Vector3(22.6222F, -1.149261F, 7.821755F);
				jumpBut.localScale = new Vector3(7, 7, 1);
			}
		}
		// Wide screens with a ratio above 1.51 use this layout. For example, 1920 by 1080 gives
		// 1.78.
		if (isTablet && ratio > 1.51F){
			if (dirJoy){
				dirJoy.localPosition = new Vector3(23.82571F, -13.6F, 7.821755F);
				dirJoy.localScale = new Vector3(7, 7, 1);
			}
			if (fireJoy){
				fireJoy.localPosition = new Vector3(-23.82571F, -13.6F, 7.821755F);
				fireJoy.localScale = new Vector3(7, 7, 1);
			}
			if (jumpBut){
				jumpBut.localPosition = new Vector3(24.8029F, -7.54451F, 7.821755F);
				jumpBut.localScale = new Vector3(5, 5, 1);
			}
		}
		// Without the tablet flag, narrow screens keep the large sticks but move the jump button
		// higher.
		if (!isTablet && ratio < 1.49F){
			if (dirJoy){
				dirJoy.localPosition = new Vector3(20.88947F, -10.95813F, 7.821755F);
				dirJoy.localScale = new Vector3(12, 12, 1);
			}
			if (fireJoy){
				fireJoy.localPosition = new Vector3(-20.88947F, -10.95813F, 7.821755F);
				fireJoy.localScale = new Vector3(12, 12, 1);
			}
			if (jumpBut){
				jumpBut.localPosition = new Vector3(22.88559F, 1.495468F, 7.821755F);
				jumpBut.localScale = new Vector3(7, 7, 1);
			}
		}
		// Narrow screens below 1.49, such as 1024 by 768 at 1.33, use this layout. A ratio from
		// 1.49 to 1.51 matches no branch and leaves the transforms as they are.
		if (isTablet && ratio < 1.49F){
			if (dirJoy){
				dirJoy.localPosition = new Vector3(18.88788F, -13.16698F, 7.821755F);
				dirJoy.localScale = new Vector3(7, 7, 1);
			}
			if (fireJoy){
				fireJoy.localPosition = new Vector3(-18.88788F, -13.16698F, 7.821755F);
				fireJoy.localScale = new Vector3(7, 7, 1);
			}
			if (jumpBut){
				jumpBut.localPosition = new Vector3(20.27132F, -6.866165F, 7.821755F);
				jumpBut.localScale = new Vector3(5, 5, 1);
			}
		}
	}

}
