/*
 * On start, wipes PlayerPrefs and saved games, restores time scale, reloads test_cam04.
 */
using UnityEngine;

[System.Serializable]
public class reset_test04 : MonoBehaviour {

	
	public virtual void Start (){
		
		PlayerPrefs.DeleteAll();
		
		LevelSerializer.SavedGames.Clear();
		Time.timeScale = 1;
		Application.LoadLevel("test_cam04");
	}
}
