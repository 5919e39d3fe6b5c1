/*
 * Detects a tap on an XP reward pickup and collects it together with nearby pickups. showMenu,
 * called from Update, uses the same press, hold and release rules as the mission tap handling:
 * layer mask 2048, a release within 0.3 seconds on the same XP_Reward, and less than about 141
 * pixels of movement. Here the XP_Reward sits on the parent of the hit collider, and the parked
 * value for currentPopUpLevel is 999. An accepted tap turns off the pickup's collider, triggers
 * its neighbours through findOtherXP, then starts clickOnMeNow on the tapped pickup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ClickXP : MonoBehaviour
{
    private Camera mCam;
    protected GameProgress gProgress;
    private MoveObject mObject;
    /// <summary>
    /// -1 is idle, 0 means pressed on a pickup, and 1 means a tap was accepted.
    /// </summary>
    private float clickState;
    private float mTime;
    private Vector2 touchPos;
    private XP_Reward mXP;
    private int lastPopUpLevel;
    
    // Constructor
    public ClickXP()
    {
        clickState = -1f;
    }
    
    // Start method
    public virtual void Start()
    {
        gProgress = GameGlobal.GetInstance().gameProgress;
        mObject = (MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject));
        mCam = (Camera)this.transform.GetChild(0).GetComponent(typeof(Camera));
        // Starts with no pickup pressed.
        mXP = null;
    }
    
    // Update method
    public virtual void Update()
    {
        showMenu();
    }
    
    // normalPopUpLevel coroutine
    public virtual IEnumerator normalPopUpLevel()
    {
        yield return new WaitForSeconds(0.7f);
        // Gives the level back only if it is still the 999 set on press.
        if (gProgress.currentPopUpLevel == 999)
        {
            Debug.Log("devolver popUpLevel " + this.lastPopUpLevel);
            gProgress.currentPopUpLevel = this.lastPopUpLevel;
        }
    }
    
    // showMenu method
    public virtual void showMenu()
    {
        if (mCam.enabled && mObject.inEditMode != true && mObject.inInfoMode != true && Input.touchCount <= 1)
        {
            if (Input.GetMouseButtonUp(0))
            {
                var ray = mCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hit = Physics.RaycastAll(ray, 100f, 2048);
                
                for (int loopIdx = 0; loopIdx < hit.Length; loopIdx++)
                {
                    // Hits are on colliders of a child object, so the XP_Reward is looked up on
                    // the collider's parent.
                    if (hit[loopIdx].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)) &&
                        (this.clickState == 0) && (!(this.mTime >= 0.3f)) &&
                        (this.mXP == hit[loopIdx].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward))))
                    {
                        // Same tap rule: under 20000 squared pixels of movement, a saved level of
                        // 0 or 1, and the level still at 999.
                        if ((!((this.touchPos - ((Vector2)Input.mousePosition)).sqrMagnitude >= 20000f)) &&
                            (this.lastPopUpLevel <= 1) && (gProgress.currentPopUpLevel == 999))
                        {
                            this.clickState = 1f;
                        }
                    }
                }
                
                // Started on every release, so the parked level returns within 0.7 seconds even
                // when no tap is accepted.
                StartCoroutine(normalPopUpLevel());
            }
            else if (Input.GetMouseButtonDown(0))
            {
                var ray2 = mCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hit2 = Physics.RaycastAll(ray2, 100f, 2048);
                
                for (int loopIdx = 0; loopIdx < hit2.Length; loopIdx++)
                {
                    if (hit2[loopIdx].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)))
                    {
                        this.mTime = 0f;
                        this.clickState = 0f;
                        this.mXP = (XP_Reward)hit2[loopIdx].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward));
                        this.touchPos = ((Vector2)Input.mousePosition);
                        
                        // A level of 500 parked by ClickReadyMission is below 999, so it would be
                        // saved as lastPopUpLevel and then fail the 0-or-1 check on release.
                        if ((gProgress.currentPopUpLevel != 999) && (gProgress.currentPopUpLevel < 999))
                        {
                            this.lastPopUpLevel = gProgress.currentPopUpLevel;
                            gProgress.currentPopUpLevel = 999;
                            StartCoroutine(normalPopUpLevel());
                        }
                    }
                }
            }
            else if (Input.GetMouseButton(0))
            {
                this.mTime += Time.deltaTime;
            }
            else
            {
                this.clickState = -1f;
                this.mTime = 0f;
            }
        }
        
        if (this.clickState == 1f)
        {
            this.clickState = -1f;
            // The tapped pickup's collider is turned off before findOtherXP runs, so the overlap
            // query no longer returns that collider.
            this.mXP.mCollider.enabled = false;
            
            findOtherXP(this.mXP.transform.position);
            StartCoroutine(this.mXP.clickOnMeNow());
            
            this.mXP = null;
        }
    }
    
    // unShowText coroutine
    public virtual IEnumerator unShowText(Transform _mText)
    {
        // After one second, shrinks the given transform over one second of frames. Each frame
        // moves the scale a fraction deltaTime*10 of the way to zero, about 0.17 at 60 fps, so it
        // nears zero without reaching an exact end value.
        yield return new WaitForSeconds(1f);
        float mTime = 0f;
        while (mTime < 1f)
        {
            _mText.localScale = Vector3.Lerp(_mText.localScale, Vector3.zero, Time.deltaTime * 10f);
            mTime += Time.deltaTime;
            yield return null;
        }
    }
    
    // autoDestroy coroutine
    public virtual IEnumerator autoDestroy(GameObject _mObject)
    {
        // Destroys the given object two seconds after the coroutine starts.
        yield return new WaitForSeconds(2f);
        UnityEngine.Object.Destroy(_mObject);
    }
    
    // findOtherXP method
    public virtual void findOtherXP(Vector3 center)
    {
        // Gathers colliders within 10 units of the tapped pickup on the same layer mask.
        Collider[] hit = Physics.OverlapSphere(center, 10f, 2048);
        
        for (int i = 0; i < hit.Length; i++)
        {
            // Skips the tapped pickup itself and any parent that also carries an Obj_Reward, then
            // starts clickOnMeNow on each remaining XP_Reward.
            if ((hit[i].transform.parent.gameObject != this.mXP.gameObject) &&
                (((Obj_Reward)hit[i].transform.parent.GetComponent(typeof(Obj_Reward))) == null))
            {
                StartCoroutine(((XP_Reward)hit[i].transform.parent.GetComponent(typeof(XP_Reward))).clickOnMeNow());
            }
        }
    }
}
