// Calimero's house: its special button starts the minecart game, then it waits waitTime before the next game.
[System.Serializable]
public class BuildingCalimero : Building
{
}
