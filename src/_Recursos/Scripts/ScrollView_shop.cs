/*
 * Switches a scroll view among four fixed sets of shop tiers. Start waits until mScroll is
 * initialized, empties it, installs the update callback and shows the first set. Each showSection
 * call disables the children currently in the scroll. It then adds that section's existing tier
 * objects one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScrollView_shop : MonoBehaviour
{
    public GameObject[] tiersS1;
    public GameObject[] tiersS2;
    public GameObject[] tiersS3;
    public GameObject[] tiersS4;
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
        foreach (GameObject tier in tiersS1)
        {
            // The tiers are added as they are, not cloned, and forceInitPos is called after each
            // addition.
            mScroll.addChild(tier);
            mScroll.forceInitPos();
        }
    }

    public virtual void showSection02()
    {
        mScroll.disableAllChilds();
        foreach (GameObject tier in tiersS2)
        {
            mScroll.addChild(tier);
            mScroll.forceInitPos();
        }
    }

    public virtual void showSection03()
    {
        mScroll.disableAllChilds();
        foreach (GameObject tier in tiersS3)
        {
            mScroll.addChild(tier);
            mScroll.forceInitPos();
        }
    }

    public virtual void showSection04()
    {
        mScroll.disableAllChilds();
        foreach (GameObject tier in tiersS4)
        {
            mScroll.addChild(tier);
            mScroll.forceInitPos();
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
