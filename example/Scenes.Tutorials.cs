// The host's part for the tutorials: the object tagged "tutos" with the steps of one chain and the pointer particles,
// on the village's building part, each step's popup on its own camera, the plates, and Gallatec's house prefab.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterTutorials()
	{
		Host.Prefab("GallatecHouse", () => BuildingPrefab<Building>("GallatecHouse", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 5; }));
		Host.Prefab("tutorialParticle", () => { var go = Obj("tutorialParticle"); Add<ParticleSystem>(go); return go; });
	}

	/// <summary>A step on "tutos": its popup (off) with a two-page dialog on the tutorial camera, and the shop sections.</summary>
	static T Step<T>(GameObject tutos, Camera cam) where T : tutorialbase
	{
		var t = Add<T>(tutos);
		t.mCam = cam;
		t.popUp = Obj(typeof(T).Name, cam.transform, new Vector3(0, 0, 10));
		t.popUpText = Text("popUpText", t.popUp.transform, Vector3.zero);
		t.popUp.SetActive(false);
		t.dialog = new[] { typeof(T).Name + " page 1", typeof(T).Name + " page 2" };
		t.constructGUI = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI_sections>();
		return t;
	}

	/// <summary>The village's building part with the Calimero and Gallatec houses in the shop, and "tutos" holding chain A
	/// (tutorial01..04a) or chain B (tutorial05..07) and TutorialParticle; with no chain, the Calimero house is the shop's
	/// last tile, the village has the mill screen and a finished Mill at (6, 0, 0), and its camera rig taps mission icons.</summary>
	public static GameObject TutorialVillage(bool? chainB)
	{
		// a shop tile sells only what has a price
		((GameObject)Resources.Load("CalimeroHouse", typeof(GameObject))).GetComponent<Building>().softMoneyNeeded = 5;
		if (chainB == null) MillVillage(new[] { "Workshop", "PoliceDep", "DoVinci", "Road", "GallatecHouse", "Mill", "CalimeroHouse" });
		else BuildingsVillage(new[] { "CalimeroHouse", "GallatecHouse" }, new[] { "Road" });
		var gui = GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>();
		var cb = GameObject.FindGameObjectWithTag("CamMove").GetComponent<ClickBuilding>();
		ScrollView_shop scrollShop = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI_sections>().scrollShop;
		GameObject[] tiles = scrollShop.tiersS1;
		// one tile a tier: tiers 1 unit apart (tiles are 2 x 0.8 in the scaled list)
		scrollShop.mScroll.sizeOfTier = 1;
		GenericButton calimeroTile = Tile(tiles, "CalimeroHouse"), gallatecTile = Tile(tiles, "GallatecHouse");
		var tutos = Obj("tutos");
		tutos.tag = "tutos";
		Camera cam = GuiCamera("tutoCam", "Untagged", false);
		cam.transform.position = new Vector3(0, 100, -10);
		var sueloCalimero = Obj("sueloCalimero", null, new Vector3(30, 0.1f, 6));
		var sueloGallatec = Obj("sueloGallatec", null, new Vector3(chainB == true ? 26 : 30, 0.1f, chainB == true ? 16 : 6));
		var pointers = Add<TutorialParticle>(tutos);
		pointers.particle01 = ((GameObject)Resources.Load("tutorialParticle", typeof(GameObject))).transform;
		pointers.scrollTouch = scrollShop.mScroll;
		pointers.constructButton = gui.constructButton.transform;
		pointers.caliHouseScrollButton = calimeroTile.transform;
		pointers.minecartButton = cb.specialButton.transform;
		if (chainB == null)
		{
			pointers.millScrollButton = Tile(tiles, "Mill").transform;
			pointers.scrollTouchMill = GameObject.FindGameObjectWithTag("guiMill").GetComponentInChildren<ScrollView>();
			Add<ClickReadyMission>(cb.gameObject);
		}
		else if (chainB == false)
		{
			var t01 = Step<tutorial01>(tutos, cam);
			t01.constructButton = gui.constructButton;
			t01.calimeroHouseButton = calimeroTile;
			var t02 = Step<tutorial02>(tutos, cam);
			t02.sueloCalimero = sueloCalimero;
			t02.okButton = gui.okEditButton;
			t02.cancelButton = gui.cancelEditButton;
			var t03 = Step<tutorial03>(tutos, cam);
			t03.constructButton = gui.constructButton;
			t03.gallatecHouseButton = gallatecTile;
			var t04 = Step<tutorial04>(tutos, cam);
			t04.sueloGallatec = sueloGallatec;
			t04.okButton = gui.okEditButton;
			t04.cancelButton = gui.cancelEditButton;
			Step<tutorial04a>(tutos, cam).minecartButton = cb.specialButton;
		}
		else
		{
			var t05 = Step<tutorial05>(tutos, cam);
			t05.constructButton = gui.constructButton;
			t05.gallatecHouseButton = gallatecTile;
			var t06 = Step<tutorial06>(tutos, cam);
			t06.sueloGallatec = sueloGallatec;
			t06.okButton = gui.okEditButton;
			t06.cancelButton = gui.cancelEditButton;
			var t06a = Step<tutorial06a>(tutos, cam);
			t06a.sueloGallatec = sueloGallatec;
			t06a.okButton = gui.okEditButton;
			t06a.cancelButton = gui.cancelEditButton;
			Step<tutorial07>(tutos, cam);
		}
		return tutos;
	}

	static GenericButton Tile(GameObject[] tiles, string prefabName) { return System.Array.Find(tiles, t => t.name == "tile_" + prefabName).GetComponent<GenericButton>(); }
}
