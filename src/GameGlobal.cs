using UnityEngine;

// http://unify-community.com/wiki/Singleton_class/
//This is the singleton class for maintaining Global game variables across scenes.
//Just call GameGlobal.GetInstance() to get this singleton.  You can request
//it during startup functions, so that you can then use it with certainty
//during Update and other callbacks.

[System.Serializable]
public class GameGlobal : ScriptableObject 
{
	[System.NonSerialized]
	public static GameGlobal Instance;
	public GameObject singletonObject;
	public GameProgress gameProgress;
	public loopMusic mMusic;
	public Translate mTranslate;
	
	private GameGlobal ()
	{
		//This is a singleton -- you are not supposed to create new instances, just use the static Instance.
		if (Instance != null)
			Debug.LogError ("This is a singleton class!  Use GameGlobal.GetInstance() instead!");
	}
	
	public static GameGlobal GetInstance ()
	{
		if (Instance == null)
		{
			Instance = ScriptableObject.CreateInstance<GameGlobal>();
			// Reuse an object already tagged "Singleton" so a scene that holds one doesn't get a
			// second copy from the prefab.
			Instance.singletonObject =GameObject.FindGameObjectWithTag("Singleton");
			if(Instance.singletonObject == null) {
				Instance.singletonObject =(GameObject)Instantiate(Resources.Load("00_GameGlobal", typeof(GameObject)) as GameObject);
				Instance.singletonObject.name = "00_GameGlobal";
				Instance.singletonObject.transform.position = new Vector3(0, 10, 0);
			}
			// Components are read from whichever object was found, so it must carry GameProgress,
			// Translate and loopMusic or these fields stay null.
			Instance.gameProgress = (GameProgress) Instance.singletonObject.GetComponent(typeof(GameProgress));
			Instance.mTranslate = (Translate) Instance.singletonObject.GetComponent( typeof(Translate));
			Instance.mMusic = (loopMusic) Instance.singletonObject.GetComponent( typeof(loopMusic) );
		}
		return Instance;
	}
	
	/// <summary>
	/// Needs a prior GetInstance call, since it dereferences Instance; clearing it makes the next
	/// GetInstance rebuild everything.
	/// </summary>
	public static void autoDelete()
	{
		Destroy (Instance.singletonObject);
		Instance.singletonObject = null;
		Instance = null;
	}
}
