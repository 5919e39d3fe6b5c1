// The prison: its special button starts the mole game, then it waits waitTime before the next game.
[System.Serializable]
public class BuildingPrision : Building
{
}
