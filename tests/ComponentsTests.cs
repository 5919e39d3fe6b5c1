// The remaining components: localized texts, the info card, screen helpers, joystick, bridges and scenery.
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentsTests : Game
{
	/// <summary>The game's singleton, its translation table read, as it stands once the splash has run.</summary>
	static GameProgress Global()
	{
		Host.Scene(() => Scenes.GameGlobalPrefab());
		Host.Frame();
		return GameGlobal.GetInstance().gameProgress;
	}

	static TextMesh Shadow(Component c) { return c.transform.GetChild(0).GetComponent<TextMesh>(); }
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
		Host.Run(1);

		TextMesh text = shrunk.GetComponent<TextMesh>();
		Assert.Equal("Calimero's House", text.text);
		Assert.InRange(text.characterSize, 0.79f, 0.81f);
		Assert.Equal("Calimero's House", Shadow(shrunk).text);
		Assert.Equal(text.characterSize, Shadow(shrunk).characterSize);

		text = fitted.GetComponent<TextMesh>();
		Assert.Equal("Calimero's home. Come here to play the mine cart game!", text.text.Replace("\n", " "));
		Assert.True(text.text.Split('\n').Length > 2);
		AllLinesFit(text.text, 1, 10);
		Assert.Equal(text.text, Shadow(fitted).text);

		Assert.Equal("A cosy new home for Gallatec in the village.", broken.mTextMesh.text.Replace("\n", " "));
		AllLinesFit(broken.mTextMesh.text, 1, 8);
		Assert.Equal(broken.mTextMesh.text, Shadow(broken).text);

		Assert.StartsWith("Plant vegetables, wait", description.mTextMesh.text);
		Assert.Contains("\n", description.mTextMesh.text);
		AllLinesFit(description.mTextMesh.text, 1, 12);
		Assert.Equal(description.mTextMesh.text, Shadow(description).text);

		progress.mForcedLanguage = "Japanese";
		sized.gameObject.SetActive(false);
		sized.gameObject.SetActive(true);
		foreach (TextMesh t in new[] { sized.GetComponent<TextMesh>(), Shadow(sized) })
			Assert.Equal(new[] { 0.7f, 1.5f }, new[] { t.characterSize, t.lineSpacing });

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
		button.clickDelegate += () => clicks++;
		Host.Frame();
		Assert.Same(button.transform, info.transform.parent);
		Assert.False(info.back.activeSelf);
		Assert.True(info.infoMesh.enabled && !info.closeMesh.enabled);

		Host.ClickOn(info.gameObject, cam);
		Host.Run(1);
		Assert.True(info.back.activeSelf && !info.front.activeSelf);
		Assert.Equal(180, button.transform.localEulerAngles.y, 1);
		Assert.True(info.closeMesh.enabled && !info.infoMesh.enabled);
		TextMesh description = info.back.GetComponentInChildren<TextMesh>();
		Assert.Equal("Calimero's home. Come here to play the mine cart game!", description.text.Replace("\n", " "));
		AllLinesFit(description.text, 1, 6);
		Assert.Equal(description.text, Shadow(description).text);
		Host.ClickOn(button.gameObject, cam);
		Host.Frame();
		Assert.Equal(0, clicks);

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
}
