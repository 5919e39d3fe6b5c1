/*
 * Fills the level-up display each time it is enabled, using gameProgress.currentLevel as the index
 * into the reward arrays and mUnlockLevels. It then restarts its animation after a short delay. Up
 * to three item slots are shown, one per entry in that level's info array, and any entries beyond
 * the third are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class LevelUpGUI : MonoBehaviour
{
    public TextMesh levelUpText;
    public TextMesh softMText;
    public TextMesh hardMText;
    public Renderer item01;
    public Renderer item02;
    public Renderer item03;
    public GameObject locked01;
    public GameObject locked02;
    public GameObject locked03;
    public Animation mAnimation;
    public mLevel[] mUnlockLevels;
    protected GameProgress gProgress;

    public virtual void OnEnable()
    {
        gProgress = GameGlobal.GetInstance().gameProgress;
        levelUpText.text = gProgress.currentLevel.ToString();
        // currentLevel must be a valid index into hardMoneReward, softMoneReward and
        // mUnlockLevels; the reward text gets a leading plus sign, e.g. 50 becomes "+50".
        hardMText.text = "+" + gProgress.hardMoneReward[gProgress.currentLevel];
        softMText.text = "+" + gProgress.softMoneReward[gProgress.currentLevel];
        // All slots are hidden first so that slots shown for an earlier level with more items do
        // not stay visible; e.g. with two info entries only slots 1 and 2 are shown.
        item01.enabled = false;
        item02.enabled = false;
        item03.enabled = false;
        locked01.active = false;
        locked02.active = false;
        locked03.active = false;
        if (mUnlockLevels[gProgress.currentLevel].info.Length >= 1)
        {
            locked01.active = true;
            item01.enabled = true;
            item01.material.SetTexture("_MainTex", mUnlockLevels[gProgress.currentLevel].info[0].mGuiTexture);
        }
        if (mUnlockLevels[gProgress.currentLevel].info.Length >= 2)
        {
            locked02.active = true;
            item02.enabled = true;
            item02.material.SetTexture("_MainTex", mUnlockLevels[gProgress.currentLevel].info[1].mGuiTexture);
        }
        if (mUnlockLevels[gProgress.currentLevel].info.Length >= 3)
        {
            locked03.active = true;
            item03.enabled = true;
            item03.material.SetTexture("_MainTex", mUnlockLevels[gProgress.currentLevel].info[2].mGuiTexture);
        }
        StartCoroutine_Auto(startAnim());
    }

    public virtual IEnumerator startAnim()
    {
        mAnimation.gameObject.active = false;
        yield return new WaitForSeconds(0.5f);
        mAnimation.gameObject.active = true;
        mAnimation.Play("Level_Up_Main");
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
