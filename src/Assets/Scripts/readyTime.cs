/// <summary>
/// Holds a Building reference; its Start, Update and Main hooks do nothing.
/// </summary>
[System.Serializable]
public class readyTime : UnityEngine.MonoBehaviour {

	public Building mBuilding;

	public virtual void Start()  {
	}

	public virtual void Update()  {
	}

	public virtual void Main() {
	}
}
