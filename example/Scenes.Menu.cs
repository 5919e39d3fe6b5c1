// The host's part for the outside services: friends' cities ("test_cam04_server"), the store's buttons and the
// expansion-file download from the game's own server.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterMenu()
	{
		Host.Level("test_cam04_server", FriendsCities);
	}

	/// <summary>Friends' cities: the Facebook section on the shop camera (tag guiConstruct: back, own city,
	/// featured and the friends list), the visit HUD on the GUI camera (tag guiCam, off until a city is shown)
	/// and the village's camera rig (its world camera, MainCamera, off until a city is shown).</summary>
	public static void FriendsCities()
	{
		Fade();
		Sound("g_click", null, "g_click");
		Camera village = VillageRig();
		village.enabled = false;
		Camera shop = GuiCamera("constructCamera", "guiConstruct");
		Camera hud = GuiCamera("guiCamera", "guiCam", false);
		var facebook = Add<FacebookGUI>(shop.gameObject);
		facebook.constructCam = shop;
		facebook.imGameGUICam = hud;
		facebook.backButton = Button("backButton", shop, null, new Vector3(-6, 4, 0), 2, "Back");
		facebook.mCityButton = Button("myCityButton", shop, null, new Vector3(-6, -4, 0), 2, "My city");
		facebook.featuredButton = Button("featuredButton", shop, null, new Vector3(6, 4, 0), 2, "Featured");

		var visit = Add<InGameGUI_server>(hud.gameObject);
		visit.exitButton = Button("exitButton", hud, null, new Vector3(-6, 4, 0), 1, "Exit");
		visit.loadingObjects = Text("loading", hud.transform, new Vector3(0, 0, 11), "Loading...").gameObject;

		var scroll = Scroll("friendsList", null, new Vector3(0, 2, 1), shop, new Vector3(8, 6, 0.1f));
		GameObject list = scroll.gameObject;
		var friends = Add<ScrollView_facebook>(list);
		friends.mScroll = scroll;
		GenericButton row = Button("friendTier", shop, null, new Vector3(100, 0, 0), 2);
		var tier = Add<FacebookTier>(row.gameObject);
		tier.mNameText = Text("name", row.transform, Vector3.zero);
		tier.imGameGUICam = hud;
		friends.tier = row.gameObject;

		// What a friend's buildings look up (off: only looked up): the object tagged SM (no SceneManager: the village's
		// save runs only where one is), the mission manager and the camera rig's MoveObject.
		Obj("SceneManager").tag = "SM";
		GameObject missions = Obj("MissionManager");
		missions.tag = "MissionManager";
		Add<MissionManager>(missions).enabled = false;
		Add<MoveObject>(village.transform.parent.gameObject).enabled = false;
	}

	/// <summary>A store button (GenericButton_InApp or _fake) with its title, prices and hard/soft money icons, a tile of
	/// the shop's list (its Start takes the camera tagged guiConstruct).</summary>
	static T StoreButton<T>(string name, Camera cam, Transform parent) where T : GenericButton
	{
		T b = Button<T>(name, cam, parent, Vector3.zero, 2);
		b.GetComponent<BoxCollider>().size = new Vector3(0.25f, 0.1f, 1); // 2 x 0.8 in the list scaled 8
		b.isScrollButton = true;
		foreach (string part in new[] { "titleText", "priceText", "realPriceText" })
			typeof(T).GetField(part).SetValue(b, Text(part, b.transform, Vector3.zero));
		foreach (string part in new[] { "hardMRender", "softMRender" })
			typeof(T).GetField(part).SetValue(b, Add<MeshRenderer>(Obj(part, b.transform)));
		b.gameObject.SetActive(false);
		return b;
	}

	/// <summary>The store, the shop's fourth section: the eight products (tiers 001-004 gems, 005-008 coins) and the free
	/// coins.</summary>
	static GameObject[] StoreButtons(Camera cam, Transform parent)
	{
		var buttons = new GameObject[9];
		for (int i = 0; i < 8; i++)
		{
			var b = StoreButton<GenericButton_InApp>("inapp00" + (i + 1), cam, parent);
			b.tieriOS = "calimero.tier00" + (i + 1);
			b.tierAndroid = "com.calimero.tier00" + (i + 1);
			b.isHardOrSoft = i < 4;
			b.amountRM_SM = "" + (i < 4 ? new[] { 10, 25, 60, 150 }[i] : new[] { 100, 250, 600, 1500 }[i - 4]);
			buttons[i] = b.gameObject;
		}
		var free = StoreButton<GenericButton_InApp_fake>("free", cam, parent);
		free.isHardOrSoft = false;
		buttons[8] = free.gameObject;
		return buttons;
	}

	/// <summary>The first level when the expansion file comes from the game's own server: the download
	/// screens, the loading bar and the progress text.</summary>
	public static _DownloadOBB DownloadOBBOwnServer()
	{
		var go = Obj("OBBCheck");
		Add<Camera>(go).enabled = false;
		var obb = Add<_DownloadOBB>(go);
		obb.loadFromOwnServer = true;
		obb.screen01 = Obj("screen01", go.transform);
		obb.screen02 = Obj("screen02", go.transform);
		obb.loadingObject = Obj("loadingObject", go.transform);
		obb.loadingObject2 = Obj("loadingObject2", go.transform);
		obb.loadingBar = obb.loadingObject2.transform;
		obb.textObject = Text("text", go.transform, Vector3.zero).gameObject;
		return obb;
	}
}
