/*
 * Runs the quest list screen, keeping the player's inhabitants, money and level texts current, and
 * returns to the game view. OnEnable starts a loop that refreshes those texts once a second while
 * the quest camera is on. It also hooks up the back button after a one-second delay. A back click
 * unhooks the button and fades to black. It swaps the quest camera for the game cameras and, once
 * the fade clears, re-arms the in-game buttons and deactivates the quest list object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestListGUI : MonoBehaviour
{
	public GenericButton backButton;

	private TransNegro mTrans;

	public Camera questCam;

	public Camera inGameCam;

	public Camera imGameGUICam;

	public ScrollMissions mScrollManager;

	public TextMesh inhabitantsText;

	public TextMesh softMoneyText;

	public TextMesh hardMoneyText;

	public TextMesh levelText;

	protected GameProgress gProgress;

	public virtual void Start()
	{
		mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		gProgress = GameGlobal.GetInstance().gameProgress;
	}

	/// <summary>
	/// Runs for as long as the object stays active, since Unity stops its coroutines when the
	/// object is deactivated.
	/// </summary>
	public virtual IEnumerator updateTexts()
	{
		while (true)
		{
			if (questCam.enabled)
			{
				// Each text's first child holds a second TextMesh that gets the same string.
				inhabitantsText.text = gProgress.freeInhabitants + "/" + gProgress.totalInhabitants;
				((TextMesh)inhabitantsText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = inhabitantsText.text;
				softMoneyText.text = gProgress.soft_money.ToString();
				((TextMesh)softMoneyText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = softMoneyText.text;
				hardMoneyText.text = gProgress.hard_money.ToString();
				((TextMesh)hardMoneyText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = hardMoneyText.text;
				levelText.text = GameGlobal.GetInstance().mTranslate.translate("Level") + " " + gProgress.getLevel();
				((TextMesh)levelText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = levelText.text;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public virtual void OnEnable()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		StartCoroutine(updateTexts());
		StartCoroutine(_initButtons());
	}

	public virtual void backButton_click()
	{
		StartCoroutine(_backButton_click());
	}

	public virtual void initScroll()
	{
		StartCoroutine(mScrollManager.InitScrollList());
	}

	/// <summary>
	/// The one-second wait keeps the back button inactive briefly after the screen opens.
	/// </summary>
	public virtual IEnumerator _initButtons()
	{
		yield return new WaitForSeconds(1f);
		initButtons();
	}

	public virtual void initButtons()
	{
		backButton.clickDelegate += backButton_click;
	}

	public virtual void disableButtons()
	{
		// RemoveAll drops every copy of the handler, including any added by earlier OnEnable
		// calls.
		backButton.clickDelegate = (System.Action)Delegate.RemoveAll(backButton.clickDelegate, new System.Action(backButton_click));
	}

	public virtual IEnumerator _backButton_click()
	{
		Debug.Log("Click back");
		disableButtons();
		StartCoroutine(mTrans.NormalToBlackToNormal());
		// The cameras are swapped only while the screen is fully black, so the switch is never
		// visible.
		while (!mTrans.isBlack)
		{
			yield return null;
		}
		questCam.enabled = false;
		inGameCam.enabled = true;
		imGameGUICam.enabled = true;
		gProgress.currentPopUpLevel = 2;
		gProgress.currentPopUpLevel = 1;
		while (mTrans.isBlack)
		{
			yield return null;
		}
		((InGameGUI)imGameGUICam.transform.GetComponent(typeof(InGameGUI))).initButtons();
		MissionManager mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
		mMissionManager.questList.active = false;
	}
}
