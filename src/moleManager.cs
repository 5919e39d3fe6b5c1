/*
 * Runs a timed whack-a-mole stage. Start waits two seconds, reads the level from the global game
 * progress and launches that level's spawning coroutine. Together with its helper coroutines, that
 * coroutine keeps asking random idle platforms to show moles until the countdown kept by Update
 * reaches zero. When time runs out, Update tells the GUI to finish the stage and restores the main
 * camera to full screen height. showMole07 claims three distinct platforms for a three-part mole
 * and checks that its parts are hit in order.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class moleManager : MonoBehaviour
{
	/// <summary>
	/// Star tally raised by addStar, which ignores calls once totalTime is zero or below.
	/// </summary>
	public int startsCount;
	/// <summary>
	/// Seconds left in the stage, set to 200 by the constructor; every spawning loop stops when
	/// this reaches zero.
	/// </summary>
	public float totalTime;
	public int combo=1;
	/// <summary>
	/// Keeps a second showMole07 sequence from starting while one is still being watched; cleared
	/// when that sequence ends.
	/// </summary>
	private bool isMole07 = false;
	/// <summary>
	/// Must hold at least one platform, because every random pick indexes into this array.
	/// </summary>
	public molePlatform[] platforms;
	private bool isFinished = false;
	
	protected GameProgress gProgress;

	public moleManager ()
	{
		totalTime = 200f;
	}

	/// <summary>
	/// A moleLevel outside 1 to 4 starts no spawner, but the countdown in Update still runs.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		gProgress = GameGlobal.GetInstance ().gameProgress;
		yield return new WaitForSeconds (2f);
		if (gProgress.moleLevel == 1)
			StartCoroutine (level01 ());
		if (gProgress.moleLevel == 2)
			StartCoroutine (level02 ());
		if (gProgress.moleLevel == 3)
			StartCoroutine (level03 ());
		if (gProgress.moleLevel == 4)
			StartCoroutine (level04 ());
		yield break;
	}

	public virtual void  addStar ()
	{
		// Stars that arrive after the countdown has expired are not counted.
		if (this.totalTime <= 0)
			return;

		this.startsCount++;
	}

	public virtual void  Update ()
	{
		if (isFinished)
						return;
		
		totalTime -= Time.deltaTime;
		
		// Clamping to zero and setting isFinished makes this block run only once, because later
		// frames return early.
		if (totalTime < 0) {
			isFinished = true;
			totalTime = 0f;
			isFinished = true;
					
			((GUIMole)GameObject.FindGameObjectWithTag ("guiCam").GetComponent (typeof(GUIMole))).finishStage();
			// Sets the camera's pixel height back to the full screen height.
			Rect camRect = Camera.mainCamera.pixelRect;
			camRect.height = Screen.height;
			Camera.mainCamera.pixelRect = camRect;
		}
	}
	

	public virtual void  fail ()
	{
	}

	public virtual IEnumerator level01 ()
	{
		StartCoroutine (level02_sub01 ());
		while ((totalTime > 0f)) {

			// Random.Range(1f, 3.99f) cast to int yields kinds 1 to 3; for example, 3.7 truncates
			// to 3.
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 3.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 3.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 3.99f)));
			// In the last 30 seconds each wave adds two extra moles.
			if ((totalTime < 30f)) {
									
				StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 3.99f)));
				yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
				StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 3.99f)));
				yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			}
			yield return new WaitForSeconds (2f);
		}
		yield break;
	}

	public virtual IEnumerator level02 ()
	{
		// Runs alongside the level02_sub01 burst; kinds here range from 1 to 4.
		StartCoroutine (level02_sub01 ());
		while ((totalTime > 0f)) {
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (2f);
		}
		yield break;
	}

	public virtual IEnumerator level02_sub01 ()
	{
		// Every 10 seconds, four kind-1 moles are requested at the same moment.
		while ((totalTime > 0f)) {
			yield return new WaitForSeconds (10f);
			StartCoroutine (showMole (1));
			StartCoroutine (showMole (1));
			StartCoroutine (showMole (1));
			StartCoroutine (showMole (1));
		}
		yield break;
	}

	public virtual IEnumerator level02_sub02 ()
	{
		// One cycle takes 30 seconds: two kind-2 moles after 15 seconds, then two kind-2 and two
		// kind-1 moles after another 15.
		while ((totalTime > 0f)) {
			yield return new WaitForSeconds (15f);
			StartCoroutine (showMole (2));
			StartCoroutine (showMole (2));
			yield return new WaitForSeconds (15f);
			StartCoroutine (showMole (2));
			StartCoroutine (showMole (2));
			StartCoroutine (showMole (1));
			StartCoroutine (showMole (1));
		}
		yield break;
	}

	public virtual IEnumerator level03 ()
	{
		StartCoroutine (level02_sub02 ());
		while ((totalTime > 0f)) {
			// Half the waves try to start the three-part mole, which returns at once if one is
			// already active.
			if (UnityEngine.Random.value > 0.5f)
							StartCoroutine (showMole07 ());
			
						
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			
			// Range(4f, 6.99f) yields kinds 4 to 6.
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (4f, 6.99f)));	
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));	
						
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 6.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 4.99f)));
			yield return new WaitForSeconds (2f);
		}
	}

	public virtual IEnumerator level04 ()
	{
		// Both burst helpers run at once, and every wave also requests the three-part mole.
		StartCoroutine (level02_sub01 ());
		StartCoroutine (level02_sub02 ());
		while ((totalTime > 0f)) {

			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 6.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (1f, 6.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (4f, 6.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (4f, 6.99f)));
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));
			StartCoroutine (showMole ((int)UnityEngine.Random.Range (4f, 6.99f)));					
			StartCoroutine (showMole07 ());
			
			yield return new WaitForSeconds (2f);
		}
	}

	/// <summary>
	/// Retries a fresh random platform each frame until one is Idle, then waits for that platform's
	/// show coroutine to finish. It keeps waiting for as long as no platform is Idle.
	/// </summary>
	public virtual IEnumerator showMole (int kind)
	{
		// Random.value can return 1.0, which gives an index equal to Length; for example, with 5
		// platforms the index becomes 5 and is pulled back to 4.
		int i = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
		if (i == platforms.Length)
			i--;
		molePlatform mole = platforms [i];
		while ((mole.moleState != molePlatformState.Idle)) {
			i = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
			
			if (i == platforms.Length)
				i--;
			mole = platforms [i];
			yield return 0;
		}
		
		yield return StartCoroutine (mole.show (kind));
	}

	public virtual IEnumerator showMole07 ()
	{
		if (isMole07)
			yield break;
		isMole07 = true;
		
		int i = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
		if (i == platforms.Length)
			i--;
		molePlatform mole1 = platforms [i];
		while ((mole1.moleState != molePlatformState.Idle)) {
			i = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
			
			if (i == platforms.Length)
				i--;
			mole1 = platforms [i];
			yield return 0;
		}
		
		// Switching to Manual takes this platform out of the Idle pool, so the later searches
		// cannot pick it; the index comparisons enforce the same rule.
		mole1.moleState = molePlatformState.Manual;
		
		int j = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
		if (j == platforms.Length)
			j--;
		molePlatform mole2 = platforms [j];
		while ((mole2.moleState != molePlatformState.Idle || i == j)) {
			j = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
			
			if (j == platforms.Length)
				j--;
			mole2 = platforms [j];
			yield return 0;
		}
		
		mole2.moleState = molePlatformState.Manual;
		
		int k = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
		if (k == platforms.Length)
			k--;
		molePlatform mole3 = platforms [k];
		while ((mole3.moleState != molePlatformState.Idle || (j == k || (i == k || i == j)))) {
			k = Mathf.FloorToInt (UnityEngine.Random.value * platforms.Length);
			if (k == platforms.Length)
				k--;
			mole3 = platforms [k];
			yield return 0;
		}
		
		mole3.moleState = molePlatformState.Manual;
		
		// Instantiates the three part prefabs and hands one to each claimed platform.
		GameObject a = (GameObject)GameObject.Instantiate ((GameObject)Resources.Load ("mole_07a", typeof(GameObject)));
		GameObject b = (GameObject)GameObject.Instantiate ((GameObject)Resources.Load ("mole_07b", typeof(GameObject)));
		GameObject c = (GameObject)GameObject.Instantiate ((GameObject)Resources.Load ("mole_07c", typeof(GameObject)));
		StartCoroutine (mole1.manualShow (a));
		StartCoroutine (mole2.manualShow (b));
		StartCoroutine (mole3.manualShow (c));
		
		mole07 ma = (mole07)a.GetComponent (typeof(mole07));	
		mole07 mb = (mole07)b.GetComponent (typeof(mole07));	
		mole07 mc = (mole07)c.GetComponent (typeof(mole07));
		
		yield return new WaitForSeconds (0.2f);
		
		// times records progress: 1 after only a succeeds, 2 after a then b, 3 after all three in
		// order, which plays good and becomes 100. A value of 200 marks a failed order. The loop
		// ends once times exceeds 3 or part a reaches state -1.
		int times = 0;
		while ((ma.state != -1 && times <= 3)) {
			if (times == 0 && ma.success && !mb.success && !mc.success) {
				
				UnityEngine.Debug.Log ("primero");
				times = 1;
			}
			
			if (times == 1 && ma.success && mb.success && !mc.success) {
				UnityEngine.Debug.Log ("segundo");
				times = 2;
			}
			
			if (times == 2 && ma.success && mb.success && mc.success) {
				UnityEngine.Debug.Log ("tercero");
				times = 3;
			}
			
			// For example, if b succeeds first, times stays 0; when all three later succeed, times
			// becomes 200 and no good animation plays.
			if (times < 2 && ma.success && mb.success && mc.success) {
				times = 200;
			}
			
			if (times < 2) {
				// Any part reaching state -1 before the first two have succeeded in order ends the
				// sequence without reward.
				if (ma.state == -1 || mb.state == -1 || mc.state == -1) {
					times = 200;
				}
			}
			
			if (times == 3) {
				times = 100;
				StartCoroutine (ma.good ());
				StartCoroutine (mb.good ());
				StartCoroutine (mc.good ());
			}
			
			yield return 0;
		}
		
		yield return 0;
		
		// Lets the next showMole07 call start a new sequence.
		isMole07 = false;
	}

	/// <summary>
	/// Not started by Start. Every 3 to 10 seconds it picks one random platform, waits until it is
	/// Idle, then chooses a kind by splitting 0 to 10 into six bands of about 1.667; for example,
	/// mRand 4.0 falls below 5.0 and shows kind 3.
	/// </summary>
	public virtual IEnumerator levelkk ()
	{
		while (true) {
			yield return new WaitForSeconds (UnityEngine.Random.Range (3f, 10f));
			
			// The integer Range excludes its maximum, so no index clamp is needed here.
			molePlatform mMole = platforms [UnityEngine.Random.Range (0, platforms.Length)];
			while ((mMole.moleState != molePlatformState.Idle))
				yield return null;
			
			float mRand = UnityEngine.Random.value;
			mRand *= 10f;
			float numChars = 6.0f;
			if (mRand < 10 / numChars * 1)
				StartCoroutine (mMole.show (1));
			else if (mRand < 10 / numChars * 2)
				StartCoroutine (mMole.show (2));
			else if (mRand < 10 / numChars * 3)
				StartCoroutine (mMole.show (3));
			else if (mRand < 10 / numChars * 4)
				StartCoroutine (mMole.show (4));
			else if (mRand < 10 / numChars * 5)
				StartCoroutine (mMole.show (5));
			else
				StartCoroutine (mMole.show (6));
		}
	}

	public virtual void  Main ()
	{
	}

}
