// One page of a super mission's dialog: who speaks and what is said.
[System.Serializable]
public class DialogPage
{
	/// <summary>
	/// Name of who speaks; text holds what this page says.
	/// </summary>
	public string character;
	public string text;
}
