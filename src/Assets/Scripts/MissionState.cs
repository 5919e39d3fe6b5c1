// The values of SimpleMission.state that other scripts name.
public static class MissionState
{
	public const int COMPLETED = 11;
}
