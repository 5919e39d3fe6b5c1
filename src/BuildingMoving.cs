// Giobatta's moving company: its special button starts the giobatta game, then it waits waitTime before the next game.
[System.Serializable]
public class BuildingMoving : Building
{
}
