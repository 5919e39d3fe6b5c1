/*
 * Runs a screen with three buttons. The back and city buttons fade the screen through black, then
 * restore a saved game or load the "test_cam04" level. The featured button starts a server
 * featured-data load and switches cameras to the in-game GUI. Start finds the fade component by
 * tag, caches the game progress and wires the click handlers. Each click coroutine unhooks every
 * handler first, so further clicks during the fade do nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FacebookGUI : MonoBehaviour
{
    public GenericButton backButton;
    public GenericButton mCityButton;
    public GenericButton featuredButton;

    private TransNegro mTrans;
    public Camera constructCam;
    public Camera imGameGUICam;

    protected GameProgress gProgress;

    public FacebookGUI() { }

    public virtual void Start()
    {
        mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
        // initButtons must run after gProgress is set, and it adds handlers each time it is
        // called.
        gProgress = GameGlobal.GetInstance().gameProgress; initButtons();
        Time.timeScale = 1; gProgress.loadingCam.enabled = false;
    }

    public virtual void backButton_click()
    {
        StartCoroutine(_backButton_click());
    }

    public virtual void initButtons()
    {
        backButton.clickDelegate += backButton_click;
        mCityButton.clickDelegate += backButton_click;
        featuredButton.clickDelegate += featuredButton_click;
    }

    public virtual void disableButtons()
    {
        // RemoveAll with a fresh delegate of the same method removes every copy, including
        // duplicates left by repeated initButtons calls.
        backButton.clickDelegate = (System.Action)Delegate.RemoveAll(backButton.clickDelegate, new System.Action(backButton_click));
        mCityButton.clickDelegate = (System.Action)Delegate.RemoveAll(mCityButton.clickDelegate, new System.Action(backButton_click));
        featuredButton.clickDelegate = (System.Action)Delegate.RemoveAll(featuredButton.clickDelegate, new System.Action(featuredButton_click));
    }

    public virtual IEnumerator _backButton_click()
    {
        Debug.Log("Click back");

        mCityButton.transform.collider.enabled = false;
        backButton.transform.collider.enabled = false;
        disableButtons();

        StartCoroutine(mTrans.NormalToBlackToNormal());
        // Polls once per frame until the fade reaches full black, so the loading camera appears
        // while the screen is hidden.
        while (!mTrans.isBlack) {
            yield return null;
        }

        gProgress.loadingCam.enabled = true;
        gProgress.currentPopUpLevel = 1;

        // Waits for the fade to clear before loading, so the scene change follows the full
        // transition.
        while (mTrans.isBlack) {
            yield return null;
        }
        string levelData = PlayerPrefs.GetString("SavedGame", string.Empty);
        // Any non-empty "SavedGame" preference counts as a saved game, and an empty one loads the
        // fixed level.
        if (!string.IsNullOrEmpty(levelData)) {
            gProgress.LoadScene();
        } else {
            gProgress.loadingCam.enabled = true;
            Application.LoadLevel("test_cam04");
        }
    }

    public virtual void featuredButton_click()
    {
        StartCoroutine(_featuredButton_click());
    }

    public virtual IEnumerator _featuredButton_click()
    {
        gProgress = GameGlobal.GetInstance().gameProgress;
        gProgress.loadData_server_featured();
        disableButtons();
        gProgress.currentPopUpLevel = 1000;

        TransNegro mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));

        StartCoroutine(mTrans.NormalToBlackToNormal());
        while (!mTrans.isBlack) {
            yield return null;
        }

        ((Camera)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(Camera))).enabled = false;
        ((Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera))).enabled = true;
        imGameGUICam.enabled = true;

        // waitLoading is started but not awaited, so currentPopUpLevel returns from 1000 to 1 in
        // the same frame.
        StartCoroutine(((InGameGUI_server)(imGameGUICam.GetComponent(typeof(InGameGUI_server)))).waitLoading());

        gProgress.currentPopUpLevel = 1;
    }

    public virtual void Main() { }
}
