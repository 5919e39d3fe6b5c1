/*
 * Fills mScroll with one tier per super mission, once the scroll view reports it is initialized
 * and two further seconds have passed. Each copy of genericTier gets the mission at the same index
 * from MissionManager's mSuperMissions and refreshes its display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ScrollView_Mill : MonoBehaviour
{
    public GameObject genericTier;
    public int numSuperMissions;
    public ScrollView mScroll;

    public ScrollView_Mill()
    {
        numSuperMissions = 20;
    }

    public virtual IEnumerator Start()
    {
        while (!mScroll.isInitalized) { yield return null; }
        yield return new WaitForSeconds(2f);
        mScroll.removeAllChilds();
        mScroll.updateDelegate = mUpdateScroll;
        var i = 0;
        // mSuperMissions needs at least numSuperMissions entries, 20 by default, since i runs from
        // 0 to numSuperMissions - 1.
        while (i < numSuperMissions)
        {
            var newTier = (GameObject)Instantiate(genericTier, genericTier.transform.position, genericTier.transform.rotation);
            mScroll.addChild(newTier);
            mScroll.forceInitPos();
            var genericButton = (GenericButton_mill)newTier.GetComponent(typeof(GenericButton_mill));
            genericButton.mSuperMission = ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).mSuperMissions[i];
            genericButton.numMission = genericButton.mSuperMission.numMission;
            genericButton.updateGUINow();
            i++;
        }
    }

    public virtual void mUpdateScroll()
    {
        mScroll.updateIsReady = true;
    }

    public virtual void Main()
    {
    }
}
