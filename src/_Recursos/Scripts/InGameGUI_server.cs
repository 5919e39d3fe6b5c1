/*
 * Handles an exit button and a set of loading objects. waitLoading registers the click handler,
 * then waits for gameProgress.serverLoading to turn on and then off again before hiding
 * loadingObjects. A click disables the button's collider and starts a TransNegro transition. While
 * that transition reports black, the code enables the loading camera and sets the popup level to
 * 1. Once it clears, a non-empty SavedGame pref leads to gProgress.LoadScene; otherwise the
 * test_cam04 level is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class InGameGUI_server : MonoBehaviour
{
    public GenericButton exitButton;
    public GameObject loadingObjects;

    public virtual void Start()
    {
    }

    public virtual void initButtons()
    {
        exitButton.clickDelegate += exitButton_click;
    }

    public virtual void disableButtons()
    {
        exitButton.clickDelegate -= exitButton_click;
    }

    public virtual IEnumerator waitLoading()
    {
        initButtons();
        var gProgress = GameGlobal.GetInstance().gameProgress;
        // Both loops are needed, because if loading has not started yet the second loop alone
        // would exit at once.
        while (!gProgress.serverLoading) { yield return null; }
        while (gProgress.serverLoading) { yield return null; }
        loadingObjects.active = false;
        yield break;
    }

    public virtual void exitButton_click()
    {
        StartCoroutine_Auto(_exitButton_click());
    }

    public virtual IEnumerator _exitButton_click()
    {
        Debug.Log("Click back");
        var mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
        var gProgress = GameGlobal.GetInstance().gameProgress;
        exitButton.transform.collider.enabled = false;
        StartCoroutine_Auto(mTrans.NormalToBlackToNormal());
        while (!mTrans.isBlack) { yield return null; }
        gProgress.loadingCam.enabled = true;
        gProgress.currentPopUpLevel = 1;
        while (mTrans.isBlack) { yield return null; }
        var levelData = PlayerPrefs.GetString("SavedGame", string.Empty);
        if (!string.IsNullOrEmpty(levelData))
        {
            gProgress.LoadScene();
            yield break;
        }
        gProgress.loadingCam.enabled = true;
        Application.LoadLevel("test_cam04");
        yield break;
    }

    public virtual void Main()
    {
    }
}
