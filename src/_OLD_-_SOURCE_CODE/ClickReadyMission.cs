/*
 * Detects a tap on a mission marker in the scene. It then either opens that mission's window or,
 * for a finished mission, pays out its rewards and removes the marker. Each frame Update calls
 * showMenu, which reads the mouse button state, raycasts from the child camera with layer mask 16,
 * and tracks one press through clickState, mTime and touchPos. While a press is in progress, the
 * shared GameProgress.currentPopUpLevel is parked at 500 and the earlier level is kept in
 * lastPopUpLevel. normalPopUpLevel gives that level back 0.7 seconds later if it is still 500.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ClickReadyMission : MonoBehaviour
{
    private Camera mCam;
    protected GameProgress gProgress;
    private MoveObject mObject;
    /// <summary>
    /// Tap state: -1 is idle, 0 means pressed on a marker, and 1 means a tap was accepted and waits
    /// to be handled at the end of showMenu.
    /// </summary>
    private float clickState;
    /// <summary>
    /// Seconds the button has been held since the press on a marker; a release at 0.3 or more is
    /// not a tap.
    /// </summary>
    private float mTime;
    private Vector2 touchPos;
    private readyMission mReadyMission;
    /// <summary>
    /// Pop-up level saved on press, restored on an accepted tap or by normalPopUpLevel.
    /// </summary>
    private int lastPopUpLevel;
    
    // Constructor
    public ClickReadyMission()
    {
        clickState = -1f;
    }
    
    // Start method
    public virtual void Start()
    {
        gProgress = GameGlobal.GetInstance().gameProgress;
        mObject = (MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject));
        // The camera is taken from the first child of this object, so that child must carry a
        // Camera.
        mCam = (Camera)this.transform.GetChild(0).GetComponent(typeof(Camera));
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
        // Restores only if the level is still the 500 set on press, so a level changed by other
        // code in the meantime is kept.
        if (gProgress.currentPopUpLevel == 500)
        {
            Debug.Log("devolver popUpLevel " + this.lastPopUpLevel);
            gProgress.currentPopUpLevel = this.lastPopUpLevel;
        }
    }
    
    // showMenu method
    public virtual void showMenu()
    {
        // Input is ignored while the camera is off, edit or info mode is on, or two or more
        // fingers are down, but a tap already accepted is still handled below.
        if (mCam.enabled && !mObject.inEditMode && !mObject.inInfoMode && Input.touchCount <= 1)
        {
            if (Input.GetMouseButtonUp(0))
            {
                var ray = mCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hit = Physics.RaycastAll(ray, 100f, 16);
                
                for (int loopIdx = 0; loopIdx < hit.Length; loopIdx++)
                {
                    // A tap needs the release to hit the same readyMission that was pressed, in
                    // state 0, within 0.3 seconds of holding.
                    if (hit[loopIdx].collider.transform.gameObject.GetComponent(typeof(readyMission)) &&
                        (this.clickState == 0) && (!(this.mTime >= 0.3f)) &&
                        (this.mReadyMission == hit[loopIdx].collider.transform.gameObject.GetComponent(typeof(readyMission))))
                    {
                        // The pointer must move less than the square root of 20000, about 141
                        // pixels, and the level before the press must have been 0 or 1; a press at
                        // (100,100) released at (200,180) gives 10000+6400=16400, still a tap.
                        if ((!((this.touchPos - ((Vector2)Input.mousePosition)).sqrMagnitude >= 20000f)) &&
                            (this.lastPopUpLevel <= 1) && (gProgress.currentPopUpLevel == 500))
                        {
                            this.clickState = 1f;
                        }
                    }
                }
                
                // Started on every release, hit or not, so the parked level is given back within
                // 0.7 seconds even when no tap is accepted.
                StartCoroutine(normalPopUpLevel());
            }
            else if (Input.GetMouseButtonDown(0))
            {
                var ray2 = mCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hit2 = Physics.RaycastAll(ray2, 100f, 16);
                
                for (int loopIdx = 0; loopIdx < hit2.Length; loopIdx++)
                {
                    // If several hits carry a readyMission, the last one in the array becomes the
                    // pressed marker.
                    if (hit2[loopIdx].collider.transform.gameObject.GetComponent(typeof(readyMission)))
                    {
                        this.mTime = 0f;
                        this.clickState = 0f;
                        this.mReadyMission = (readyMission)hit2[loopIdx].collider.transform.gameObject.GetComponent(typeof(readyMission));
                        this.touchPos = ((Vector2)Input.mousePosition);
                        
                        // Only levels below 500 are parked; a level of 500 or more, such as the
                        // 999 set by ClickXP, is left unchanged and lastPopUpLevel keeps its older
                        // value.
                        if ((gProgress.currentPopUpLevel != 500) && (gProgress.currentPopUpLevel < 500))
                        {
                            this.lastPopUpLevel = gProgress.currentPopUpLevel;
                            gProgress.currentPopUpLevel = 500;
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
                // No button held, so any half-finished press is dropped.
                this.clickState = -1f;
                this.mTime = 0f;
            }
        }
        
        // Runs outside the input guard, so an accepted tap is acted on in the same frame it was
        // detected.
        if (this.clickState == 1f)
        {
            this.clickState = -1f;
            gProgress.currentPopUpLevel = this.lastPopUpLevel;
            
            if (!(this.mReadyMission.finished))
            {
                Debug.Log("click on PJ with mission " + this.mReadyMission.mMission.pj_name);
                StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).showGUIMission(this.mReadyMission.mMission));
            }
            else
            {
                // Missions done
                ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewMissions(this.mReadyMission.mMission.pj_owned, this.mReadyMission.mMission.numMission + 1);
                
                // Each reward is spawned at the first child of the marker's mPJ, and only when its
                // amount is positive.
                if (this.mReadyMission.mMission.softReward > 0)
                    gProgress.spawnSoftMoney(this.mReadyMission.mPJ.transform.GetChild(0), this.mReadyMission.mMission.softReward, false);
                if (this.mReadyMission.mMission.hardReward > 0)
                    gProgress.spawnHardMoney(this.mReadyMission.mPJ.transform.GetChild(0), this.mReadyMission.mMission.hardReward, false);
                if (this.mReadyMission.mMission.expReward > 0)
                    gProgress.spawnExperience(this.mReadyMission.mPJ.transform.GetChild(0), this.mReadyMission.mMission.expReward, false);
                
                this.mReadyMission.mMission.missionRewarded();
                // The marker object is destroyed after missionRewarded has been called on its
                // mission.
                UnityEngine.Object.Destroy(this.mReadyMission.gameObject);
            }
            
            // Cleared so the next press must pick a marker afresh.
            this.mReadyMission = null;
        }
    }
}
