// An object a mission asks for: its name and picture.
[System.Serializable]
public class ObjectInfo_min
{
	public string name;
	/// <summary>
	/// Material used to draw the object's picture.
	/// </summary>
	public UnityEngine.Material mMaterial;
}
