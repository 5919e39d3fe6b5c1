// What a level unlocks, shown by LevelUpGUI.
[System.Serializable]
public class mLevel
{
	/// <summary>
	/// The class is marked Serializable, so Unity can store and edit this array in the inspector.
	/// </summary>
	public plantationInfo[] info;
}
