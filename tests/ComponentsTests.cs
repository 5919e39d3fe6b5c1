// The remaining components: localized texts, the info card, screen helpers, joystick, bridges and scenery.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds its own scene through Host and Scenes, drives it by frames or simulated
/// seconds, then checks component state. Most facts end by asserting that Host.errors stayed empty.
/// </summary>
public class ComponentsTests : Game
{
	/// <summary>The game's singleton, its translation table read, as it stands once the splash has run.</summary>
	static GameProgress Global()
	{
		// The single frame lets the prefab's components start before GameGlobal.GetInstance is
		// asked for its progress. Callers then change fields such as mForcedLanguage or the bridge
		// flags on that same object.
		Host.Scene(() => Scenes.GameGlobalPrefab());
		Host.Frame();
		return GameGlobal.GetInstance().gameProgress;
	}

	/// <summary>
	/// Clears the static deserializing flag before every fact. The bridge fact sets it to true, and
	/// a static value could otherwise carry into the next fact run in the same process.
	/// </summary>
	public ComponentsTests() { LevelSerializer.IsDeserializing = false; }

	/// <summary>
	/// Reads the TextMesh on the first child, which is where every fact here expects a text's
	/// shadow copy to sit.
	/// </summary>
	static TextMesh Shadow(Component c) { return c.transform.GetChild(0).GetComponent<TextMesh>(); }
	/// <summary>
	/// Estimates each line's width as its character count times half the character size. For
	/// example, a 16-character line at size 1 counts as 8 units, so it passes a width of 8 or more
	/// and fails a width of 6. The line itself is the failure message.
	/// </summary>
	static void AllLinesFit(string text, float characterSize, float width)
	{
		Assert.All(text.Split('\n'), l => Assert.True(l.Length * 0.5f * characterSize <= width, l));
	}

