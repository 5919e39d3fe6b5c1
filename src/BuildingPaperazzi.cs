// The paparazzi: while one stands, plantation harvests add to the plants totals (shop shows +10% / 24H).
[System.Serializable]
public class BuildingPaperazzi : Building
{
}
