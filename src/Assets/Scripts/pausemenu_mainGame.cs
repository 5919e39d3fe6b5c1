/*
 * Pause menu wiring three buttons; Start hooks the click handlers and hides the menu. Close
 * restores time scale and popup level 1. Reset wipes PlayerPrefs, saved games and every file in
 * the persistent data folder before reloading the main scene. Save closes the menu, triggers the
 * progress object's pause handler and reloads the same scene.
 */
using System.IO;

[System.Serializable]
public class pausemenu_mainGame : UnityEngine.MonoBehaviour {

	public GenericButton closeButton;
	public GenericButton resetButton;
	public GenericButton saveButton;

	public virtual void Start()  {
		closeButton.clickDelegate += closeButton_click;
		resetButton.clickDelegate += resetButton_click;
		saveButton.clickDelegate += saveButton_click;
		gameObject.active = false;
	}

	public virtual void Update()  {
	}

	public virtual void closeButton_click()  {
		UnityEngine.Time.timeScale = 1;
		GameGlobal.GetInstance().gameProgress.currentPopUpLevel = 1;
		gameObject.active = false;
	}

	public virtual void resetButton_click()  {
		UnityEngine.PlayerPrefs.DeleteAll();
		LevelSerializer.SavedGames.Clear();
				
		UnityEngine.Time.timeScale = 1;
		GameGlobal.GetInstance().gameProgress.RestoreInitValues();
		GameGlobal.GetInstance().gameProgress.currentPopUpLevel = 0;
		string[] _files = Directory.GetFiles(UnityEngine.Application.persistentDataPath);
		
		// Deletes every file directly in the persistent data folder; subfolders are not touched.
		for (int _i = 0; _i < _files.Length; _i++) {
			File.Delete(_files[_i]);
		}
				
		UnityEngine.Application.LoadLevel("00Main_Calimero");
	}

	public virtual void saveButton_click()  {
		// Calls close first so time scale is back to 1 before the scene load.
		closeButton_click();

		GameProgress _progress = GameGlobal.GetInstance().gameProgress;
		_progress.currentPopUpLevel = 1;
		_progress.mineCartForMainGame = 1;
		_progress.OnApplicationPause(true);
		GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
		GameGlobal.GetInstance().gameProgress.currentPopUpLevel = 0;
		UnityEngine.Application.LoadLevel("00Main_Calimero");
	}

	public virtual void Main() {
	}
}
