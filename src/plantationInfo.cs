// A kind of plant a plantation can grow: its cost, level, growing time, rewards and picture.
[System.Serializable]
public class plantationInfo
{
	public string name;
	public int cost_s;
	public int cost_h;
	public int levelRequested;
	public int timeToPlant;
	public int HMoneyToSkip;
	public int softMoneyReward;
	public int hardMoneyReward;
	public int experienceReward;
	public UnityEngine.Texture2D mGuiTexture;
}
