/*
 * Fills the plantation menu's plant buttons with each plant's picture, translated name, cost,
 * growing time, rewards and required level. Start runs _Update once right away and again once
 * level deserialization has finished and a further second has passed. Each run waits for the game
 * progress to be ready and creates a temporary Plantation prefab only to read its plant list. It
 * then writes every button from the matching plant entry and destroys the prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlantationGUIInfo : MonoBehaviour
{
	public plantButtonInfo[] plantButtons;

	protected GameProgress gProgress;

	/// <summary>
	/// Both runs write the same buttons, so the second one refreshes them with the values present
	/// after loading.
	/// </summary>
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
		GameObject plantation = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Plantation", typeof(GameObject)));
		BuildingPlantation buildingPlantation = (BuildingPlantation)plantation.GetComponent(typeof(BuildingPlantation));
		// Buttons and plant entries are paired by index, so mPlantInfo needs at least as many
		// entries as plantButtons.
		for (int i = 0; i < plantButtons.Length; i++)
		{
			if ((bool)buildingPlantation.mPlantInfo[i].mGuiTexture)
			{
				plantButtons[i].mTextureRenderer.material.SetTexture("_MainTex", buildingPlantation.mPlantInfo[i].mGuiTexture);
			}
			plantButtons[i].nameText.text = buildingPlantation.mPlantInfo[i].name;
			plantButtons[i].nameText.text = GameGlobal.GetInstance().mTranslate.translate(plantButtons[i].nameText.text);
			// All three cost and lock markers are hidden first, so each one shown below depends
			// only on this plant's data.
			plantButtons[i].softRender.active = false;
			plantButtons[i].hardRender.active = false;
			plantButtons[i].lockedRender.active = false;
			// Hard cost wins over soft cost: with cost_h 5 and cost_s 100 the button shows "5"
			// with the hard marker.
			if (buildingPlantation.mPlantInfo[i].cost_h > 0)
			{
				plantButtons[i].costText.text = string.Empty + buildingPlantation.mPlantInfo[i].cost_h;
				plantButtons[i].hardRender.active = true;
			}
			else if (buildingPlantation.mPlantInfo[i].cost_s > 0)
			{
				plantButtons[i].costText.text = string.Empty + buildingPlantation.mPlantInfo[i].cost_s;
				plantButtons[i].softRender.active = true;
			}
			else
			{
				// With no cost at all, the translated "Free" label is drawn smaller and moved to a
				// fixed x offset.
				plantButtons[i].costText.text = GameGlobal.GetInstance().mTranslate.translate("Free");
				plantButtons[i].costText.characterSize = 0.4f;
				Vector3 localPosition = plantButtons[i].costText.transform.localPosition;
				localPosition.x = -1.151721f;
				plantButtons[i].costText.transform.localPosition = localPosition;
			}
			plantButtons[i].timeText.text = gProgress.toHHMMSS(buildingPlantation.mPlantInfo[i].timeToPlant);
			plantButtons[i].expText.text = string.Empty + buildingPlantation.mPlantInfo[i].experienceReward;
			plantButtons[i].softRewardText.text = string.Empty + buildingPlantation.mPlantInfo[i].softMoneyReward;
			string _levelText = "Level";
			_levelText = GameGlobal.GetInstance().mTranslate.translate(_levelText);
			plantButtons[i].levelText.text = _levelText + " " + buildingPlantation.mPlantInfo[i].levelRequested;
			// The lock marker shows while the player is below the plant's level, for example level
			// 3 against a requirement of 5.
			if (gProgress.getLevel() < buildingPlantation.mPlantInfo[i].levelRequested)
			{
				plantButtons[i].lockedRender.active = true;
			}
		}
		UnityEngine.Object.Destroy(plantation);
	}

	public virtual void Main()
	{
	}
}
