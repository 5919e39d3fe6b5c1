/*
 * Runs one level of the package game. Start reads the level from the saved game progress, starts
 * that level's timed pacman schedule and shows only that level's object. It copies that level's
 * four placement bounds and then starts mUpdate, which keeps asking generateOne for packages.
 * generateOne caps the packages in play, draws random whole-unit points inside the bounds and
 * retries frame by frame until a point is accepted, then spawns a package there. The free point
 * and the bounds are fields shared by every running placement attempt.
 */
using UnityEngine;
using System.Collections;
using System;
[Serializable]
public class GiobattaGenerator : MonoBehaviour {
	public int currentLevel;
	private int numOfPackages;
	private Vector3 freePoint;
	public giobattaManager mSceneManager;
	public GameObject pacmanGreen;
	public GameObject pacmanRed;
	public GameObject pacmanYellow;
	public GameObject level01;
	public GameObject level02;
	public GameObject level03;
	public GameObject level04;
	private float packagePos01;
	private float packagePos02;
	private float packagePos03;
	private float packagePos04;
	public float[] packagePosLevel01;
	public float[] packagePosLevel02;
	public float[] packagePosLevel03;
	public float[] packagePosLevel04;
	private AudioSource sound_plantation_collect;
	private AudioSource sound_package_ready;
	public GiobattaGenerator (){
		// Level 1 applies until Start overwrites it from the saved game progress.
		currentLevel = 1;
	}
	// Use this for initialization
	public virtual void Start (){
		sound_plantation_collect = (AudioSource) GameObject.Find("00Music2D/plantation_collect").GetComponent(typeof(AudioSource));
		sound_package_ready = (AudioSource) GameObject.Find("00Music2D/package_ready").GetComponent(typeof(AudioSource));
		// Everything below depends on currentLevel, so it is read first. Only the values 1 to 4
		// select a schedule, a level object, bounds and a wait time.
		GameProgress gProg = GameGlobal.GetInstance().gameProgress;
		currentLevel=gProg.gioLevel;
		if (currentLevel==1){
			StartCoroutine_Auto(generateNewPacman01());
		}
		if (currentLevel==2){
			StartCoroutine_Auto(generateNewPacman02());
		}
		if (currentLevel==3){
			StartCoroutine_Auto(generateNewPacman03());
		}
		if (currentLevel==4){
			StartCoroutine_Auto(generateNewPacman04());
		}
		// All four level objects are hidden before the current one is shown, so exactly one stays
		// active for levels 1 to 4.
		level01.active = false;
		level02.active = false;
		level03.active = false;
		level04.active = false;
		if (currentLevel == 1){
			level01.active = true;
		}
		if (currentLevel == 2){
			level02.active = true;
		}
		if (currentLevel == 3){
			level03.active = true;
		}
		if (currentLevel == 4){
			level04.active = true;
		}
		// Each level array needs at least four values. Elements 0 and 1 bound x, and elements 2
		// and 3 bound z, for package placement.
		if (currentLevel == 1){
			packagePos01 = packagePosLevel01[0];
			packagePos02 = packagePosLevel01[1];
			packagePos03 = packagePosLevel01[2];
			packagePos04= packagePosLevel01[3];
		}
		if (currentLevel == 2){
			packagePos01 = packagePosLevel02[0];
			packagePos02 = packagePosLevel02[1];
			packagePos03 = packagePosLevel02[2];
			packagePos04= packagePosLevel02[3];
		}
		if (currentLevel == 3){
			packagePos01 = packagePosLevel03[0];
			packagePos02 = packagePosLevel03[1];
			packagePos03 = packagePosLevel03[2];
			packagePos04= packagePosLevel03[3];
			// Level 3 also gets one green pacman immediately, on top of its timed schedule.
			newPacmanGreen();
		}
		if (currentLevel == 4){
			packagePos01 = packagePosLevel04[0];
			packagePos02 = packagePosLevel04[1];
			packagePos03 = packagePosLevel04[2];
			packagePos04= packagePosLevel04[3];
		}
		// mUpdate starts generateOne on its first pass, so together with the next line two
		// placement attempts begin in the first frame.
		StartCoroutine_Auto(mUpdate());
		StartCoroutine_Auto(generateOne());
	}
	
	/// <summary>
	/// Each schedule runs once. Level 1 waits 25 s before each of its four spawns, so the last one,
	/// yellow, appears after 100 s.
	/// </summary>
	public virtual IEnumerator generateNewPacman01 (){
		yield return new WaitForSeconds(25);
		newPacmanGreen();
		yield return new WaitForSeconds(25);
		newPacmanGreen();
		yield return new WaitForSeconds(25);
		newPacmanRed();
		yield return new WaitForSeconds(25);
		newPacmanYellow();
	}
	
