/*
 * Shows one mission in the quest list: its character icon, translated description, rewards and a
 * kind-specific picture and progress line. FillInfo does all the setup. Its kind checks are
 * separate if statements, and each matching kind sets the picture and the completedAmount text.
 * Send-character missions also start a per-frame countdown and show a button that spends hard
 * money to finish the wait at once. Some pictures are read from a building or plantation prefab
 * that is created and destroyed on the spot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class showMissionInfo : MonoBehaviour
{
	public Material[] pj_materials;

	public Renderer iconMesh;

	public TextMesh description;

	public TextMesh expText;

	public TextMesh softText;

	public TextMesh hardText;

	public TextMesh hardToSkipText;

	public TextMesh completedAmount;

	/// <summary>
	/// Width the description text is fitted to, set to 10 in the constructor unless changed in the
	/// Inspector.
	/// </summary>
	public float widthToFit;

	public GenericButton hardMButton;

	protected GameProgress gProgress;

	private Camera missionManagerCam;

	/// <summary>
	/// Mission the skip button acts on, set only for send-character missions.
	/// </summary>
	private SimpleMission _mMission;

	public QuestListGUI mQuestList;

	public Renderer ojbMat01;

	public showMissionInfo()
	{
		widthToFit = 10;
	}

	public virtual void FillInfo(SimpleMission mMission)
	{
		// pj_owned is used directly as an index into pj_materials, so it must lie inside that
		// array.
		iconMesh.material = pj_materials[mMission.pj_owned];
		description.text = string.Empty;
		TextSize textSize = new TextSize(description);
		Debug.Log(textSize.width);
		// Fitting is applied twice, first to an empty description and then to the translated one.
		textSize.FitToWidth(widthToFit);
		description.text = GameGlobal.GetInstance().mTranslate.translate(mMission.descriptionResume);
		TextSize textSize2 = new TextSize(description);
		Debug.Log(textSize2.width);
		textSize2.FitToWidth(widthToFit);
		expText.text = mMission.expReward.ToString();
		softText.text = mMission.softReward.ToString();
		hardText.text = mMission.hardReward.ToString();
		MissionManager mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
		// The picture is hidden first, so it stays hidden for kinds that set no image, and for a
		// building without a GUI texture.
		ojbMat01.renderer.enabled = false;
		if (SimpleMissionKind.sendCharacter == mMission.mKind)
		{
			StartCoroutine(UpdateTime(mMission));
			_mMission = mMission;
			hardMButton.gameObject.active = true;
			// Each call for a send-character mission adds one more subscription of the click
			// handler.
			hardMButton.clickDelegate += hardMButton_click;
		}
		if (SimpleMissionKind.putBuilding == mMission.mKind)
		{
			// Only the first name in mMission.buildings is used, and it is loaded from Resources
			// to read its GUI texture.
			GameObject building = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(mMission.buildings[0], typeof(GameObject)));
			if (((Building)building.GetComponent(typeof(Building))).mGuiTexture)
			{
				ojbMat01.renderer.enabled = true;
				ojbMat01.material.SetTexture("_MainTex", ((Building)building.GetComponent(typeof(Building))).mGuiTexture);
			}
			UnityEngine.Object.Destroy(building);
			hardMButton.gameObject.active = false;
			UpdateAmount(mMission);
		}
		if (SimpleMissionKind.collectVegetable == mMission.mKind)
		{
			ojbMat01.renderer.enabled = true;
			GameObject plantation = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)plantation.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(plantation);
			hardMButton.gameObject.active = false;
			UpdateAmountVegetable(mMission);
		}
		if (SimpleMissionKind.plantVegetable == mMission.mKind)
		{
			ojbMat01.renderer.enabled = true;
			GameObject plantation = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)plantation.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(plantation);
			hardMButton.gameObject.active = false;
			completedAmount.text = string.Empty;
		}
		// Event missions show no picture, no skip button and no progress text.
		if (SimpleMissionKind.evento == mMission.mKind)
		{
			hardMButton.gameObject.active = false;
			completedAmount.text = string.Empty;
		}
		if (SimpleMissionKind.getObjects == mMission.mKind || SimpleMissionKind.findObject == mMission.mKind)
		{
			ojbMat01.renderer.enabled = true;
			// codeName indexes objectArray in the mission manager, whose material supplies the
			// picture.
			ojbMat01.material.mainTexture = mMissionManager.objectArray[mMission.codeName].mMaterial.mainTexture;
			hardMButton.gameObject.active = false;
			UpdateAmountObjects(mMission);
		}
	}

	public virtual void hardMButton_click()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		// Skipping needs hard_money of at least HMoneyToSkip, for example 20 against 15, which
		// leaves 5; with less, nothing happens.
		if (!(gProgress.hard_money < _mMission.HMoneyToSkip))
		{
			gProgress.hard_money = (int)(gProgress.hard_money - _mMission.HMoneyToSkip);
			StartCoroutine(mQuestList._backButton_click());
			// Setting currentTimeToWait to waitTime satisfies the UpdateTime loop's end condition,
			// so the countdown stops.
			_mMission.currentTimeToWait = _mMission.waitTime;
			hardMButton.gameObject.active = false;
		}
	}

	public virtual void UpdateAmount(SimpleMission mMission)
	{
		// Progress is written as done over required, for example "3 / 5".
		completedAmount.text = mMission.numBuildingsConstructed + " / " + mMission.numBuildings;
	}

	public virtual void UpdateAmountVegetable(SimpleMission mMission)
	{
		completedAmount.text = mMission.numCollectedVegetable + " / " + mMission.numVegetables;
	}

	public virtual void UpdateAmountObjects(SimpleMission mMission)
	{
		completedAmount.text = mMission.numCollectedObject + " / " + mMission.numObjects;
	}

	public virtual IEnumerator UpdateTime(SimpleMission mMission)
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		missionManagerCam = (Camera)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(Camera));
		// The countdown also stops once the mission manager camera is turned off, so it only runs
		// while that view is shown.
		while (!(mMission.currentTimeToWait >= mMission.waitTime) && missionManagerCam.enabled)
		{
			hardToSkipText.text = mMission.HMoneyToSkip.ToString();
			// Remaining time is rounded to whole seconds before formatting: waitTime 120 and
			// currentTimeToWait 45.4 give 74.6, shown as 75 seconds.
			completedAmount.text = gProgress.toHHMMSS(Mathf.RoundToInt(mMission.waitTime - mMission.currentTimeToWait));
			yield return null;
		}
	}
}
