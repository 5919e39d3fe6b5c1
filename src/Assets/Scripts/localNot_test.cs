/// <summary>
/// Empty component whose Start and Main hooks do nothing.
/// </summary>
[System.Serializable]
public class localNot_test : UnityEngine.MonoBehaviour {

	public virtual void Start()  {
	}

	public virtual void Main() {
	}
}
