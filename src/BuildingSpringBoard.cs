// The springboard hill: its special button starts the big leap (flappy) game, then it waits waitTime before the next game.
[System.Serializable]
public class BuildingSpringBoard : Building
{
}