	/// <summary>
	/// Level 2 spawns green at once, then one more pacman every 20 s.
	/// </summary>
	public virtual IEnumerator generateNewPacman02 (){
		newPacmanGreen();
		yield return new WaitForSeconds(20);
		newPacmanRed();
		yield return new WaitForSeconds(20);
		newPacmanGreen();
		yield return new WaitForSeconds(20);
		newPacmanYellow();
	}
	
	public virtual IEnumerator generateNewPacman03 (){
		yield return new WaitForSeconds(18);
		newPacmanRed();
		yield return new WaitForSeconds(18);
		newPacmanYellow();
		yield return new WaitForSeconds(18);
	}
	
	/// <summary>
	/// Level 4 has four spawns 18 s apart, the last two of them red.
	/// </summary>
	public virtual IEnumerator generateNewPacman04 (){
		yield return new WaitForSeconds(18);
		newPacmanYellow();
		yield return new WaitForSeconds(18);
		newPacmanGreen();
		yield return new WaitForSeconds(18);
		newPacmanRed();
		yield return new WaitForSeconds(18);
		newPacmanRed();
	}
	
	public virtual void  newPacmanGreen (){
		// Each spawn clones the assigned prefab, activates the clone and plays the collect sound.
		GameObject pacman = (GameObject)UnityEngine.Object.Instantiate(pacmanGreen);
		pacman.active = true;
		sound_plantation_collect.Play();
	}
	
	public virtual void  newPacmanYellow (){
		GameObject pacman = (GameObject)UnityEngine.Object.Instantiate(pacmanYellow);
		pacman.active = true;
		sound_plantation_collect.Play();
	}
	
	public virtual void  newPacmanRed (){
		GameObject pacman = (GameObject)UnityEngine.Object.Instantiate(pacmanRed);
		pacman.active = true;
		sound_plantation_collect.Play();
	}
	
	/// <summary>
	/// Runs for the life of the component. It starts a placement attempt every 2 s on level 1,
	/// every 3 s on levels 2 and 4, and every 4 s on level 3. Attempts can overlap while an earlier
	/// one is still searching.
	/// </summary>
	public virtual IEnumerator mUpdate (){
		while (true){
			StartCoroutine_Auto(generateOne());
			if (currentLevel == 1){
				yield return new WaitForSeconds(2);
			}
			if (currentLevel == 2){
				yield return new WaitForSeconds(3);
			}
			if (currentLevel == 3){
				yield return new WaitForSeconds(4);
			}
			if (currentLevel == 4){
				yield return new WaitForSeconds(3);
			}
		}
	}
	
	public virtual IEnumerator generateOne (){
		// Packages lying in the scene plus those the scene manager reports carried are capped at
		// 10. For example, 7 lying and 3 carried stop the attempt here.
		Package[] gioPackages = (Package[]) UnityEngine.Object.FindObjectsOfType(typeof(Package));
		if (gioPackages != null){
			if ((gioPackages.Length + this.mSceneManager.numPackages) >= 10){
				yield break;
			}
		}
		// Random.Range is inclusive for floats, and the result is rounded to a whole unit. With
		// bounds 2 and 8, a draw of 5.6 gives x = 6. The height is fixed at 0.52.
		freePoint.x = Mathf.RoundToInt(UnityEngine.Random.Range(packagePos01, packagePos02));
		freePoint.z = Mathf.RoundToInt(UnityEngine.Random.Range(packagePos03, packagePos04));
		freePoint.y = 0.52f;
		Vector3 origin;
		Vector3 direction;
		RaycastHit hit04;
		// The ray starts one unit above the point and reaches 3 units down against layer mask
		// 2048.
		origin = (freePoint + Vector3.up);
		direction = (Vector3.up * -1);
		bool collision=true;
		if ((Physics.Raycast(origin, direction, out hit04, 3F, 2048))){
			collision=true;
		}
		else{
			collision=false;
		}
		NavMeshHit mHit;
		// The loop ends once the point lies within 0.2 of the navmesh in the Default area, or once
		// the ray hit something. Otherwise it waits a frame and draws a new point, so one search
		// can span many frames.
		while (!(NavMesh.SamplePosition(freePoint, out mHit, 0.2F, (1 << NavMesh.GetNavMeshLayerFromName("Default")))||(collision))){
			yield return null;
			freePoint.x = Mathf.RoundToInt(UnityEngine.Random.Range(packagePos01, packagePos02));
			freePoint.z = Mathf.RoundToInt(UnityEngine.Random.Range(packagePos03, packagePos04));
			freePoint.y = 0.52f;
			origin = (freePoint + Vector3.up);
			direction = (Vector3.up * -1);
			if ((Physics.Raycast(origin, direction, out hit04, 3F, 2048))){
				collision=true;
			}
			else{
				collision=false;
			}
		}
		// The package prefab is loaded by name from a Resources folder on every spawn.
		GameObject mPackageGO = (GameObject)Instantiate(((GameObject) Resources.Load("GioPackage", typeof(GameObject))));
		mPackageGO.transform.position=freePoint;
		sound_package_ready.Play();
	}
}
