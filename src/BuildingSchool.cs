// The school: its special button starts the memory game, then it waits waitTime before the next game.
[System.Serializable]
public class BuildingSchool : Building
{
}
