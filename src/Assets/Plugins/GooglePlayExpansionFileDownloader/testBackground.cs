/// <summary>
/// Component that draws its background texture over the whole screen on each GUI pass.
/// </summary>
[System.Serializable]
public class testBackground : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture2D background;

	public testBackground()
	{
	}

	public void OnGUI()
	{
		// ScaleToFit keeps the texture's aspect ratio inside the screen rectangle.
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.background, UnityEngine.ScaleMode.ScaleToFit, true, 0);
	}

	public void Update()
	{
	}

	public void Main()
	{
	}

}
