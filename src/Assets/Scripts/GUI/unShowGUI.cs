// Level-up helper on the InGameGUI object: brings the play menu back on screen and pops the level-up panel in.
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class unShowGUI : MonoBehaviour
{
	public virtual IEnumerator showMenu()
	{
		((InGameGUI)GetComponent(typeof(InGameGUI))).playModeObj.active = true;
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
