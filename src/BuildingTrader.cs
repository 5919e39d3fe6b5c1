// The trader: gives its soft money reward (WT_softReward) every waitTime.
[System.Serializable]
public class BuildingTrader : Building
{
}