	[Fact]
	public void LocalizedTextsAreTranslatedFittedAndCopiedToTheirShadows()
	{
		GameProgress progress = Global();
		localizeTextMesh shrunk = null;
		localizeOnlySizeextMesh sized = null;
		shadowText shadow = null;
		localizeTextMeshBreakLine fitted = null;
		autoBreakLine broken = null;
		autoBreakLine_prefab_description description = null;
		// Each text sits at its own position. The plain 'label' text gets a child text with
		// shadowText attached, so the child is the copy and the label its source.
		Host.Scene(() =>
		{
			Scenes.GuiCamera("cam", "MainCamera");
			shrunk = Scenes.LocalizedText<localizeTextMesh>("CalimeroHouse*", new Vector3(0, 3, 0));
			fitted = Scenes.LocalizedText<localizeTextMeshBreakLine>("CalimeroHouse_description", new Vector3(0, 1, 0));
			broken = Scenes.BreakLineText<autoBreakLine>("GallatecHouse_description", new Vector3(0, -1, 0), 8);
			description = Scenes.BuildingDescription("Plantation", new Vector3(0, -3, 0), 12);
			sized = Scenes.LocalizedText<localizeOnlySizeextMesh>("Mill", new Vector3(-6, 0, 0));
			TextMesh label = Scenes.Text("label", null, new Vector3(6, 0, 0), "Free");
			shadow = Scenes.Add<shadowText>(Scenes.Text("shadow", label.transform, Vector3.zero).gameObject);
		});
		// One simulated second gives the texts time to translate, shrink and break before anything
		// is read.
		Host.Run(1);

		TextMesh text = shrunk.GetComponent<TextMesh>();
		// The asterisk in the key does not reach the displayed text, as the *Mill* case in the
		// last fact also checks.
		Assert.Equal("Calimero's House", text.text);
		Assert.InRange(text.characterSize, 0.84f, 0.86f); // the first 0.05 step that fits
		Assert.Equal("Calimero's House", Shadow(shrunk).text);
		// The shadow receives the shrunk size as well as the text.
		Assert.Equal(text.characterSize, Shadow(shrunk).characterSize);

		text = fitted.GetComponent<TextMesh>();
		// Line breaks are turned back into spaces before comparing, so the check holds wherever
		// the breaks fall. The next line then requires at least three lines, and all of them must
		// fit width 10.
		Assert.Equal("Calimero's home. Come here to play the mine cart game!", text.text.Replace("\n", " "));
		Assert.True(text.text.Split('\n').Length > 2);
		AllLinesFit(text.text, 1, 10);
		Assert.Equal(text.text, Shadow(fitted).text);

		// The 8 passed to BreakLineText is the same width the lines are checked against below.
		Assert.Equal("A cosy new home for Gallatec in the village.", broken.mTextMesh.text.Replace("\n", " "));
		AllLinesFit(broken.mTextMesh.text, 1, 8);
		Assert.Equal(broken.mTextMesh.text, Shadow(broken).text);

		// Only the start of the Plantation description is compared. The rest is checked by
		// requiring at least one break and a fit within width 12.
		Assert.StartsWith("Plant vegetables, wait", description.mTextMesh.text);
		Assert.Contains("\n", description.mTextMesh.text);
		AllLinesFit(description.mTextMesh.text, 1, 12);
		Assert.Equal(description.mTextMesh.text, Shadow(description).text);

		// Forcing Japanese and toggling the object makes the size-only component run again. Both
		// the text and its shadow must end with size 0.7 and line spacing 1.5.
		progress.mForcedLanguage = "Japanese";
		sized.gameObject.SetActive(false);
		sized.gameObject.SetActive(true);
		foreach (TextMesh t in new[] { sized.GetComponent<TextMesh>(), Shadow(sized) })
			Assert.Equal(new[] { 0.7f, 1.5f }, new[] { t.characterSize, t.lineSpacing });

		// The shadow copies its parent's text while its renderer is on: a change shows up within
		// 0.2 s, a change made while the renderer is off is still not copied after 0.3 s, and
		// turning the renderer back on brings the copy up to date within one frame.
		TextMesh parent = shadow.transform.parent.GetComponent<TextMesh>(), copy = shadow.GetComponent<TextMesh>();
		Assert.Equal("Free", copy.text);
		parent.text = "Level";
		Host.Run(0.2f);
		Assert.Equal("Level", copy.text);
		shadow.renderer.enabled = false;
		Host.Frame();
		parent.text = "Mill";
		Host.Run(0.3f);
		Assert.Equal("Level", copy.text);
		shadow.renderer.enabled = true;
		Host.Frame();
		Assert.Equal("Mill", copy.text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TextSizeFollowsTheForcedLanguageElseTheSystemOne()
	{
		GameProgress progress = Global();
		localizeOnlySizeextMesh sized = null;
		Host.Scene(() => sized = Scenes.LocalizedText<localizeOnlySizeextMesh>("Mill", Vector3.zero));
		TextMesh text = sized.GetComponent<TextMesh>();
		// Sets the forced language, the system language and the stored 'language' preference, then
		// toggles the object so its size is worked out again. It checks that the shadow matches
		// and that line spacing is 1.5 exactly when the size is 0.7, else 1, and returns the
		// character size.
		System.Func<string, SystemLanguage, string, float> sizeFor = (forced, system, prefsLanguage) =>
		{
			progress.mForcedLanguage = forced;
			Host.systemLanguage = system;
			PlayerPrefs.SetString("language", prefsLanguage);
			sized.gameObject.SetActive(false);
			sized.gameObject.SetActive(true);
			Assert.Equal(text.characterSize, Shadow(sized).characterSize);
			Assert.Equal(text.characterSize == 0.7f ? 1.5f : 1, text.lineSpacing);
			return text.characterSize;
		};
		// With 'none' forced, the system language decides: Russian gives 0.7 and English gives 1,
		// unless the stored preference is 'zh-Hant', which gives 0.7 even under English. A forced
		// Korean gives 0.7, and a forced French gives 1 even when the system is Russian.
		Assert.Equal(0.7f, sizeFor("none", SystemLanguage.Russian, ""));
		Assert.Equal(0.7f, sizeFor("none", SystemLanguage.English, "zh-Hant"));
		Assert.Equal(0.7f, sizeFor("Korean", SystemLanguage.English, ""));
		Assert.Equal(1, sizeFor("French", SystemLanguage.Russian, ""));
		Assert.Equal(1, sizeFor("none", SystemLanguage.English, ""));
	}

	[Fact]
	public void InfoCardTurnsItsButtonToTheBackAndBlocksItUntilTurnedAgain()
	{
		Global();
		Camera cam = null;
		GenericButton_info info = null;
		Host.Scene(() => info = Scenes.InfoCard(cam = Scenes.GuiCamera("guiCam"), "CalimeroHouse_description"));
		GenericButton button = info.associatedButton;
		int clicks = 0;
		// Counting the button's own clicks shows whether the card is letting clicks through to it.
		button.clickDelegate += () => clicks++;
		Host.Frame();
		// After one frame the card is a child of its button and starts on the front face, with the
		// info icon shown and the close icon hidden.
		Assert.Same(button.transform, info.transform.parent);
		Assert.False(info.back.activeSelf);
		Assert.True(info.infoMesh.enabled && !info.closeMesh.enabled);

		// Clicking the card and waiting a second turns the button 180 degrees about y. The back,
		// holding the description, is shown, and the info icon is swapped for the close icon.
		Host.ClickOn(info.gameObject, cam);
		Host.Run(1);
		Assert.True(info.back.activeSelf && !info.front.activeSelf);
		Assert.Equal(180, button.transform.localEulerAngles.y, 1);
		Assert.True(info.closeMesh.enabled && !info.infoMesh.enabled);
		TextMesh description = info.back.GetComponentInChildren<TextMesh>();
		Assert.Equal("Calimero's home. Come here to play the mine cart game!", description.text.Replace("\n", " "));
		// The back's description must fit width 6, narrower than the texts in the first fact.
		AllLinesFit(description.text, 1, 6);
		Assert.Equal(description.text, Shadow(description).text);
		// While the back is showing, a click on the button reaches no delegate, so the count stays
		// 0.
		Host.ClickOn(button.gameObject, cam);
		Host.Frame();
		Assert.Equal(0, clicks);

		// A second click on the card turns it back to 0 degrees. After that, one button click is
		// counted once.
		Host.ClickOn(info.gameObject, cam);
		Host.Run(1);
		Assert.True(info.front.activeSelf && !info.back.activeSelf);
		Assert.Equal(0, button.transform.localEulerAngles.y, 1);
		Assert.True(info.infoMesh.enabled && !info.closeMesh.enabled);
		Host.ClickOn(button.gameObject, cam);
		Host.Frame();
		Assert.Equal(1, clicks);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ScreenHelpersFitTheScreenAndToggleCameras()
	{
		Global();
		// Android is set before any scene is built. The joystick layout is built at 1920x1080, and
		// the screen is then switched to 960x640 for everything else.
		Host.platform = RuntimePlatform.Android;
		ForceAspectRatio ratio = null;
		leftGUI left = null, right = null;
		joystickPosition controls = null;
		cameraFOVAdjust fov = null;
		SwitchCams switcher = null;
		Camera gui = null;
		Host.SetScreen(1920, 1080);
		Host.Scene(() => controls = Scenes.JoystickLayout());
		Host.Frame();
		Host.SetScreen(960, 640);
		Host.Scene(() =>
		{
			Scenes.Add<FPS60>(Scenes.Obj("fps"));
			ratio = Scenes.Letterbox();
			gui = Scenes.GuiCamera("guiCam");
			left = Scenes.EdgeGUI(gui, false);
			right = Scenes.EdgeGUI(gui, true, 0.9f);
			fov = Scenes.Add<cameraFOVAdjust>(Scenes.Obj("camera3D", null, new Vector3(0, 0, -10)));
			Scenes.Add<Camera>(fov.gameObject).fieldOfView = 30;
			fov.mCollider = Scenes.Add<BoxCollider>(Scenes.Obj("truck", null, new Vector3(9, 0, 0)));
			switcher = Scenes.Add<SwitchCams>(Scenes.Obj("switcher"));
			switcher.switchCamButton = Scenes.Button("switchCam", gui, null, new Vector3(0, -4, 0));
			switcher.cam01 = Scenes.Add<Camera>(Scenes.Obj("cam01"));
			switcher.cam02 = Scenes.Add<Camera>(Scenes.Obj("cam02"));
			Scenes.Sound("g_click", null, "g_click");
		});
		Host.Frame();
		// FPS60 sets a 60 frame target and turns vsync off in this Android run. The wide-screen
		// fact, which sets no platform, sees 6000 instead.
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(0, QualitySettings.vSyncCount);

		Camera cam = ratio.camera;
		// At 960x640 the aspect is 1.5, below 16:9 (about 1.778), so the camera is letterboxed.
		// Its height is 1.5 / 1.778 ≈ 0.844, centred with y = (1 − 0.844) / 2 ≈ 0.078. Its aspect
		// stays 16:9, and the black camera is on behind the bars.
		Assert.Equal(960 / 640f / (16 / 9f), cam.rect.height, 4);
		Assert.Equal((1 - cam.rect.height) / 2, cam.rect.y, 4);
		Assert.Equal(16 / 9f, cam.aspect, 2);
		Assert.True(ratio.black_camera.enabled);

		// The left piece lands at −7.5, which is 5 times the 1.5 aspect. The right one gets the
		// same distance scaled by its 0.9 factor, giving 6.75.
		Assert.Equal(-7.5f, left.transform.localPosition.x, 3);
		Assert.Equal(7.5f * 0.9f, right.transform.localPosition.x, 3);

		// The layout built at 1920x1080 places the two sticks at mirrored x positions and scales
		// the jump button to (5, 5, 1).
		Assert.Equal(new Vector3(23.82571f, -13.6f, 7.821755f), controls.dirJoy.localPosition);
		Assert.Equal(new Vector3(-23.82571f, -13.6f, 7.821755f), controls.fireJoy.localPosition);
		Assert.Equal(new Vector3(5, 5, 1), controls.jumpBut.localScale);

		Camera camera3D = fov.camera;
		// The truck at x = 9 starts outside the 30 degree view. Over ten seconds the field of view
		// widens until the collider's bounds are inside the frustum. A further second leaves it
		// unchanged, so the widening stops once the truck is in view.
		Assert.False(GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera3D), fov.mCollider.bounds));
		Host.Run(10);
		Assert.True(GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera3D), fov.mCollider.bounds));
		Assert.InRange(camera3D.fieldOfView, 40, 120);
		float widened = camera3D.fieldOfView;
		Host.Run(1);
		Assert.Equal(widened, camera3D.fieldOfView);

