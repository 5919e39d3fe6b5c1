/*
 * Counts totalTime down each frame. Once it drops below zero, plays the building_done sound, calls
 * finishStage on the GUIGiobatta attached to the guiCam-tagged object, and disables itself so this
 * runs once.
 */
using UnityEngine;
 
[System.Serializable]
public class giobattaManager : MonoBehaviour {
 	
	

	public float totalTime = 120;
	public int startsCount;
	public float fuel = 100;
	public int numPackages;
	
	public int life = 3;
 	
 	
 	private AudioSource sound_building_done;
	public void Start()
	{
		sound_building_done = GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public void Update ()
	{	
		totalTime-=Time.deltaTime;
		if(totalTime < 0)//finish
		{
			sound_building_done.Play();
			(GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIGiobatta)) as GUIGiobatta).finishStage();
			enabled = false;
		}
		
	}
 
 

}
