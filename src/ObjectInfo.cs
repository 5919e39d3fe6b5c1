// An object a building can make: its name, picture, cost, level, making time, skip price and experience reward.
[System.Serializable]
public class ObjectInfo
{
	public string name;
	public UnityEngine.Material mMaterial;
	public int cost_s;
	public int cost_h;
	/// <summary>
	/// Player level needed before this object can be made.
	/// </summary>
	public int levelRequested;
	public int timeToPlant;
	public int HMoneyToSkip;
	public int experienceReward;
}
