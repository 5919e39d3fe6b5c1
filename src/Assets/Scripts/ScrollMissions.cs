/*
 * Fills a scroll view with one entry per active mission. InitScrollList waits until the scroll
 * view is initialized, clears it, finds the mission manager by tag and passes each active mission
 * to AddMission, which clones a template entry into the list and has it show that mission.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ScrollMissions : MonoBehaviour
{
    public ScrollView mScroll;
    public GameObject tierGeneric;
    private MissionManager mMissionManager;

    public virtual void Start()
    {
    }

    public virtual IEnumerator InitScrollList()
    {
        // Yields one frame per pass, so this only works when started as a coroutine.
        while (!mScroll.isInitalized)
        {
            yield return null;
        }
        mScroll.removeAllChilds();
        mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
        Debug.Log(mMissionManager.mActiveMissions.length);
        for (var i = 0; i < mMissionManager.mActiveMissions.length; i++)
        {
            AddMission((SimpleMission)mMissionManager.mActiveMissions[i]);
        }
    }

    public virtual void AddMission(SimpleMission mMission)
    {
        // The clone takes the template's position and rotation before the scroll view adopts it as
        // a child.
        GameObject tier = (GameObject)Instantiate(tierGeneric, tierGeneric.transform.position, tierGeneric.transform.rotation);
        mScroll.addChild(tier);
        ((showMissionInfo)tier.GetComponent(typeof(showMissionInfo))).FillInfo(mMission);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
