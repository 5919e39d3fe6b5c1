// The cinema: gives its experience reward (WT_expReward) every waitTime.
[System.Serializable]
public class BuildingCinema : Building
{
}
