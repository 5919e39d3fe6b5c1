// The host's part for the plantations: the "Plantation" prefab (20 kinds of plant, 4 stage objects each) and the
// village's plant menu that the plantation scripts look up.
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] plantNames = { "Carrot", "Tomato", "Lettuce", "Potato", "Corn", "Pumpkin", "Strawberry",
		"Cabbage", "Onion", "Pepper", "Bean", "Pea", "Melon", "Watermelon", "Eggplant", "Cucumber", "Sunflower", "Wheat", "Rice", "Grape" };

	public static void RegisterPlantation()
	{
		Host.Prefab("Plantation", PlantationPrefab);
	}

	/// <summary>A plantation: a building (see BuildingPrefab) with its "textInfo", and per kind of plant its 4 stages
	/// (sprout, half-grown, ripe, withered).</summary>
	public static GameObject PlantationPrefab()
	{
		GameObject go = BuildingPrefab<BuildingPlantation>("Plantation", 1, 10, b => b.softMoneyNeeded = 5);
		var bp = go.GetComponent<BuildingPlantation>();
		bp.textInfo = Text("textInfo", go.transform, new Vector3(0, 2, 0));
		var plants = Obj("plants", go.transform);
		bp.plantKinds = new GameObject[plantNames.Length];
		bp.mPlantInfo = new plantationInfo[plantNames.Length];
		for (int i = 0; i < plantNames.Length; i++)
		{
			bp.plantKinds[i] = Obj(plantNames[i], plants.transform);
			foreach (string stage in new[] { "sprout", "half", "ripe", "withered" }) Obj(stage, bp.plantKinds[i].transform);
			bool hard = i % 5 == 4;
			bp.mPlantInfo[i] = new plantationInfo {
				name = plantNames[i], mGuiTexture = new Texture2D(64, 64) { name = plantNames[i] }, timeToPlant = 60 * (i + 1),
				cost_s = hard || i == 0 ? 0 : 10 * i, cost_h = hard ? 1 + i / 5 : 0, levelRequested = 1 + i / 4, HMoneyToSkip = 2 + i / 4,
				softMoneyReward = 25 + 5 * i, hardMoneyReward = hard ? 1 : 0, experienceReward = 5 + 2 * i };
		}
		return go;
	}

	/// <summary>ClickPantation on the rig, its plant menu on the HUD (the 20 plant buttons, filled by PlantationGUIInfo on the
	/// GUI camera, over the "ScrollPlants" list) and its part of the info panel (remaining time, bar, hard-money skip).</summary>
	static void PlantMenu(GameObject rig, Camera gui, MoveObject mo)
	{
		var cp = Add<ClickPantation>(rig);
		cp.playModeObj = mo.playModeObj;
		Transform info = mo.infoModeObj.transform;
		cp.hardMoneyButton = Button("hardMoneyPlantButton", gui, info, new Vector3(3, -3, 0), 2);
		cp.timeText = Text("timeText", info, new Vector3(0, 2, 0));
		cp.hardText = Text("hardText", cp.hardMoneyButton.transform, Vector3.zero);
		cp.barraTime = Obj("barraTime", info).transform;
		cp.mTextureRenderer = Add<MeshRenderer>(Obj("plantPicture", info, new Vector3(-3, 0, 0)));

		cp.plantModeObj = Obj("plantMode", gui.transform);
		Transform menu = cp.plantModeObj.transform;
		cp.closeButton = Button("closePlantButton", gui, menu, new Vector3(6.5f, 4.5f, 0), 2, "X");
		var sv = Scroll("ScrollPlants", menu, new Vector3(0, 0, 0.5f), gui, new Vector3(15, 8, 0.1f));
		sv.gameObject.tag = "ScrollPlants";
		sv.GetComponent<TouchInput_ScrollView>().popUpLevel = 2;
		var list = Add<PlantationGUIInfo>(gui.gameObject);
		list.plantButtons = new plantButtonInfo[plantNames.Length];
		for (int i = 0; i < plantNames.Length; i++)
		{
			var b = Button("kind" + (i + 1).ToString("00") + "Button", gui, menu, new Vector3(-6 + 3 * (i % 5), 3 - 2 * (i / 5), 0), 2);
			typeof(ClickPantation).GetField(b.name).SetValue(cp, b);
			list.plantButtons[i] = PlantButton(b);
		}
	}
}
