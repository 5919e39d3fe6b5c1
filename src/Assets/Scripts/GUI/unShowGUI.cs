// Level-up helper on the InGameGUI object: hides the play menu and brings it back, and pops the level-up panel in.
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class unShowGUI : MonoBehaviour
{
	bool shown = true;

	public virtual IEnumerator showMenu()
	{
		shown = !shown;
		((InGameGUI)GetComponent(typeof(InGameGUI))).playModeObj.active = shown;
		yield break;
	}

	public virtual IEnumerator levelUpEffect()
	{
		Transform mPanel = ((InGameGUI)GetComponent(typeof(InGameGUI))).LevelUpModeObj.transform;
		Vector3 mScale = mPanel.localScale;
		float mTime = 0;
		while (mTime < 0.3f)
		{
			mPanel.localScale = mScale * (mTime / 0.3f);
			mTime += Time.deltaTime;
			yield return null;
		}
		mPanel.localScale = mScale;
	}
}
