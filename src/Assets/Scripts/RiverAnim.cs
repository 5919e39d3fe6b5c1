/// <summary>
/// Empty component: its Start, Update and Main hooks do nothing.
/// </summary>
[System.Serializable]
public class RiverAnim : UnityEngine.MonoBehaviour {

	public virtual void Start()  {
	}

	public virtual void Update()  {
	}

	public virtual void Main() {
	}
}
