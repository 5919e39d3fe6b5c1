/*
 * Handles the mill view's back button and the parent object of its info panel. Start caches the
 * TransNegro component and game progress, then after 0.1 seconds takes infoMode's parent and hides
 * it. A back click hides the info panel and unregisters its own handler. While the transition
 * reports black, it switches from millCam to the in-game and in-game GUI cameras. After the
 * transition clears, it registers InGameGUI's buttons again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MillGUI : MonoBehaviour
{
    public GenericButton backButton;
    private TransNegro mTrans;
    public Camera millCam;
    public Camera inGameCam;
    public Camera imGameGUICam;
    public GameObject infoMode;
    public GameObject infoMode_p;
    protected GameProgress gProgress;

    public virtual IEnumerator Start()
    {
        mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
        gProgress = GameGlobal.GetInstance().gameProgress;
        yield return new WaitForSeconds(0.1f);
        infoMode_p = infoMode.transform.parent.gameObject;
        infoMode_p.active = false;
    }

    public virtual void backButton_click()
    {
        StartCoroutine_Auto(_backButton_click());
    }

    public virtual void unShowInfo()
    {
        infoMode_p.active = false;
    }

    public virtual void initButtons()
    {
        backButton.clickDelegate += backButton_click;
    }

    public virtual void disableButtons()
    {
        backButton.clickDelegate -= backButton_click;
    }

    public virtual IEnumerator _backButton_click()
    {
        Debug.Log("Click back");
        infoMode_p.active = false;
        // Removing the handler first keeps repeated clicks from starting this coroutine again
        // while the transition runs.
        disableButtons();
        StartCoroutine_Auto(mTrans.NormalToBlackToNormal());
        while (!mTrans.isBlack) { yield return null; }
        millCam.enabled = false;
        inGameCam.enabled = true;
        imGameGUICam.enabled = true;
        gProgress.currentPopUpLevel = 2;
        gProgress.currentPopUpLevel = 1;
        while (mTrans.isBlack) { yield return null; }
        ((InGameGUI)imGameGUICam.transform.GetComponent(typeof(InGameGUI))).initButtons();
        yield break;
    }

    public virtual void Main()
    {
    }
}
