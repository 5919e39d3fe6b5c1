/*
 * Waits until the ScrollView has finished Start, then makes mUpdateScroll its refresh callback and
 * replaces its children with the tiers array. OnEnable reruns this until one run has completed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class exampleScrollView : MonoBehaviour {
	public GameObject[] tiers;
	public ScrollView mScroll;
    bool started;

	public virtual IEnumerator Start() {
		if(started) yield break;
	    while(!mScroll.isInitalized) yield return null;

        mScroll.updateDelegate = new System.Action(this.mUpdateScroll);
		mScroll.removeAllChilds();
		int index = 0;
		
		for (; index < tiers.Length; index++)
		{
			mScroll.addChild(tiers[index]);
		}
		started = true;
		yield break;
	}
	
	public virtual void OnEnable() {
        StartCoroutine(Start());
    }
	
	public virtual void mUpdateScroll() {
        // Marks the refresh finished at once, so goToPullPosition returns straight to the top.
        mScroll.updateIsReady = true;
    }
	
	public virtual void Main() {}
}
