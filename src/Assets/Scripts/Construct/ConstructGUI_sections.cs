/*
 * Runs the section tabs of the construction shop. Each tab handler shows its section in
 * scrollShop, moves the shared highlight under that button and starts lerpSection to ease it into
 * place. ConstructGUI calls section01Button_click whenever the screen opens. Section 4 must be
 * held for two seconds while a pop-up bar fills, and kidsTime carries the hold state between
 * coroutine runs. Section 5 leaves this scene for another one.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ConstructGUI_sections : MonoBehaviour
{
  	public ScrollView_shop scrollShop;
 
  	public GenericButton section01Button;
  	public GenericButton section02Button;
  	public GenericButton section03Button;
  	public GenericButton section04Button;
    public GenericButton section05Button;
    public GameObject hiHihlight;
    /// <summary>
    /// Local scale and x of the highlight under a button, captured in Start after it is parented to
    /// section01Button; lerpSection eases back to these after every reparent.
    /// </summary>
    private Vector3 h_localScale;
    private float h_localX;

	protected GameProgress gProgress;

	public GameObject kidsDialog;

    public Transform barraDialog;

    /// <summary>
    /// Hold timer in seconds for section 4. It is 0 when no prompt is pending and counts down from
    /// 1 during the grace period after an early release.
    /// </summary>
    private float kidsTime;


	// Use this for initialization

	public virtual void Start ()
	{
        hiHihlight.active = true;
        hiHihlight.transform.parent = section01Button.transform;

        h_localScale = hiHihlight.transform.localScale;
        h_localX = hiHihlight.transform.localPosition.x;

        gProgress = GameGlobal.GetInstance().gameProgress;

        initButtons();
	}

	public virtual void initButtons ()
	{                                                                  
        section01Button.clickDelegate = ((System.Action)System.Delegate.Combine(section01Button.clickDelegate, new System.Action(section01Button_click)));
        section02Button.clickDelegate = ((System.Action)System.Delegate.Combine(section02Button.clickDelegate, new System.Action(section02Button_click)));
        section03Button.clickDelegate = ((System.Action)System.Delegate.Combine(section03Button.clickDelegate, new System.Action(section03Button_click)));
        // Section 4 is hooked to start_clickDelegate instead of clickDelegate; its coroutine then
        // polls section04Button.isPressed to time the hold.
        section04Button.start_clickDelegate = ((System.Action)System.Delegate.Combine(section04Button.start_clickDelegate, new System.Action(section04Button_click)));
        section05Button.clickDelegate = ((System.Action)System.Delegate.Combine(section05Button.clickDelegate, new System.Action(section05Button_click)));
	}

	public virtual void disableButtons ()
	{
        section01Button.clickDelegate = ((System.Action)System.Delegate.RemoveAll(section01Button.clickDelegate, new System.Action(section01Button_click)));
        section02Button.clickDelegate = ((System.Action)System.Delegate.RemoveAll(section02Button.clickDelegate, new System.Action(section02Button_click)));
        section03Button.clickDelegate = ((System.Action)System.Delegate.RemoveAll(section03Button.clickDelegate, new System.Action(section03Button_click)));
        section04Button.start_clickDelegate = ((System.Action)System.Delegate.RemoveAll(section04Button.start_clickDelegate, new System.Action(section04Button_click)));
        section05Button.clickDelegate = ((System.Action)System.Delegate.RemoveAll(section05Button.clickDelegate, new System.Action(section05Button_click)));
    }

	public virtual void section01Button_click ()
	{
        kidsDialog.active = false;
        scrollShop.showSection01();

        hiHihlight.active = true;
        // Unity keeps the world position and scale when parent changes, so the highlight's local
        // values now hold its offset from the new button, which lerpSection removes.
        hiHihlight.transform.parent = section01Button.transform;
        StartCoroutine(lerpSection());
	}

	public virtual void section02Button_click ()
	{
        kidsDialog.active = false;
        
		scrollShop.showSection02();
        
        hiHihlight.active = true;
        hiHihlight.transform.parent = section02Button.transform;
        StartCoroutine(lerpSection());
	}

	public virtual void section03Button_click ()
	{
        kidsDialog.active = false;

        scrollShop.showSection03();

        hiHihlight.active = true;
        hiHihlight.transform.parent = section03Button.transform;
        StartCoroutine(lerpSection());
	}

    public virtual void section04Button_click()
    {
        StartCoroutine(kids_section04Button_click());
    }

    public virtual IEnumerator kids_section04Button_click()
    {
        Animator kidsAnimator = (Animator)kidsDialog.GetComponent(typeof(Animator));
        // kidsTime 0 means a fresh press: the dialog is switched off for one frame and on again
        // before PopUpShow plays, and the bar is emptied. A nonzero value means a press during the
        // grace countdown, so the timer restarts without replaying the pop-up.
        if (kidsTime == 0)
        {
            kidsDialog.active = false;
            yield return null;
            kidsDialog.active = true;
            kidsAnimator.Play("PopUpShow");

            barraDialog.localScale = new Vector3(0, barraDialog.localScale.y, barraDialog.localScale.z);
        }
        else kidsTime = 0;

        while (section04Button.isPressed)
        {
            
            // The bar's x scale is kidsTime / 2, so it fills from 0 to 1 over two seconds; after
            // 1.2 s it is 0.6.
            barraDialog.localScale = new Vector3(kidsTime / (float)2, barraDialog.localScale.y, barraDialog.localScale.z);

            kidsTime += Time.deltaTime;
            yield return null;
            if (kidsTime > 2)
            {
                break;
            }
        }


        // Only a hold longer than 2 seconds opens section 4; kidsTime then goes back to 0, so the
        // next press starts fresh.
        if (kidsTime > 2)
        {
            _section04Button_click();
            kidsAnimator.Play("UnShow");
            kidsTime = 0;
            yield break;
        }
        // On an early release the bar empties and kidsTime opens a 1-second window. A new press in
        // that window ends the loop without hiding the pop-up; otherwise kidsTime returns to 0 and
        // UnShow plays.
        barraDialog.localScale = new Vector3(0, barraDialog.localScale.y, barraDialog.localScale.z);
        kidsTime = 1;
        while (kidsTime > 0 && !(section04Button.isPressed))
        {
            kidsTime -= Time.deltaTime;
            yield return null;
        }
        if (!section04Button.isPressed)
        {
            kidsTime = 0;
            kidsAnimator.Play("UnShow");
        }
    }

    public virtual void section05Button_click()
    {
        Debug.Log("visit facebook city");
        // GameProgress's pause handler is called directly, and the loading camera enabled, before
        // Application.LoadLevel replaces the scene.
        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = true;

        Application.LoadLevel("test_cam04_server");

    }
            
    public virtual IEnumerator lerpSection()
    {
        // Each frame moves local y and scale deltaTime*20 of the way toward 0 and h_localScale; at
        // 60 fps that is a third, so y = 0.9 becomes 0.6.
        while (Mathf.Abs(hiHihlight.transform.localPosition.y) > 0.05f)
        {
            yield return null;
            hiHihlight.transform.localPosition = new Vector3(hiHihlight.transform.localPosition.x, Mathf.Lerp(hiHihlight.transform.localPosition.y, 0, Time.deltaTime * 20), hiHihlight.transform.localPosition.z);
            hiHihlight.transform.localScale = Vector3.Lerp(hiHihlight.transform.localScale, h_localScale, Time.deltaTime * 20);
        }
        // Once |y| is within 0.05 the values are snapped, and x, which is not eased, jumps to
        // h_localX.
        hiHihlight.transform.localPosition = new Vector3(hiHihlight.transform.localPosition.x, 0, hiHihlight.transform.localPosition.z);
        hiHihlight.transform.localScale = h_localScale;
        hiHihlight.transform.localPosition = new Vector3(h_localX, hiHihlight.transform.localPosition.y, hiHihlight.transform.localPosition.z);
    }

    public virtual void _section04Button_click()
    {
        scrollShop.showSection04();
        hiHihlight.active = true;
        hiHihlight.transform.parent = section04Button.transform;
        StartCoroutine(lerpSection());
    }
	public virtual void Main ()
	{
	}
}
