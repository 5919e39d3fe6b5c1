/*
 * Manages a scroll view of friend tiers. Start waits for mScroll to initialize, empties it and
 * installs the update callback. addFriend clones tier, stores the given name and id on its
 * FacebookTier, calls UpdateServerInfo and adds the clone through __addChild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ScrollView_facebook : MonoBehaviour
{
    public GameObject tier;
    public ScrollView mScroll;

    public virtual IEnumerator Start()
    {
        while (!mScroll.isInitalized) { yield return null; }
        mScroll.removeAllChilds();
        mScroll.updateDelegate = mUpdateScroll;
        showSection01();
        yield break;
    }

    public virtual void showSection01()
    {
        mScroll.disableAllChilds();
    }

    public virtual void mUpdateScroll()
    {
        // Marks the scroll as ready each time it asks for an update.
        mScroll.updateIsReady = true;
    }

    public virtual void clearScroll()
    {
        mScroll.disableAllChilds();
    }

    public virtual void addFriend(string mName, string mId)
    {
        var newTier = (GameObject)Instantiate(tier, tier.transform.position, tier.transform.rotation);
        var facebookTier = (FacebookTier)newTier.GetComponent(typeof(FacebookTier));
        facebookTier.f_id = mId;
        facebookTier.f_name = mName;
        facebookTier.UpdateServerInfo();
        mScroll.__addChild(newTier);
    }

    public virtual void Main()
    {
    }
}
