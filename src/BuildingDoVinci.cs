// Da Vinci's building: the shop shows it with a +10% bonus.
[System.Serializable]
public class BuildingDoVinci : Building
{
}
