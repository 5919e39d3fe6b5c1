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
}
