using System;
using System.Collections;
using Boo.Lang.Runtime;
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
        while (!mScroll.isInitalized)
        {
            yield return (object)null;
        }
        mScroll.removeAllChilds();
        mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
        Debug.Log((object)mMissionManager.mActiveMissions.length);
        for (var i = 0; i < mMissionManager.mActiveMissions.length; i++)
        {
            object item = mMissionManager.mActiveMissions[i];
            if (!(item is SimpleMission))
            {
                item = RuntimeServices.Coerce(item, typeof(SimpleMission));
            }
            var mMission = (SimpleMission)item;
            AddMission(mMission);
        }
    }

    public virtual void AddMission(SimpleMission mMission)
    {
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
