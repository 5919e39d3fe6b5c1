// The newsstand: gives its hard money reward (WT_hardReward) every waitTime.
[System.Serializable]
public class BuildingNewstand : Building
{
}
