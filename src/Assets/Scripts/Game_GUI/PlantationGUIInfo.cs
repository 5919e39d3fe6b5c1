using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class PlantationGUIInfo : MonoBehaviour
{
	public plantButtonInfo[] plantButtons;

	protected GameProgress gProgress;

	public virtual IEnumerator Start()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		StartCoroutine(_Update());
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine(_Update());
	}

	public virtual IEnumerator _Update()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		while (!gProgress.isReady)
		{
			yield return null;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
		BuildingPlantation buildingPlantation = (BuildingPlantation)gameObject.GetComponent(typeof(BuildingPlantation));
		for (int i = 0; i < plantButtons.Length; i++)
		{
			if ((bool)buildingPlantation.mPlantInfo[i].mGuiTexture)
			{
				plantButtons[i].mTextureRenderer.material.SetTexture("_MainTex", buildingPlantation.mPlantInfo[i].mGuiTexture);
			}
			plantButtons[i].nameText.text = buildingPlantation.mPlantInfo[i].name;
			plantButtons[i].nameText.text = GameGlobal.GetInstance().mTranslate.translate(plantButtons[i].nameText.text);
			plantButtons[i].softRender.active = false;
			plantButtons[i].hardRender.active = false;
			plantButtons[i].lockedRender.active = false;
			if (buildingPlantation.mPlantInfo[i].cost_h > 0)
			{
				plantButtons[i].costText.text = new StringBuilder().Append(string.Empty).Append(buildingPlantation.mPlantInfo[i].cost_h).ToString();
				plantButtons[i].hardRender.active = true;
			}
			else if (buildingPlantation.mPlantInfo[i].cost_s > 0)
			{
				plantButtons[i].costText.text = new StringBuilder().Append(string.Empty).Append(buildingPlantation.mPlantInfo[i].cost_s).ToString();
				plantButtons[i].softRender.active = true;
			}
			else
			{
				plantButtons[i].costText.text = GameGlobal.GetInstance().mTranslate.translate("Free");
				plantButtons[i].costText.characterSize = 0.4f;
				Vector3 localPosition = plantButtons[i].costText.transform.localPosition;
				localPosition.x = -1.151721f;
				plantButtons[i].costText.transform.localPosition = localPosition;
			}
			plantButtons[i].timeText.text = gProgress.toHHMMSS(buildingPlantation.mPlantInfo[i].timeToPlant);
			plantButtons[i].expText.text = new StringBuilder().Append(string.Empty).Append(buildingPlantation.mPlantInfo[i].experienceReward).ToString();
			plantButtons[i].softRewardText.text = new StringBuilder().Append(string.Empty).Append(buildingPlantation.mPlantInfo[i].softMoneyReward).ToString();
			string _levelText = "Level";
			_levelText = GameGlobal.GetInstance().mTranslate.translate(_levelText);
			plantButtons[i].levelText.text = new StringBuilder().Append(_levelText).Append(" ").Append(buildingPlantation.mPlantInfo[i].levelRequested)
				.ToString();
			if (gProgress.getLevel() < buildingPlantation.mPlantInfo[i].levelRequested)
			{
				plantButtons[i].lockedRender.active = true;
			}
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
