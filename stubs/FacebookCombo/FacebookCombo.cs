// Stand-in for the Facebook plugin's FacebookCombo (a sign-in service). There is no Facebook here:
// isSessionValid() is false until a login has completed; loginWithReadPermissions only records the
// permissions asked and leaves the login pending. Only a test completes it, through the stand-in-only
// FakeLoginCompleted() — that method (and the other "Fake"/recorded members) is NOT Facebook API.
using System.Collections.Generic;

public static class FacebookCombo
{
	static bool sessionValid;
	static bool loginPending;
	static readonly List<string[]> loginRequests = new List<string[]>();

	/// <summary>True once a login has completed (only through FakeLoginCompleted here).</summary>
	public static bool isSessionValid()
	{
		return sessionValid;
	}

	/// <summary>Asks for a login with these read permissions. Records them; does not log in.</summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		loginRequests.Add(permissions == null ? null : (string[])permissions.Clone());
		loginPending = true;
	}

	// ---- Stand-in only (not Facebook API) ----

	/// <summary>Stand-in only: every loginWithReadPermissions call's permissions, oldest first.</summary>
	public static IList<string[]> LoginRequests { get { return loginRequests.AsReadOnly(); } }

	/// <summary>Stand-in only: a test completes the pending login, making the session valid.
	/// Returns false (and changes nothing) when no login was asked for.</summary>
	public static bool FakeLoginCompleted()
	{
		if (!loginPending) return false;
		loginPending = false;
		sessionValid = true;
		return true;
	}

	/// <summary>Stand-in only: back to the starting state (no session, nothing asked).</summary>
	public static void FakeReset()
	{
		sessionValid = false;
		loginPending = false;
		loginRequests.Clear();
	}
}
