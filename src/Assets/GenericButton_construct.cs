/*
 * Replaces the base button's input loop with one that claims the shared pop-up level while the
 * button is pressed. A press over its collider saves gProgress.currentPopUpLevel in lastPopUpLevel
 * and sets both the global level and its own popUpLevel to 1001. A release over the collider fires
 * clickDelegate only if the level is still 1001. normalPopUpLevel then restores the saved level
 * 0.7 s later. Meanwhile the scale eases toward thirdScale while held, toward secondScale on mouse
 * hover, and back to localScale otherwise.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GenericButton_construct : GenericButton
{
	private int lastPopUpLevel;
	[HideInInspector]
	public int basePopUpLevel=1;
	public virtual IEnumerator normalPopUpLevel()
	{
		yield return new WaitForSeconds(0.7f);
		// Restores only if the level is still 1001, so a level set by clickDelegate during the
		// wait is kept.
		if(gProgress.currentPopUpLevel == 1001)
		{
			Debug.Log("devolver popUpLevel "+lastPopUpLevel);
			gProgress.currentPopUpLevel = lastPopUpLevel;
		}
	}

	public override IEnumerator mUpdate()
	{
		while(true)
		{
			// While a higher pop-up level is active, input is ignored and the button only eases
			// back to localScale.
			if (gProgress.currentPopUpLevel>popUpLevel)
			{
				if((transform.localScale - localScale).sqrMagnitude > 0.001f)
				{
					transform.localScale =  Vector3.Lerp(transform.localScale, localScale, 10*Time.deltaTime);
				}
				else
				{
					if(onceScale!=1)
						transform.localScale = localScale;
					onceScale=1;
				}
			}
			else if (!invalidateButton && mCam.enabled)
			{
	      		if (Input.GetMouseButtonUp(0))
	           	{
					Ray ray0A = mCam.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit0A;
					if (mCollider.Raycast (ray0A, out hit0A, 100f)) 
					{
						// clickState counts up from -1, so it reaches 1 only after both the press
						// and the release hit the collider.
						clickState++;
						if(clickState==1)
						{
							// Waits one frame, then checks that the level still belongs to this
							// press before firing.
							yield return null;
							if(!invalidateButton && gProgress.currentPopUpLevel==1001)
							{
								clickDelegate();
								StartCoroutine(normalPopUpLevel());
								popUpLevel = basePopUpLevel;
							}
							else
							{
								Debug.Log("no lo he pillado "+gProgress.currentPopUpLevel);
								transform.localScale = localScale;
							}
						}
						clickState=-1;
					}
					// Runs on every release, hit or miss, so popUpLevel and the global level are
					// handed back even if the pointer slid off.
					popUpLevel = basePopUpLevel;
					if(gProgress.currentPopUpLevel==1001)
					{
						StartCoroutine(normalPopUpLevel());
					}
	         	}
	         	else if (Input.GetMouseButtonDown(0))
	         	{
	         		Ray ray01 = mCam.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit01;
					if(Input.touchCount>0)
						isTouch = true;
					if (mCollider.Raycast (ray01, out hit01, 100f)) 
					{
						clickState++;
						yTouchPos = Input.mousePosition.y;
						// If the level was already 1001, 1 is saved instead, so a later restore
						// can never leave it at 1001.
						if(gProgress.currentPopUpLevel!=1001)
							lastPopUpLevel = gProgress.currentPopUpLevel;
						else
							lastPopUpLevel = 1;
						if(otherSound==null)
				  			gClickSound.Play();
				  		else
				  			otherSound.Play();
						gProgress.currentPopUpLevel=1001;
						basePopUpLevel = popUpLevel;
						popUpLevel = 1001;
	           		}
	           	}
	           	else if (Input.GetMouseButton(0))
	         	{
					Ray ray02 = mCam.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit02;
					if (mCollider.Raycast (ray02, out hit02, 100f))
					{ 
						// Setting onceScale to -10 makes the idle branch snap to localScale once
						// the ease gets close enough.
						onceScale = -10;
						transform.localScale =  Vector3.Lerp(transform.localScale, thirdScale, 20*Time.deltaTime);
					}
	           	}
	           	else
	           	{
	           		clickState=-1;
	           		Ray ray00 = mCam.ScreenPointToRay (Input.mousePosition);
			        RaycastHit hit00;
			        // Hover growth applies only while isTouch is false, and a touch press sets it
			        // to true.
			        if(!isTouch && mCollider.Raycast (ray00, out hit00, 100f))
			        {
						transform.localScale =  Vector3.Lerp(transform.localScale, secondScale, 10*Time.deltaTime);
			        }
			        else if((transform.localScale - localScale).sqrMagnitude > 0.001f)
					{
						transform.localScale =  Vector3.Lerp(transform.localScale, localScale, 10*Time.deltaTime);
					}
					else
					{
						if(onceScale!=1)
							transform.localScale = localScale;
						onceScale=1;
					}
	           	}
			}
			yield return null;
		}
	}
}
