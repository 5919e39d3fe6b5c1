/*
 * Shows a numbered chest for one SuperMission, whose look follows the mission's state, and reacts
 * to clicks according to that state. Start launches a once-per-second loop that redraws only while
 * mCam is enabled. updateGUINow returns early unless the state changed since the last redraw. A
 * click in state 1 opens the mission dialog, reports a chestOpened event and accepts the mission.
 * State -1 does nothing, and other states show an animated info panel filled from the mission.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class GenericButton_mill : GenericButton
{
    public SuperMission mSuperMission;

    public int numMission;
    public TextMesh numText;

    public GameObject chestClose;
    public GameObject chestOpen;
    public GameObject chestOpenFix;
    public GameObject chestOpenComplete;

    public GameObject chestKey;

    public GameObject infoMode;

    /// <summary>
    /// Last drawn state; -10000 matches no state, so the first redraw always runs.
    /// </summary>
    int _lastState = -10000;

    public GameObject infoMode_p;

    public override void Start()
    {
        base.Start();

        gProgress = GameGlobal.GetInstance().gameProgress;

        StartCoroutine(updateGUIState());

        _lastState = -10000;

        infoMode_p = infoMode.transform.parent.gameObject;
    }

    public override void Clicked()
    {
        if (mSuperMission == null) return;

        // The panel is hidden first, so a click in state -1 or 1 leaves it closed.
        infoMode_p.active = false;

        if (mSuperMission.state == -1)
        {
            return;
        }

        if (mSuperMission.state == 1)
        {
            infoMode_p.active = false;
            StartCoroutine(((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).ShowSuperMissionDialog(mSuperMission));

            ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewEvento("chestOpened");
            mSuperMission.acceptMissionSend("");
        }
        else
        {
            infoMode_p.active = true;

            Animator mA = (Animator)infoMode.transform.parent.GetComponent(typeof(Animator));
            if (mA) mA.Play("appearText");

            ((infoModeMill)infoMode.GetComponent(typeof(infoModeMill))).FillInfo(mSuperMission);
        }

        // Redraws at once instead of waiting up to a second for the loop.
        updateGUINow();

        
    }

    public virtual IEnumerator updateGUIState()
    {
        while (true)
        {
            if (mCam.enabled) updateGUINow();

            yield return new WaitForSeconds(1);
        }
    }

    public virtual void updateGUINow()
    {
        if (mSuperMission == null) return;


        if (mSuperMission.state == _lastState) return;
        numText.text = ""+numMission;

        _lastState = mSuperMission.state;

        // Every chest part is hidden first, so a state outside -1, 0, 1, 2, 10 and 11 shows none
        // of them. States -1 and 0 look alike, as do 10 and 11.
        chestClose.active = false;
        chestOpen.active = false;
        chestOpenFix.active = false;
        chestOpenComplete.active = false;
        chestKey.active = false;

        if (mSuperMission.state == -1)
        {
            chestClose.active = true;
        }

        if (mSuperMission.state == 0)
        {
            chestClose.active = true;
        }

        if (mSuperMission.state == 1)
        {
            chestClose.active = true;
            chestKey.active = true;
        }

        if (mSuperMission.state == 2)
        {
            chestOpen.active = true;
            chestOpenFix.active = true;
        }


        if (mSuperMission.state == 10)
        {
            chestOpen.active = true;
            chestOpenComplete.active = true;
        }

        if (mSuperMission.state == 11)
        {
            chestOpen.active = true;
            chestOpenComplete.active = true;
        }

        ((Renderer)chestOpenComplete.GetComponent(typeof(Renderer))).material = mSuperMission.objectMatFixed;
        ((Renderer)chestOpenFix.GetComponent(typeof(Renderer))).material = mSuperMission.objectMatBroken;


    }

}
