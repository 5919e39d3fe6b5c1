// The host's part for the remaining components: the objects each one runs on, with the fields a scene sets.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A TextMesh with its shadow (child 0, also a TextMesh) and the component T on it.</summary>
	public static T LocalizedText<T>(string text, Vector3 position) where T : Component
	{
		TextMesh t = Text(typeof(T).Name, null, position, text);
		Text("shadow", t.transform, new Vector3(0.05f, -0.05f, 0.01f), text);
		return Add<T>(t.gameObject);
	}

	/// <summary>A text broken into lines on play by autoBreakLine (or a subclass) sitting on the object.</summary>
	public static T BreakLineText<T>(string text, Vector3 position, float width) where T : autoBreakLine
	{
		T b = LocalizedText<T>(text, position);
		b.mTextMesh = b.GetComponent<TextMesh>();
		b.widthToFit = width;
		b.breakOnPlay = true;
		return b;
	}

	/// <summary>A building's card: the button (its prefab name on a GenericButton_Building that is off) with
	/// its description broken into lines.</summary>
	public static autoBreakLine_prefab_description BuildingDescription(string prefabName, Vector3 position, float width)
	{
		var d = BreakLineText<autoBreakLine_prefab_description>("", position, width);
		var building = Add<GenericButton_Building>(d.gameObject);
		building.mPrefabName = prefabName;
		building.enabled = false;
		return d;
	}

	/// <summary>A building button with its front and its back (the description broken into lines when shown),
	/// and its info card (an "i" seen by cam, turning to a close mark on the back).</summary>
	public static GenericButton_info InfoCard(Camera cam, string description)
	{
		if (!GameObject.FindGameObjectWithTag("g_click")) Sound("g_click", null, "g_click");
		GenericButton button = Button("buildingButton", cam, null, Vector3.zero);
		GameObject back = Obj("GameObject_Back", button.transform);
		var lines = Add<autoBreakLine>(button.gameObject);
		lines.mTextMesh = Text("description", back.transform, Vector3.zero, description);
		Text("shadow", lines.mTextMesh.transform, new Vector3(0.05f, -0.05f, 0.01f), description);
		lines.widthToFit = 6;
		GameObject go = Obj("info", null, new Vector3(2, 1, -0.1f));
		Add<BoxCollider>(go).size = new Vector3(0.5f, 0.5f, 0.5f);
		var info = Add<GenericButton_info>(go);
		info.mCam = cam;
		info.associatedButton = button;
		info.front = Text("GameObject_Front", button.transform, Vector3.zero, "Mill").gameObject;
		info.back = back;
		info.infoMesh = Add<MeshRenderer>(Obj("i", go.transform));
		info.closeMesh = Add<MeshRenderer>(Obj("x", go.transform));
		return info;
	}

	/// <summary>The game camera letterboxed by ForceAspectRatio, with the black camera behind it.</summary>
	public static ForceAspectRatio Letterbox(bool forceActive = false)
	{
		var ratio = Add<ForceAspectRatio>(Obj("gameCamera"));
		Add<Camera>(ratio.gameObject);
		ratio.black_camera = Add<Camera>(Obj("blackCamera"));
		ratio.force_active = forceActive;
		return ratio;
	}

	/// <summary>A GUI element snapped to one edge of the 2D camera.</summary>
	public static leftGUI EdgeGUI(Camera cam, bool right, float offset = 1)
	{
		var edge = Add<leftGUI>(Obj(right ? "rightGUI" : "leftGUI", cam.transform, new Vector3(0, 0, 10)));
		edge.m2DCam = cam;
		edge.leftOrRight = right;
		edge._offset = offset;
		return edge;
	}

	/// <summary>The on-screen controls laid out by joystickPosition.</summary>
	public static joystickPosition JoystickLayout()
	{
		var layout = Add<joystickPosition>(Obj("controls"));
		layout.dirJoy = Obj("dirJoy", layout.transform).transform;
		layout.fireJoy = Obj("fireJoy", layout.transform).transform;
		layout.jumpBut = Obj("jumpBut", layout.transform).transform;
		return layout;
	}

	/// <summary>The on-screen joystick (a pad facing cam, turned round as Unity's quads are) with its knob, and
	/// the walker it drives.</summary>
	public static mecanimTests JoystickWalker(Camera cam)
	{
		GameObject pad = Obj("joystick", null, new Vector3(-5, -2, 0));
		pad.transform.rotation = Quaternion.Euler(0, 180, 0);
		pad.transform.localScale = new Vector3(2, 2, 1);
		Add<BoxCollider>(pad).size = new Vector3(1, 1, 0.1f);
		var joy = Add<JoyInput>(pad);
		joy.cam2d = cam;
		joy.movableTrans = Obj("knob", pad.transform).transform;
		Add<MeshRenderer>(joy.movableTrans.gameObject);
		GameObject walker = Obj("walker", null, new Vector3(0, 0, 50));
		Add<Animator>(walker);
		var walk = Add<mecanimTests>(walker);
		walk.mJoy = joy;
		return walk;
	}

	/// <summary>The village's two bridges: for each, the objects of the repaired bridge (the "_off" lists, which
	/// the script turns on when the bridge is open) and of the broken one (the "_on" lists).</summary>
	public static retoreBridge Bridges()
	{
		var bridges = Add<retoreBridge>(Obj("bridges"));
		System.Func<string, GameObject[]> parts = name => new[] { Obj(name + "_a", bridges.transform), Obj(name + "_b", bridges.transform) };
		bridges.bridge01_off = parts("bridge01_repaired");
		bridges.bridge01_on = parts("bridge01_broken");
		bridges.bridge02_off = parts("bridge02_repaired");
		bridges.bridge02_on = parts("bridge02_broken");
		return bridges;
	}

	/// <summary>The village camera rig: the main camera (looking down at 40°, turned 30°) under the object that
	/// moves it (MoveObject, off: only its edit-mode flag is read here).</summary>
	public static Camera CameraRig()
	{
		GameObject rig = Obj("CamMove");
		Add<MoveObject>(rig).enabled = false;
		GameObject go = Obj("Main Camera", rig.transform, new Vector3(0, 20, -20));
		go.tag = "MainCamera";
		go.transform.rotation = Quaternion.Euler(40, 30, 0);
		return Add<Camera>(go);
	}

	/// <summary>A piece of scenery with a visible mesh (as a child) and the component T.</summary>
	public static T Scenery<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = Obj(name, null, position);
		Add<MeshRenderer>(Obj("mesh", go.transform));
		return Add<T>(go);
	}

	/// <summary>A scroll list seen by cam and the example that fills it with its tiers.</summary>
	public static exampleScrollView ScrollList(Camera cam, int tiers)
	{
		var scroll = Scroll("scrollView", null, Vector3.zero, cam, new Vector3(4, 6, 0.1f));
		var example = Add<exampleScrollView>(Obj("example"));
		example.mScroll = scroll;
		example.tiers = new GameObject[tiers];
		for (int i = 0; i < tiers; i++) example.tiers[i] = Text("tier" + i, null, new Vector3(0, 0, 50), "tier " + i).gameObject;
		return example;
	}

	/// <summary>The knife game's board: a finger ball drawn where the board is touched, and the knife sound.</summary>
	public static LineRenderDrawer Board(Camera cam)
	{
		GameObject go = Obj("board");
		Add<BoxCollider>(go).size = new Vector3(10, 6, 0.1f);
		var drawer = Add<LineRenderDrawer>(go);
		drawer.mCollider = go.collider;
		drawer.mCam = cam;
		drawer.mLineTransform = Obj("ball", go.transform).transform;
		drawer.bolaRender = Add<MeshRenderer>(drawer.mLineTransform.gameObject);
		drawer.sKnife = Sound("knife", go.transform);
		return drawer;
	}

	/// <summary>Scenery that plays a particle and one of two sounds when its mesh comes into view.</summary>
	public static soundParticle SoundParticle(Vector3 position)
	{
		var sp = Scenery<soundParticle>("soundParticle", position);
		sp.mMesh = sp.GetComponentInChildren<MeshRenderer>();
		sp.mParticle = Add<ParticleSystem>(sp.gameObject);
		sp.mSound01 = Sound("sound01", sp.transform);
		sp.mSound02 = Sound("sound02", sp.transform);
		return sp;
	}
}
