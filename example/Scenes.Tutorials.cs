// The host's part for the tutorials: Gallatec's house prefab, the pointer particle, and the village's object tagged
// "tutos" with the steps of both chains and the pointer particles, each step's popup on its camera, and the plates.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterTutorials()
	{
		// The prefab is registered as a factory, so the house and its settings (60 wait, 5 soft
		// money, 3 hard money to skip) are built only when "GallatecHouse" is requested.
		Host.Prefab("GallatecHouse", () => BuildingPrefab<Building>("GallatecHouse", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 5; b.HMoneyToSkip = 3; }));
		Host.Prefab("tutorialParticle", () => { var go = Obj("tutorialParticle"); Add<ParticleSystem>(go); return go; });
	}

	/// <summary>A step on "tutos": its popup (off) with a two-page dialog on the tutorial camera, and the shop sections.</summary>
	static T Step<T>(GameObject tutos, Camera cam) where T : tutorialbase
	{
		// Every step is a component on the same "tutos" object, so the steps sit side by side
		// there and are told apart by type.
		var t = Add<T>(tutos);
		t.mCam = cam;
		// The popup is a child of the tutorial camera, 10 units in front of it, so it follows that
		// camera.
		t.popUp = Obj(typeof(T).Name, cam.transform, new Vector3(0, 0, 10));
		t.popUpText = Text("popUpText", t.popUp.transform, Vector3.zero);
		// Popups start hidden.
		t.popUp.SetActive(false);
		t.dialog = new[] { typeof(T).Name + " page 1", typeof(T).Name + " page 2" };
		// An object tagged "guiConstruct" with ConstructGUI_sections must already exist; otherwise
		// this line throws.
		t.constructGUI = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI_sections>();
		return t;
	}

	/// <summary>"tutos": the new game's chain (tutorial01..04a) and the one after it (tutorial05..07), each step's popup on the tutorial camera, the
	/// plates where the houses go, and TutorialParticle with the buttons and shop entries its pointers stand on.</summary>
	static void Tutorials(InGameGUI gui, ClickBuilding cb, ScrollView_shop scrollShop)
	{
		GameObject[] tiles = scrollShop.tiersS1;
		GenericButton calimeroTile = Tile(tiles, "CalimeroHouse"), gallatecTile = Tile(tiles, "GallatecHouse");
		var tutos = Obj("tutos");
		tutos.tag = "tutos";
		Camera cam = GuiCamera("tutoCam", "Untagged", false);
		cam.transform.position = new Vector3(0, 100, -10);
		var sueloCalimero = Obj("sueloCalimero", null, new Vector3(30, 0.1f, 6));
		// tutorial04 uses plate A. tutorial06 and tutorial06a share plate B.
		var sueloGallatecA = Obj("sueloGallatec", null, new Vector3(30, 0.1f, 6));
		var sueloGallatecB = Obj("sueloGallatecB", null, new Vector3(26, 0.1f, 16));
		var pointers = Add<TutorialParticle>(tutos);
		// Resources.Load returns the prefab asset itself. This stores the asset's transform, not
		// an instance in the scene.
		pointers.particle01 = ((GameObject)Resources.Load("tutorialParticle", typeof(GameObject))).transform;
		pointers.scrollTouch = scrollShop.mScroll;
		pointers.constructButton = gui.constructButton.transform;
		pointers.caliHouseScrollButton = calimeroTile.transform;
		pointers.minecartButton = cb.specialButton.transform;
		pointers.millScrollButton = Tile(tiles, "Mill").transform;
		// An object tagged "guiMill" with a ScrollView below it must exist.
		pointers.scrollTouchMill = GameObject.FindGameObjectWithTag("guiMill").GetComponentInChildren<ScrollView>();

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
		t04.sueloGallatec = sueloGallatecA;
		t04.okButton = gui.okEditButton;
		t04.cancelButton = gui.cancelEditButton;
		Step<tutorial04a>(tutos, cam).minecartButton = cb.specialButton;
		var t05 = Step<tutorial05>(tutos, cam);
		t05.constructButton = gui.constructButton;
		t05.gallatecHouseButton = gallatecTile;
		var t06 = Step<tutorial06>(tutos, cam);
		t06.sueloGallatec = sueloGallatecB;
		t06.okButton = gui.okEditButton;
		t06.cancelButton = gui.cancelEditButton;
		var t06a = Step<tutorial06a>(tutos, cam);
		t06a.sueloGallatec = sueloGallatecB;
		t06a.okButton = gui.okEditButton;
		t06a.cancelButton = gui.cancelEditButton;
		Step<tutorial07>(tutos, cam);
	}

	/// <summary>
	/// Tiles are matched by the name "tile_" + prefab name. If none matches, Array.Find returns
	/// null and GetComponent throws.
	/// </summary>
	static GenericButton Tile(GameObject[] tiles, string prefabName) { return System.Array.Find(tiles, t => t.name == "tile_" + prefabName).GetComponent<GenericButton>(); }
}
