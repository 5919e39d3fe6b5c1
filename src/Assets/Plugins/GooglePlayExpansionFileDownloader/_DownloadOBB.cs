/*
 * On Android, this checks whether the main expansion (OBB) file is present and loads the
 * "000splash" level once it is. If the file is missing, it gets it through GooglePlayDownloader or
 * downloads it from serverUrl and writes it into the expansion directory. Start drives the flow:
 * checkOBBFile stores expPath and returns a state code that picks the download coroutine.
 * loadFromOwnServer chooses both the download route and the UI, either the background texture
 * drawn in OnGUI or the screen and text objects. On other platforms it only waits five seconds
 * before loading the splash level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;


using Boo.Lang.Runtime;


[System.Serializable]
public class _DownloadOBB : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set only by checkOBBFile; both download coroutines read it, so they depend on Start having
	/// run that check first.
	/// </summary>
	private string expPath;

	private string serverUrl;

	/// <summary>
	/// Its local z scale tracks download progress from 0 to 1, so a half-finished download shows at
	/// scale 0.5.
	/// </summary>
	public UnityEngine.Transform loadingBar;

	public UnityEngine.GameObject screen01;

	public UnityEngine.GameObject screen02;

	public UnityEngine.GameObject loadingObject;

	public UnityEngine.GameObject loadingObject2;

	public UnityEngine.GameObject textObject;

	public bool loadFromOwnServer;

	public UnityEngine.Texture2D background;

	public _DownloadOBB()
	{
		this.serverUrl = "https://files.example/expansion/main.2.com.example.game.obb";
	}

	public void OnGUI()
	{
		if (!this.loadFromOwnServer)
		{
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.background, UnityEngine.ScaleMode.ScaleToFit, true, 0);
		}
	}

	public void Awake()
	{
		// Awake runs before Start, so the own-server widgets stay hidden until
		// DownloadFromOwnServer turns them on.
		if (!this.loadFromOwnServer)
		{
			((UnityEngine.Camera)this.GetComponent(typeof(UnityEngine.Camera))).enabled = true;
		}
		else
		{
			this.screen01.active = false;
			this.screen02.active = false;
			this.loadingObject.active = false;
			this.loadingObject2.active = false;
			this.textObject.active = false;
		}
	}

	public System.Collections.IEnumerator Start()
	{
		if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
		{
			yield return new UnityEngine.WaitForSeconds(5);
			UnityEngine.Application.LoadLevel("000splash");
			yield break;
		}
		// 1 means the main file exists, -1 means it is missing but the expansion path is known,
		// and -2 means no expansion path was returned.
		int obbState = this.checkOBBFile();
		if (obbState == 1)
		{
			UnityEngine.Application.LoadLevel("000splash");
		}
		else if (obbState == -1)
		{
			if (!this.loadFromOwnServer)
			{
				this.StartCoroutine_Auto(this.DownloadFromGooglePlay());
			}
			if (this.loadFromOwnServer)
			{
				this.StartCoroutine_Auto(this.DownloadFromOwnServer());
			}
		}
		else if (obbState == -2)
		{
			UnityEngine.Debug.Log("External Storage is not available");
		}
	}

	public System.Collections.IEnumerator DownloadFromGooglePlay()
	{
		GooglePlayDownloader.FetchOBB();
		string mainPath = null;
		// Polls every half second until GetMainOBBPath returns a path, with no time limit.
		while (true)
		{
			yield return new UnityEngine.WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(this.expPath);
			UnityEngine.Debug.Log("Waiting mainPath " + mainPath);
			if (mainPath != null)
			{
				break;
			}
		}
		string uri = "file://" + mainPath;
		UnityEngine.Debug.Log("downloading " + uri);
		UnityEngine.WWW www = UnityEngine.WWW.LoadFromCacheOrDownload(uri, 0);
		while (!www.isDone)
		{
			var progress = www.progress;
			var scale = this.loadingBar.localScale;
			scale.z = progress;
			this.loadingBar.localScale = scale;
			yield return null;
		}
		// On error the level is not changed; the message is only logged.
		if (www.error != null)
		{
			UnityEngine.Debug.Log(www.error);
			yield break;
		}
		else
		{
			UnityEngine.Application.LoadLevel("000splash");
			yield break;
		}
	}

	public System.Collections.IEnumerator DownloadFromOwnServer()
	{
		this.screen01.active = true;
		this.screen02.active = true;
		this.loadingObject.active = true;
		this.loadingObject2.active = true;
		this.textObject.active = true;
		string uri = this.serverUrl;
		UnityEngine.Debug.Log("downloading " + uri);
		UnityEngine.WWW www = new UnityEngine.WWW(uri);
		while (!www.isDone)
		{
			((UnityEngine.TextMesh)this.textObject.GetComponent(typeof(UnityEngine.TextMesh))).text = "Downloading... " + (www.progress * 55032) + "/55032Kb";
			var progress = www.progress;
			var scale = this.loadingBar.localScale;
			scale.z = progress;
			this.loadingBar.localScale = scale;
			yield return null;
		}
		if (www.error != null)
		{
			UnityEngine.Debug.Log(www.error);
			((UnityEngine.TextMesh)this.textObject.GetComponent(typeof(UnityEngine.TextMesh))).text = www.error;
			// After five seconds a fresh copy of this coroutine restarts the download and this one
			// ends, so retries continue for as long as errors occur.
			yield return new UnityEngine.WaitForSeconds(5);
			this.StartCoroutine_Auto(this.DownloadFromOwnServer());
			yield break;
		}
		((UnityEngine.TextMesh)this.textObject.GetComponent(typeof(UnityEngine.TextMesh))).text = "Loading... ";
		UnityEngine.Debug.Log("About to create directory " + this.expPath);
		// The directory must exist before WriteAllBytes can create the file inside it.
		System.IO.Directory.CreateDirectory(this.expPath);
		string futureFile = GooglePlayDownloader.GetMainOBBPath_ifNoExist(this.expPath);
		UnityEngine.Debug.Log("About to create file " + futureFile);
		byte[] bytes = www.bytes;
		// If no bytes came back, nothing is written, but the reset and level load below still run.
		if (bytes != null)
		{
			System.IO.File.WriteAllBytes(futureFile, bytes);
			UnityEngine.Debug.Log("file created" + futureFile);
		}
		GooglePlayDownloader.resetPath();
		this.StartCoroutine_Auto(this.__loadMainLevel(""));
	}

	/// <summary>
	/// The parameter is not used; the two-second wait comes before the splash level loads.
	/// </summary>
	public System.Collections.IEnumerator __loadMainLevel(string param)
	{
		yield return new UnityEngine.WaitForSeconds(2);
		UnityEngine.Application.LoadLevel("000splash");
		yield break;
	}

	public int checkOBBFile()
	{
		// Storing the path here is a side effect that the download coroutines rely on.
		this.expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (this.expPath == null)
		{
			return -2;
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(this.expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(this.expPath);
			UnityEngine.Debug.Log("expPath " + this.expPath);
			UnityEngine.Debug.Log("Main " + mainPath);
			if (mainPath != null)
			{
				UnityEngine.Debug.Log("Main " + mainPath);
				return 1;
			}
			else
			{
				UnityEngine.Debug.Log("mainPath not available");
				return -1;
			}
		}
	}

	public System.Collections.IEnumerator checkPath()
	{
		while (true)
		{
			UnityEngine.Debug.Log(UnityEngine.Application.dataPath);
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
	}

	public void Main()
	{
	}

}
