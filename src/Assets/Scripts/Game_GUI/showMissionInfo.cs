using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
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

	public float widthToFit;

	public GenericButton hardMButton;

	protected GameProgress gProgress;

	private Camera missionManagerCam;

	private SimpleMission _mMission;

	public QuestListGUI mQuestList;

	public Renderer ojbMat01;

	public showMissionInfo()
	{
		widthToFit = 10;
	}

	public virtual void FillInfo(SimpleMission mMission)
	{
		iconMesh.material = pj_materials[mMission.pj_owned];
		description.text = string.Empty;
		TextSize textSize = null;
		textSize = new TextSize(description);
		Debug.Log(textSize.width);
		textSize.FitToWidth(widthToFit);
		string text = null;
		text = GameGlobal.GetInstance().mTranslate.translate(mMission.descriptionResume);
		description.text = text;
		TextSize textSize2 = null;
		textSize2 = new TextSize(description);
		Debug.Log(textSize2.width);
		textSize2.FitToWidth(widthToFit);
		expText.text = new StringBuilder().Append(string.Empty).Append(mMission.expReward).ToString();
		softText.text = new StringBuilder().Append(string.Empty).Append(mMission.softReward).ToString();
		hardText.text = new StringBuilder().Append(string.Empty).Append(mMission.hardReward).ToString();
		MissionManager mMissionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
		((Component)ojbMat01).renderer.enabled = false;
		if (SimpleMissionKind.sendCharacter == mMission.mKind)
		{
			StartCoroutine(UpdateTime(mMission));
			_mMission = mMission;
			((Component)hardMButton).gameObject.active = true;
			hardMButton.clickDelegate = (System.Action)Delegate.Combine(hardMButton.clickDelegate, new System.Action(hardMButton_click));
		}
		if (SimpleMissionKind.putBuilding == mMission.mKind)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(mMission.buildings[0], typeof(GameObject)));
			if ((bool)((Building)gameObject.GetComponent(typeof(Building))).mGuiTexture)
			{
				((Component)ojbMat01).renderer.enabled = true;
				ojbMat01.material.SetTexture("_MainTex", ((Building)gameObject.GetComponent(typeof(Building))).mGuiTexture);
			}
			UnityEngine.Object.Destroy(gameObject);
			((Component)hardMButton).gameObject.active = false;
			UpdateAmount(mMission);
		}
		if (SimpleMissionKind.collectVegetable == mMission.mKind)
		{
			((Component)ojbMat01).renderer.enabled = true;
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)gameObject2.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(gameObject2);
			((Component)hardMButton).gameObject.active = false;
			UpdateAmountVegetable(mMission);
		}
		if (SimpleMissionKind.plantVegetable == mMission.mKind)
		{
			((Component)ojbMat01).renderer.enabled = true;
			GameObject gameObject3 = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)gameObject3.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(gameObject3);
			((Component)hardMButton).gameObject.active = false;
			completedAmount.text = string.Empty;
		}
		if (SimpleMissionKind.evento == mMission.mKind)
		{
			((Component)hardMButton).gameObject.active = false;
			completedAmount.text = string.Empty;
		}
		if (SimpleMissionKind.getObjects == mMission.mKind || SimpleMissionKind.findObject == mMission.mKind)
		{
			((Component)ojbMat01).renderer.enabled = true;
			ojbMat01.material.mainTexture = mMissionManager.objectArray[mMission.codeName].mMaterial.mainTexture;
			((Component)hardMButton).gameObject.active = false;
			UpdateAmountObjects(mMission);
		}
	}

	public virtual void hardMButton_click()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		if (!(gProgress.hard_money < _mMission.HMoneyToSkip))
		{
			gProgress.hard_money = (int)((float)gProgress.hard_money - _mMission.HMoneyToSkip);
			StartCoroutine(mQuestList._backButton_click());
			_mMission.currentTimeToWait = _mMission.waitTime;
			((Component)hardMButton).gameObject.active = false;
		}
	}

	public virtual void UpdateAmount(SimpleMission mMission)
	{
		completedAmount.text = new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append(string.Empty).Append(mMission.numBuildingsConstructed).ToString())
			.Append(" / ").ToString())
			.Append(mMission.numBuildings)
			.ToString();
	}

	public virtual void UpdateAmountVegetable(SimpleMission mMission)
	{
		completedAmount.text = new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append(string.Empty).Append(mMission.numCollectedVegetable).ToString())
			.Append(" / ").ToString())
			.Append(mMission.numVegetables)
			.ToString();
	}

	public virtual void UpdateAmountObjects(SimpleMission mMission)
	{
		completedAmount.text = new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append(string.Empty).Append(mMission.numCollectedObject).ToString())
			.Append(" / ").ToString())
			.Append(mMission.numObjects)
			.ToString();
	}

	public virtual IEnumerator UpdateTime(SimpleMission mMission)
	{
		bool flag = true;
		gProgress = GameGlobal.GetInstance().gameProgress;
		missionManagerCam = (Camera)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(Camera));
		while (!(mMission.currentTimeToWait >= mMission.waitTime) && missionManagerCam.enabled == flag)
		{
			hardToSkipText.text = new StringBuilder().Append(string.Empty).Append(mMission.HMoneyToSkip).ToString();
			completedAmount.text = new StringBuilder().Append(string.Empty).Append(gProgress.toHHMMSS(Mathf.RoundToInt(mMission.waitTime - mMission.currentTimeToWait))).ToString();
			yield return null;
		}
	}
}
