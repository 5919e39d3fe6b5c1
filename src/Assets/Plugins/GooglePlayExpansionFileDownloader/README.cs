/// <summary>
/// Empty MonoBehaviour component: its constructor and Main do nothing.
/// </summary>
[System.Serializable]
public class README : UnityEngine.MonoBehaviour
{
	public README()
	{
	}

	public void Main()
	{
	}

}
