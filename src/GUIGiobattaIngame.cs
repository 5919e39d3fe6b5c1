/*
 * Drives the in-game HUD and the 3D markers for a level, reading all values from the
 * giobattaManager in mSceneManager. Start hides the pop-ups and package icons, then chooses one
 * destination transform and one pump array by the saved level. From then on Update redraws the
 * stars, time, hearts and fuel bars every frame, and it pulses or resets the destination marker
 * depending on whether packages are carried. The pumps animate only between ShowPumps and
 * StopPumps. The package icons and the timed pop-ups change only when outside code calls
 * updatePackages or starts showOutOfFuel or showPlus as coroutines.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class GUIGiobattaIngame : MonoBehaviour
{
	public giobattaManager mSceneManager;
	/// <summary>
	/// Star count last shown on screen, so the star text is rewritten only when the manager's count
	/// changes.
	/// </summary>
	int lastStartsCount = 0;
	public TextMesh estrellasText;
	public TextMesh lifeText;
	public TextMesh lifeTextShadow;

	public TextMesh timeText;
	public TextMesh timeTextShadow;

	public Transform oilBarra;
	public Transform oilBarra2;
	public Transform oilBarra2_full;
	public GameObject outOfFuel;

	public GameObject plusText;
	public TextMesh plusTexts01;
	public TextMesh plusTexts02;
	public GameObject[] packages;

	public Transform destTransform01;
	public Transform destTransform02;
	public Transform destTransform03;
	public Transform destTransform04;

	/// <summary>
	/// Pump sets, one per level; Start copies one of them into pumpCurrentTransforms.
	/// </summary>
	public Transform[] pumpTransform01;
	public Transform[] pumpTransform02;
	public Transform[] pumpTransform03;
	public Transform[] pumpTransform04;
	public Transform[] pumpCurrentTransforms;

	public Transform destinationTransform;

	public void Start ()
	{
		plusText.SetActive(false);
		outOfFuel.SetActive(false);
		for (int i = 0; i < packages.Length; i++)
			packages [i].SetActive(false);
		
		GameProgress gP = GameGlobal.GetInstance ().gameProgress;
		int lvl = gP.gioLevel;
		// Only levels 1 to 4 are mapped, so any other level keeps whatever destinationTransform
		// and pumpCurrentTransforms held before.
		if (lvl == 1)
			destinationTransform = destTransform01;
		if (lvl == 2)
			destinationTransform = destTransform02;
		if (lvl == 3)
			destinationTransform = destTransform03;
		if (lvl == 4)
			destinationTransform = destTransform04;
		if (lvl == 1)
			pumpCurrentTransforms = pumpTransform01;
		if (lvl == 2)
			pumpCurrentTransforms = pumpTransform02;
		if (lvl == 3)
			pumpCurrentTransforms = pumpTransform03;
		if (lvl == 4)
			pumpCurrentTransforms = pumpTransform04;
	}

	/// <summary>
	/// Set by resetPumpDestination to end running animatePumps loops; each new loop clears it when
	/// it starts.
	/// </summary>
	bool stopPumpAnim = false;
	/// <summary>
	/// Guards against starting a second set of pump coroutines while one set is already running.
	/// </summary>
	bool isShowingPumps = false;
	public void ShowPumps(){
		if(isShowingPumps)
			return;
		isShowingPumps = true;
		foreach(Transform pTransform in pumpCurrentTransforms)
			StartCoroutine("animatePumps", pTransform);
	}
	public void StopPumps(){
		// The reset coroutines are started after the animations have stopped, so nothing scales
		// the pumps again once they are reset.
		StopCoroutine("animatePumps");
		foreach(Transform pTransform in pumpCurrentTransforms)
			StartCoroutine(resetPumpDestination(pTransform));
		isShowingPumps = false;
	}
	
	public void Update ()
	{
		if( lastStartsCount != mSceneManager.startsCount )
		{
			addStars();
			lastStartsCount = mSceneManager.startsCount;
		}
		
		timeText.text = string.Empty + (Mathf.RoundToInt( mSceneManager.totalTime ));
		timeTextShadow.text = timeText.text;

		// Builds one heart character per life point, so a life of 3 shows three hearts and a life
		// of 0 shows an empty string.
		lifeText.text = string.Empty;
		for(int i=0; i<mSceneManager.life; i++)
			lifeText.text += "♥";
		lifeTextShadow.text = lifeText.text;

		float scaleValue = mSceneManager.fuel / 100;
		Vector3 vScale = oilBarra.localScale;
		vScale.x = scaleValue;
		oilBarra.localScale = vScale;

		float oilBarra2_scaleValue = mSceneManager.fuel / 100;
		Vector3 vScale2 = oilBarra2.localScale;
		vScale2.x = oilBarra2_scaleValue;
		oilBarra2.localScale = vScale2;

		// Gives the complement of the bar above, so the x scales of oilBarra2 and oilBarra2_full
		// always add up to 1; a ratio of 0.4 gives 0.4 and 0.6.
		float scaleValue2 = 1 - (mSceneManager.fuel/100);
		Vector3 vScale3 = oilBarra2_full.localScale;
		vScale3.x = scaleValue2;
		oilBarra2_full.localScale = vScale3;

		// Called every frame, so the marker keeps pulsing while any package is carried and is held
		// at rest otherwise.
		if( mSceneManager.numPackages > 0 )
			animatePackageDestination();
		else
			resetPackageDestination();
	}

	/// <summary>
	/// Hides every icon and then shows the first numPackages of them, up to ten; for example, 3
	/// shows indices 0 to 2. The array needs at least that many entries.
	/// </summary>
	public void updatePackages()
	{
		for( int i=0; i<packages.Length; i++ )
			packages[i].SetActive(false);
		if( mSceneManager.numPackages >= 1 )
			packages[0].SetActive(true);
		if( mSceneManager.numPackages >= 2 )
			packages[1].SetActive(true);
		if( mSceneManager.numPackages >= 3 )
			packages[2].SetActive(true);
		if( mSceneManager.numPackages >= 4 )
			packages[3].SetActive(true);
		if( mSceneManager.numPackages >= 5 )
			packages[4].SetActive(true);
		if( mSceneManager.numPackages >= 6 )
			packages[5].SetActive(true);
		if( mSceneManager.numPackages >= 7 )
			packages[6].SetActive(true);
		if( mSceneManager.numPackages >= 8 )
			packages[7].SetActive(true);
		if( mSceneManager.numPackages >= 9 )
			packages[8].SetActive(true);
		if( mSceneManager.numPackages >= 10 )
			packages[9].SetActive(true);
	}

	public void addStars()
	{
		estrellasText.text = string.Empty + mSceneManager.startsCount;
		
		((TextMesh)estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = estrellasText.text;
	}

	/// <summary>
	/// Pulse direction of the destination marker: 1 grows it toward 2.5, and -1 shrinks it toward
	/// 0.5.
	/// </summary>
	int scaleSide = 1;

	public void animatePackageDestination(){
		float yValue = 0.8f;
		Vector3 vec = destinationTransform.position;
		vec.y = yValue;
		destinationTransform.position = vec;
		// Spins the marker at 200 degrees per second about its local y axis, independent of frame
		// rate.
		float sYvalue = destinationTransform.localRotation.eulerAngles.y + Time.deltaTime * 200;
		Quaternion q = destinationTransform.localRotation;
		Vector3 v = q.eulerAngles;
		v.y = sYvalue;
		q.eulerAngles = v;
		destinationTransform.localRotation = q;
		if(scaleSide == 1){
			// A Lerp toward 2.5 with factor deltaTime*2 never quite gets there, so the switch
			// happens at 2 instead. At 60 fps a scale of 1 grows to about 1.05 in one frame.
			float newValue = Mathf.Lerp(destinationTransform.localScale.x, 2.5f, Time.deltaTime * 2);
			Vector3 vScale = destinationTransform.localScale;
			vScale.x = newValue;
			destinationTransform.localScale = vScale;
			
			float newValue2 = Mathf.Lerp(destinationTransform.localScale.z, 2.5f, Time.deltaTime * 2);
			Vector3 vScale2 = destinationTransform.localScale;
			vScale2.z = newValue2;
			destinationTransform.localScale = vScale2;

			if(destinationTransform.localScale.x > 2)
				scaleSide = -1;
		}else{
			float newValue = Mathf.Lerp(destinationTransform.localScale.x, 0.5f, Time.deltaTime * 2);
			Vector3 vScale = destinationTransform.localScale;
			vScale.x = newValue;
			destinationTransform.localScale = vScale;
			
			float newValue2 = Mathf.Lerp(destinationTransform.localScale.z, 0.5f, Time.deltaTime * 2);
			Vector3 vScale2 = destinationTransform.localScale;
			vScale2.z = newValue2;
			destinationTransform.localScale = vScale2;

			// Switches back to growing below 1, so each pulse swings between about 1 and 2.
			if(destinationTransform.localScale.x < 1)
				scaleSide = 1;
		}
	}

	IEnumerator animatePumps(Transform mTransform){
		// This local copy means each pump keeps its own pulse phase, separate from the field used
		// by the destination marker.
		int scaleSide = 1;
		stopPumpAnim = false;
		while( !stopPumpAnim ){
			float yValue = 0.8f;
			Vector3 vec = mTransform.position;
			vec.y = yValue;
			mTransform.position = vec;
			if(scaleSide == 1){
				float newValue = Mathf.Lerp(mTransform.localScale.x, 2.5f, Time.deltaTime * 2);
				Vector3 vScale = mTransform.localScale;
				vScale.x = newValue;
				mTransform.localScale = vScale;
				
				float newValue2 = Mathf.Lerp(mTransform.localScale.z, 2.5f, Time.deltaTime * 2);
				Vector3 vScale2 = mTransform.localScale;
				vScale2.z = newValue2;
				mTransform.localScale = vScale2;
				
				if(mTransform.localScale.x > 2)
					scaleSide = -1;
			}else{
				float newValue = Mathf.Lerp(mTransform.localScale.x, 0.5f, Time.deltaTime * 2);
				Vector3 vScale = mTransform.localScale;
				vScale.x = newValue;
				mTransform.localScale = vScale;
				
				float newValue2 = Mathf.Lerp(mTransform.localScale.z, 0.5f, Time.deltaTime * 2);
				Vector3 vScale2 = mTransform.localScale;
				vScale2.z = newValue2;
				mTransform.localScale = vScale2;
				
				if(mTransform.localScale.x < 1)
					scaleSide = 1;
			}
			float rotation = mTransform.localRotation.eulerAngles.y + Time.deltaTime * 200;
			Quaternion q = mTransform.localRotation;
			Vector3 v = q.eulerAngles;
			v.y = rotation;
			q.eulerAngles = v;
			mTransform.localRotation = q;
			// Waits one frame between steps, so the loop runs once per frame until stopPumpAnim is
			// set or the coroutine is stopped.
			yield return null;
		}
	}

	public void resetPackageDestination(){
		// Only the rotation and the scale are checked before writing; the height is set again on
		// every call.
		if(destinationTransform.localRotation.eulerAngles.y != 0){
			int yValue = 0;
			Quaternion q = destinationTransform.localRotation;
			Vector3 v = q.eulerAngles;
			v.y = yValue;
			q.eulerAngles = v;
			destinationTransform.localRotation = q;
		}

		if(destinationTransform.localScale.x != 1){
			int newValue = 1;
			Vector3 vScale = destinationTransform.localScale;
			vScale.x = newValue;
			destinationTransform.localScale = vScale;
			
			int newValue2 = 1;
			Vector3 vScale2 = destinationTransform.localScale;
			vScale2.z = newValue2;
			destinationTransform.localScale = vScale2;
			
			// Resets the pulse so the next carry starts by growing from scale 1.
			scaleSide = 1;
		}
		float restHeight = 0.66f;
		Vector3 vc = destinationTransform.position;
		vc.y = restHeight;
		destinationTransform.position = vc;
	}

	public IEnumerator resetPumpDestination(Transform mTransform){
		stopPumpAnim = true;
		// Waiting a frame lets any animatePumps loop still running see the flag and exit before
		// this transform is reset.
		yield return null;
		if(mTransform.localRotation.eulerAngles.y != 0){
			int yValue = 0;
			Quaternion q = mTransform.localRotation;
			Vector3 v = q.eulerAngles;
			v.y = yValue;
			q.eulerAngles = v;
			mTransform.localRotation = q;
		}
		
		if(mTransform.localScale.x != 1){
			int newValue = 1;
			Vector3 vScale = mTransform.localScale;
			vScale.x = newValue;
			mTransform.localScale = vScale;
			
			int newValue2 = 1;
			Vector3 vScale2 = mTransform.localScale;
			vScale2.z = newValue2;
			mTransform.localScale = vScale2;

			scaleSide = 1;
		}
		float restHeight = 0.66f;
		Vector3 vc = mTransform.position;
		vc.y = restHeight;
		mTransform.position = vc;
	}

	/// <summary>
	/// Blinks the warning on and off four times at half-second steps, which takes 3.5 seconds, and
	/// always leaves it hidden.
	/// </summary>
	public IEnumerator showOutOfFuel(){
		outOfFuel.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		outOfFuel.SetActive(false);
	}

	public IEnumerator showPlus(int numPackages){
		plusTexts01.text = "+" + numPackages;
		plusTexts02.text = "+" + numPackages;
		plusText.SetActive(true);
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = true;
		((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
		float mTime = 0;
		// Makes four half-second waits, calling Play again after each one, so the pop-up stays up
		// for about 2 seconds. After that its animator is disabled and the pop-up is hidden until
		// the next call.
		while(mTime < 2) {
			yield return new WaitForSeconds(0.5f);
			((Animator)plusText.GetComponent(typeof(Animator))).Play("textScaleUp");
			mTime += 0.5f;
		}
		((Animator)plusText.GetComponent(typeof(Animator))).enabled = false;
		plusText.SetActive(false);
	}
}