		// cam01 starts enabled, and each click on the switch button swaps which of the two cameras
		// is on.
		Assert.True(switcher.cam01.enabled && !switcher.cam02.enabled);
		Host.ClickOn(switcher.switchCamButton.gameObject, gui);
		Host.Run(0.1f);
		Assert.True(!switcher.cam01.enabled && switcher.cam02.enabled);
		Host.ClickOn(switcher.switchCamButton.gameObject, gui);
		Host.Run(0.1f);
		Assert.True(switcher.cam01.enabled && !switcher.cam02.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JoystickGivesTheTouchDirectionMovesItsKnobAndTheWalkerWalks()
	{
		Camera cam = null;
		mecanimTests walker = null;
		Host.Scene(() => walker = Scenes.JoystickWalker(cam = Scenes.GuiCamera("cam2d")));
		JoyInput joy = walker.mJoy;
		Animator animator = walker.GetComponent<Animator>();
		Host.Frame();
		Assert.Equal("Idle", animator.currentState);
		// Converts an offset from the joystick's centre to screen space and feeds it as finger 3
		// with the given phase, running one frame per touch.
		System.Action<Vector3, TouchPhase> touch = (world, phase) =>
		{
			Vector3 p = cam.WorldToScreenPoint(joy.transform.position + world);
			Host.Touches(new Touch { fingerId = 3, position = new Vector2(p.x, p.y), phase = phase });
			Host.Frame();
		};
		// A touch at offset (0.5, 0.5) reads as 0.75 on both axes, that is 1.5 times the offset.
		// The knob is drawn 0.44 × 2 = 0.88 units from the centre, in the touch's quadrant.
		touch(new Vector3(0.5f, 0.5f, 0), TouchPhase.Began);
		touch(new Vector3(0.5f, 0.5f, 0), TouchPhase.Stationary);
		Assert.Equal(0.75f, joy.x, 3);
		Assert.Equal(0.75f, joy.y, 3);
		Assert.True(joy.movableTrans.renderer.enabled);
		Vector3 knob = joy.movableTrans.position - joy.transform.position;
		Assert.True(knob.x > 0 && knob.y > 0);
		Assert.Equal(0.44f * 2, knob.magnitude, 3);

		// Offset (0.9, −0.2) reads as x clamped to 1 and y = 1.5 × −0.2 = −0.3. Offset (0, 0.9)
		// then reads as 0 and a clamped 1.
		touch(new Vector3(0.9f, -0.2f, 0), TouchPhase.Moved);
		Assert.Equal(1, joy.x);
		Assert.Equal(-0.3f, joy.y, 3);
		touch(new Vector3(0, 0.9f, 0), TouchPhase.Moved);
		Assert.Equal(0, joy.x, 3);
		Assert.Equal(1, joy.y);
		// Thirty more held frames drive the walker: the animator's walking flag is on, the walk
		// speed is near 1, and the walker has moved past z = 55.
		for (int i = 0; i < 30; i++) touch(new Vector3(0, 0.9f, 0), TouchPhase.Stationary);
		Assert.True(animator.GetBool("walking"));
		Assert.InRange(animator.GetFloat("walk_speed"), 0.9f, 1);
		Assert.True(walker.transform.position.z > 55);

		// After the finger lifts and no touches remain, 0.2 s is enough to reset both axes to
		// zero, hide the knob and stop the walk animation.
		touch(new Vector3(0, 0.9f, 0), TouchPhase.Ended);
		Host.Touches();
		Host.Run(0.2f);
		Assert.Equal(new[] { 0f, 0f }, new[] { joy.x, joy.y });
		Assert.False(joy.movableTrans.renderer.enabled);
		Assert.False(animator.GetBool("walking"));
		Assert.Equal(0, animator.GetFloat("walk_speed"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BridgesShowRepairedOrBrokenOnceLoadedAndAgainWhenOpened()
	{
		GameProgress progress = Global();
		// bridge01 is marked repaired and bridge02 is not. While the deserializing flag is on, the
		// parts checked are all still active after half a second.
		progress.bridge01 = true;
		progress.bridge02 = false;
		retoreBridge bridges = null;
		LevelSerializer.IsDeserializing = true;
		Host.Scene(() => bridges = Scenes.Bridges());
		System.Func<GameObject[], bool> shown = parts => parts.All(p => p.activeSelf);
		System.Func<GameObject[], bool> hidden = parts => parts.All(p => !p.activeSelf);
		Host.Run(0.5f);
		Assert.True(shown(bridges.bridge01_on) && shown(bridges.bridge02_on) && shown(bridges.bridge01_off));

		// Once the flag clears, one frame applies the flags: repaired bridge01 shows its _off
		// parts and hides its _on parts, while bridge02 does the opposite.
		LevelSerializer.IsDeserializing = false;
		Host.Frame();
		Assert.True(shown(bridges.bridge01_off) && hidden(bridges.bridge01_on));
		Assert.True(hidden(bridges.bridge02_off) && shown(bridges.bridge02_on));

		// OpenBridge applies the flags at once, without a frame. Setting bridge02 and then calling
		// it switches that bridge and leaves bridge01 as it was.
		progress.bridge02 = true;
		bridges.OpenBridge();
		Assert.True(shown(bridges.bridge02_off) && hidden(bridges.bridge02_on));
		Assert.True(shown(bridges.bridge01_off) && hidden(bridges.bridge01_on));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SceneryTreesMillSignsAndDecorationsMove()
	{
		// A fixed random seed keeps the random parts of the scenery the same from run to run.
		UnityEngine.Random.seed = 7;
		Camera main = null, cam = null;
		animateArbol tree = null; animateMill mill = null; orientObject sign = null; orientTreeLake lakeTree = null;
		animFront01 front = null, unseen = null; animRotation01 spinner = null; animslide01 slider = null;
		flapTap tap = null; ChangeColorjs colour = null;
		Host.Scene(() =>
		{
			main = Scenes.CameraRig();
			cam = Scenes.GuiCamera("cam");
			tree = Scenes.Scenery<animateArbol>("arbol", new Vector3(0, 0, 100));
			mill = Scenes.Scenery<animateMill>("mill", new Vector3(5, 0, 100));
			Scenes.Add<RiverAnim>(mill.gameObject);
			Scenes.Add<playAnim>(mill.gameObject);
			sign = Scenes.Scenery<orientObject>("sign", new Vector3(10, 0, 100));
			lakeTree = Scenes.Scenery<orientTreeLake>("treeLake", Vector3.zero);
			// The lake tree is placed under a 'lake' parent, and that parent's rotation is changed
			// further down.
			lakeTree.transform.parent = Scenes.Obj("lake", null, new Vector3(15, 0, 100)).transform;
			front = Scenes.Scenery<animFront01>("front", new Vector3(0, 0, 20));
			unseen = Scenes.Scenery<animFront01>("unseen", new Vector3(0, 50, 20));
			spinner = Scenes.Scenery<animRotation01>("spinner", new Vector3(-5, 0, 100));
			slider = Scenes.Scenery<animslide01>("slider", new Vector3(-10, 0, 100));
			slider.endValue = 4;
			tap = Scenes.Scenery<flapTap>("tapHint", new Vector3(-15, 0, 100));
			tap.mTransform = tap.transform.GetChild(0);
			tap.mTransform.localScale = new Vector3(2, 2, 2);
			colour = Scenes.Scenery<ChangeColorjs>("block", new Vector3(-20, 0, 100));
			Scenes.Add<MeshRenderer>(colour.gameObject);
		});
		var sway = new System.Collections.Generic.List<float>();
		var slide = new System.Collections.Generic.List<float>();
		var scales = new System.Collections.Generic.HashSet<float>();
		// Ninety frames record the tree's sway angle, the slider's z position and every scale the
		// tap hint takes.
		for (int i = 0; i < 90; i++)
		{
			Host.Frame();
			sway.Add(tree.transform.eulerAngles.z);
			slide.Add(slider.transform.localPosition.z);
			scales.Add(tap.mTransform.localScale.x);
		}
		// The tree's z angle stays between 0 and about 8 degrees, and at some point it goes past
		// 1.
		Assert.All(sway, z => Assert.InRange(z, 0, 8.1f));
		Assert.True(sway.Max() > 1);
		// The mill ends turned to 30 degrees about y, and the spinner's z angle divided by 3 falls
		// between about 28 and 35.
		Assert.Equal(30, mill.transform.localEulerAngles.y, 0);
		Assert.InRange(spinner.transform.localEulerAngles.z / 3, 28 * 0.98f, 35 * 1.02f);
		// The slider stays between about 0 and its endValue of 4 and reaches both ends within the
		// 90 frames. The tap hint, set to scale 2 at the start, only ever takes scale 1.5 or 2.
		Assert.All(slide, z => Assert.InRange(z, -0.2f, 4.2f));
		Assert.True(slide.Min() < 0.2f && slide.Max() > 3.8f);
		Assert.Equal(new[] { 1.5f, 2f }, scales.OrderBy(x => x));
		// The colour block has moved right from −20 and carries an opaque colour other than white.
		Assert.True(colour.transform.position.x > -20);
		Assert.Equal(1, colour.renderer.material.color.a);
		Assert.NotEqual(Color.white, colour.renderer.material.color);

		// The front piece in view has moved to z = −10, while the one placed at y = 50 has stayed
		// at 20. Toggling the front object puts it back at 20.
		Assert.Equal(-30, front.transform.position.z - 20, 0);
		Assert.Equal(20, unseen.transform.position.z);
		front.gameObject.SetActive(false);
		front.gameObject.SetActive(true);
		Assert.Equal(20, front.transform.position.z);

		// The sign faces the same way as the main camera, and the lake tree copies the camera's
		// yaw with zero pitch.
		Assert.Equal(main.transform.forward, sign.transform.forward);
		Assert.Equal(main.transform.eulerAngles.y, lakeTree.transform.eulerAngles.y, 2);
		Assert.Equal(0, lakeTree.transform.eulerAngles.x, 2);
		Host.Run(0.5f);
		// With the camera turned to (40, 90, 0), the sign's forward no longer equals the camera's.
		// The lake tree reads 90 degrees of world yaw even though its parent is turned 45.
		main.transform.rotation = Quaternion.Euler(40, 90, 0);
		lakeTree.transform.parent.rotation = Quaternion.Euler(0, 45, 0);
		Host.Frame();
		Assert.NotEqual(main.transform.forward, sign.transform.forward);
		Assert.Equal(90, lakeTree.transform.eulerAngles.y, 1);
		// Turning the camera on to 120 degrees still leaves the lake tree at 90 after a frame.
		main.transform.rotation = Quaternion.Euler(40, 120, 0);
		Host.Frame();
		Assert.Equal(90, lakeTree.transform.eulerAngles.y, 1);
		// With the rig's MoveObject in edit mode and flip set, the sign faces exactly opposite the
		// camera's forward.
		main.transform.parent.GetComponent<MoveObject>().inEditMode = true;
		sign.flip = true;
		Host.Frame();
		Assert.Equal(main.transform.forward * -1, sign.transform.forward);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SceneryEffectsPlayWhenSeenDieDampAndFillTheirList()
	{
		Global();
		Camera cam = null;
		soundParticle seen = null, hidden = null;
		particleDie dying = null;
		LineRenderDrawer board = null;
		limitVelocityOverLifeTime damped = null;
		exampleScrollView list = null;
		Host.Scene(() =>
		{
			cam = Scenes.GuiCamera("cam2d");
			seen = Scenes.SoundParticle(new Vector3(0, 0, 5));
			hidden = Scenes.SoundParticle(new Vector3(0, 50, 5));
			dying = Scenes.Add<particleDie>(Scenes.Obj("dust"));
			board = Scenes.Board(cam);
			damped = Scenes.Add<limitVelocityOverLifeTime>(Scenes.Obj("sparks"));
			Scenes.Add<ParticleSystem>(damped.gameObject);
			list = Scenes.ScrollList(cam, 3);
		});
		// The list is kept inactive until near the end of the fact, where activating it is checked
		// to fill it.
		list.gameObject.SetActive(false);
		Host.Frame();
		// Only the particle inside the camera's view plays. After 0.6 s exactly one of its two
		// sounds plays, and the hidden one plays neither.
		Assert.True(seen.mParticle.isPlaying && !hidden.mParticle.isPlaying);
		Host.Run(0.6f);
		Assert.True(seen.mSound01.isPlaying ^ seen.mSound02.isPlaying);
		Assert.False(hidden.mSound01.isPlaying || hidden.mSound02.isPlaying);

		// StartDie removes the object between 2.9 and 3.1 seconds; Unity's bool conversion of a
		// destroyed object is false.
		dying.StartCoroutine(dying.StartDie());
		Host.Run(2.9f);
		Assert.True(dying);
		Host.Run(0.2f);
		Assert.False(dying);

		// Pressing at (−3, 1) shows the board's ball and puts the line end at x = −3 with no knife
		// sound. Dragging to (2, −1) moves it to x = 2 and starts the sound, and releasing hides
		// the ball.
		Host.Press(cam.WorldToScreenPoint(new Vector3(-3, 1, 0)));
		Host.Run(0.2f);
		Assert.True(board.bolaRender.enabled);
		Assert.Equal(-3, board.mLineTransform.position.x, 1);
		Assert.False(board.sKnife.isPlaying);
		Host.MoveMouse(cam.WorldToScreenPoint(new Vector3(2, -1, 0)));
		Host.Run(0.2f);
		Assert.Equal(2, board.mLineTransform.position.x, 1);
		Assert.True(board.sKnife.isPlaying);
		Host.Release();
		Host.Frame();
		Assert.False(board.bolaRender.enabled);

		ParticleSystem sparks = damped.GetComponent<ParticleSystem>();
		// Ten sparks start at speed 5. After a second all ten are still alive, each with a speed
		// under 0.01.
		sparks.Emit(10);
		var particles = new ParticleSystem.Particle[10];
		sparks.GetParticles(particles);
		Assert.Equal(5, particles[0].velocity.magnitude, 3);
		Host.Run(1);
		Assert.Equal(10, sparks.GetParticles(particles));
		Assert.All(particles, p => Assert.True(p.velocity.magnitude < 0.01f));

		// Activating the list fills three tiers under the scroll's top anchor, with the second
		// sitting sizeOfTier below the first. Calling updateDelegate then marks the scroll ready.
		list.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal(3, list.mScroll.numChildren);
		Assert.All(list.tiers, t => Assert.True(t && t.activeSelf && t.transform.parent == list.mScroll.childrenTopPos));
		Assert.Equal(-list.mScroll.sizeOfTier, list.tiers[1].transform.position.y - list.tiers[0].transform.position.y, 3);
		list.mScroll.updateDelegate();
		Assert.True(list.mScroll.updateIsReady);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DevelopmentHelpersLogTheLevelCurveAndWipeTheGameIntoTheVillage()
	{
		Global();
		// The saved-game key, the serializer's entry and the halved time scale are the state the
		// final checks expect to be cleared and restored.
		PlayerPrefs.SetString("SavedGame", "village");
		LevelSerializer.SavedGames["village"] = "village";
		Time.timeScale = 0.5f;
		Host.Scene(() =>
		{
			GameObject dev = Scenes.Obj("dev");
			Scenes.Add<calculate_exp>(dev);
			Scenes.Add<reset_test04>(dev);
			foreach (System.Type holder in new[] { typeof(toolBones), typeof(GenericAction), typeof(Coins), typeof(readyTime), typeof(localNot_test),
				typeof(autoResize), typeof(objectButtonInfo), typeof(plantButtonInfo), typeof(README) })
				dev.AddComponent(holder);
			Scenes.Add<testBackground>(dev).background = new Texture2D(960, 640) { name = "test" };
		});
		Host.Frame();
		// The first twelve log lines form the level curve. It starts 1, 2, 2, then a '-------'
		// separator, with another separator at index 7. The numbers between never go down, and the
		// comparisons on the next lines require the listed strict rises.
		string[] curve = Host.log.Take(12).ToArray();
		Assert.Equal(new[] { "1", "2", "2", "-------" }, curve.Take(4));
		Assert.Equal("-------", curve[7]);
		int[] levels = curve.Where(l => l != "-------").Select(int.Parse).ToArray();
		Assert.Equal(levels.OrderBy(l => l), levels);
		Assert.True(levels[3] < levels[5] && levels[6] < levels[8] && levels[8] < levels[9]);
		// testBackground draws its named texture exactly once during the frame.
		Assert.Equal("test", GUI.drawn.Single().Value.name);

		// After the frame the saved-game key is removed, the serializer's saved games are empty,
		// the time scale is back to 1 and test_cam04 is the loaded level.
		Assert.False(PlayerPrefs.HasKey("SavedGame"));
		Assert.Empty(LevelSerializer.SavedGames);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("test_cam04", Application.loadedLevelName);
	}

	[Fact]
	public void ScreenHelpersLeaveWideScreensAndLayOutNarrowOnes()
	{
		ForceAspectRatio wide = null, forced = null;
		// At 1920x1080 the screen is already 16:9. The letterbox keeps the full rect and leaves
		// its black camera off, unless it was built with the forcing flag set to true.
		Host.SetScreen(1920, 1080);
		Host.Scene(() => { wide = Scenes.Letterbox(); forced = Scenes.Letterbox(true); Scenes.Add<FPS60>(Scenes.Obj("fps")); });
		Host.Frame();
		Assert.Equal(6000, Application.targetFrameRate);
		Assert.Equal(new Rect(0, 0, 1, 1), wide.camera.rect);
		Assert.False(wide.black_camera.enabled);
		Assert.True(forced.black_camera.enabled);

		leftGUI left = null;
		joystickPosition tablet = null, between = null;
		Host.SetScreen(1024, 768);
		Host.Scene(() => { left = Scenes.EdgeGUI(Scenes.GuiCamera("gui"), false, 0.5f); tablet = Scenes.JoystickLayout(); });
		Host.Frame();
		// At 1024x768, aspect 4/3, the left piece lands at −5 × 4/3 ≈ −6.667.
		Assert.Equal(-5 * 4 / 3f, left.transform.localPosition.x, 3);
		// The joystick layout takes tablet positions at 1024x768, while at 960x640 it leaves the
		// direction stick at the origin with unit scale.
		Assert.Equal(new Vector3(18.88788f, -13.16698f, 7.821755f), tablet.dirJoy.localPosition);
		Assert.Equal(new Vector3(5, 5, 1), tablet.jumpBut.localScale);
		Host.SetScreen(960, 640);
		Host.Scene(() => between = Scenes.JoystickLayout());
		Host.Frame();
		Assert.Equal(Vector3.zero, between.dirJoy.localPosition);
		Assert.Equal(Vector3.one, between.dirJoy.localScale);
	}

	[Fact]
	public void LocalizedTextThatFitsKeepsItsSizeAndAnUnknownKeyStaysAsWritten()
	{
		Global();
		localizeTextMesh marked = null, unknown = null;
		localizeTextMeshBreakLine shortText = null;
		Host.Scene(() =>
		{
			// Asterisks around a key are dropped, and the translation keeps size 1. An unknown key
			// is shown as written, also at size 1. A short break-line text reaches its shadow
			// unchanged.
			marked = Scenes.LocalizedText<localizeTextMesh>("*Mill*", Vector3.zero);
			unknown = Scenes.LocalizedText<localizeTextMesh>("Hello there", Vector3.up);
			shortText = Scenes.LocalizedText<localizeTextMeshBreakLine>("Plantation Ready", Vector3.down);
		});
		Host.Run(0.5f);
		Assert.Equal(new[] { "Mill", "Mill" }, new[] { marked.GetComponent<TextMesh>().text, Shadow(marked).text });
		Assert.Equal(1, marked.GetComponent<TextMesh>().characterSize);
		Assert.Equal("Hello there", unknown.GetComponent<TextMesh>().text);
		Assert.Equal(1, unknown.GetComponent<TextMesh>().characterSize);
		Assert.Equal("Plantation Ready", Shadow(shortText).text);
	}
}
