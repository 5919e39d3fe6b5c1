/*
 * Runs the main menu scene. Start fixes the frame rate, wires every menu button's delegate to a
 * handler here, fades in from black and starts the music. The handlers slide a shared pivot
 * between menu panels, fade to black before loading the main game or a mini-game scene, or wipe
 * all saved progress. The Facebook and help buttons must be held for two seconds behind a
 * progress-bar dialog before they act. state and isPivot are shared by both slide coroutines;
 * kidsTime is shared by both hold-to-confirm coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainScreenManager : MonoBehaviour {
	public GenericButton playButton;
	public GenericButton optionsButton;
	public GenericButton optionsBackButton;
	public GenericButton resetButton; 
	
	public GenericButton miniGamesButton;
	public GenericButton backMiniGamesButton;
	
	public GenericButton faceBookButton;
	public GenericButton helpButton;
	
	public GenericButton mineCartButton;
	public GenericButton moleButton;
	public GenericButton flappyButton;
	public GenericButton giobattaButton;
	public GenericButton memoryButton;
	
	
	public Transform pivot;
	/// <summary>
	/// 0 means the pivot rests at its home position, 1 means it is slid out; both slide coroutines
	/// read and flip this same value.
	/// </summary>
	public int state;
	/// <summary>
	/// Busy flag: set while a slide runs so that a second click during the animation is ignored.
	/// </summary>
	public bool isPivot;
	
	
	TransNegro mTrans;
	
	protected GameProgress gProgress;
	
	DialogResponse dialogResponse;
	public GameObject mDialog;
	public GameObject kidsDialog;
	public Transform barraDialog;
	
	/// <summary>
	/// Hold timer for the kids dialog. It counts up while a button is held, counts down through a
	/// one-second grace period after release, and is 0 when the dialog is closed.
	/// </summary>
	float kidsTime;
	
	
	public IEnumerator Start(){
	
		Debug.Log(Application.targetFrameRate);
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On mobile the scene is reloaded once after setting 60 fps, so Start runs again; the
			// second run passes this check and continues.
			if(Application.targetFrameRate != 60)
			{
				QualitySettings.vSyncCount = 0;
				Application.targetFrameRate = 60;
				Application.LoadLevel("00Main_Calimero");
			}	
		}
		else{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 6000;
		}
		
		gProgress = GameGlobal.GetInstance().gameProgress;
		mTrans = GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro)) as TransNegro;
		
		playButton.clickDelegate += playButton_click;
		resetButton.clickDelegate += resetButton_click;
		miniGamesButton.clickDelegate += miniGamesButton_click;
		backMiniGamesButton.clickDelegate += backMiniGamesButton_click;
	
		mineCartButton.clickDelegate += mineCartButton_click;
		moleButton.clickDelegate += moleButton_click;
		flappyButton.clickDelegate += flappyButton_click;
		giobattaButton.clickDelegate += giobattaButton_click;
		memoryButton.clickDelegate += memoryButton_click;
		
		faceBookButton.start_clickDelegate += faceBookButton_click;
		helpButton.start_clickDelegate += helpButton_click;
		
		optionsButton.clickDelegate += optionsButton_click;
		optionsBackButton.clickDelegate += optionsBackButton_click;
	
		Time.timeScale = 1;

		StartCoroutine(((TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro))).ForceBlack());
		// The screen is held black for half a second before fading in, so the menu does not appear
		// mid-setup.
		yield return new WaitForSeconds(.5f);

		StartCoroutine(((TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro))).BlackToNormal());
		StartCoroutine(GameGlobal.GetInstance().mMusic.mStart());


		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		Screen.orientation = ScreenOrientation.AutoRotation;
		yield return new WaitForSeconds(.5f);
	}
	
	
	public IEnumerator Change_Window(){
		if(isPivot) yield break;
		isPivot = true;
		
		float mTime = 0;
		Vector3 pivotPosition;
		
		// Lerps toward 21 rather than 20 because Lerp only approaches its target; aiming past it
		// lets y cross 20 in finite time. At 60 fps each frame closes 8% of the gap, so from 0 it
		// takes about 37 frames (about 0.6 s). mTime = 100 ends the loop at once, and the
		// one-second cap ends it regardless.
		if(state == 0){
			mTime = 0;
			while(mTime < 1)
			{
				pivotPosition = pivot.localPosition;
				pivotPosition.y = Mathf.Lerp(pivot.localPosition.y, 21, Time.deltaTime*5);
				pivot.localPosition = pivotPosition;
				
				if(pivot.localPosition.y > 20)	 mTime = 100;
				
				mTime += Time.deltaTime;
				yield return null;
			}
			
			pivotPosition = pivot.localPosition;
			pivotPosition.y = 20;
			pivot.localPosition = pivotPosition;
			state = 1;
		}
		else if(state == 1){
			mTime = 0;
			while(mTime < 1)
			{
				pivotPosition = pivot.localPosition;
				pivotPosition.y = Mathf.Lerp(pivot.localPosition.y, -1, Time.deltaTime*5);
				pivot.localPosition = pivotPosition;
				
				if(pivot.localPosition.y < 0)	 mTime = 100;
				
				mTime += Time.deltaTime;
				yield return null;
			}
			
			pivotPosition = pivot.localPosition;
			pivotPosition.y = 0;
			pivot.localPosition = pivotPosition;
			state = 0;
		}
		
		isPivot = false;
	}
	
	
	public IEnumerator Change_Window_Options(){
		if(isPivot) yield break;
		isPivot = true;
		
		float mTime = 0;
		Vector3 pivotPosition;
		
		// Same scheme on x: slides to -30 by aiming at -31, and back to 0 by aiming at 1. It reads
		// and writes the same state as Change_Window.
		if(state == 0){
			mTime = 0;
			while(mTime < 1)
			{
				pivotPosition = pivot.localPosition;
				pivotPosition.x = Mathf.Lerp(pivot.localPosition.x, -31, Time.deltaTime*5);
				pivot.localPosition = pivotPosition;
				
				if(pivot.localPosition.x < -30)	 mTime = 100;
				
				mTime += Time.deltaTime;
				yield return null;
			}
			
			pivotPosition = pivot.localPosition;
			pivotPosition.x = -30;
			pivot.localPosition = pivotPosition;
			state = 1;
		}
		else if(state == 1){
			mTime = 0;
			while(mTime < 1)
			{
				pivotPosition = pivot.localPosition;
				pivotPosition.x = Mathf.Lerp(pivot.localPosition.x, 1, Time.deltaTime*5);
				pivot.localPosition = pivotPosition;
				
				if(pivot.localPosition.x > 0)	 mTime = 100;
				
				mTime += Time.deltaTime;
				yield return null;
			}
			
			pivotPosition = pivot.localPosition;
			pivotPosition.x = 0;
			pivot.localPosition = pivotPosition;
			state = 0;
		}
		
		isPivot = false;
	}
	
	
	public void helpButton_click(){
		StartCoroutine(kids_click_help());
	}
	
	/// <summary>
	/// The actual help action, reached only after the two-second hold in kids_click_help.
	/// </summary>
	public void _helpButton_click(){
		Application.OpenURL("http://203.0.113.10/calimero/calimero_web/help.htm");
	}
	
	public void faceBookButton_click(){
		StartCoroutine(kids_click());
	}
	
	public void _faceBookButton_click(){
		StartCoroutine(loginIntoFacebook());
	}
	
	/// <summary>
	/// Hold-to-confirm gate for the Facebook button; kids_click_help is identical except for the
	/// dialog position and the action it triggers.
	/// </summary>
	public IEnumerator kids_click(){
		Animator kidsAnimator = (Animator)kidsDialog.GetComponent(typeof(Animator));
		Vector3 parentPosition = kidsAnimator.transform.parent.localPosition;
		parentPosition.x = 6;
		kidsAnimator.transform.parent.localPosition = parentPosition;
		
		Vector3 barraScale;
		
		// A fresh run reactivates the dialog one frame after deactivating it so that PopUpShow
		// plays from the start. A nonzero kidsTime means the dialog is still in its grace period,
		// so it is kept open and the timer restarts.
		if(kidsTime == 0){
			kidsDialog.active = false;
			yield return null;
			kidsDialog.active = true;
			kidsAnimator.Play("PopUpShow");
			
			barraScale = barraDialog.localScale;
			barraScale.x = 0;
			barraDialog.localScale = barraScale;
		}
		else kidsTime = 0;
	
			
		while(faceBookButton.isPressed){
			
			barraScale = barraDialog.localScale;
			// The bar fills as kidsTime/2, so one second of holding gives scale 0.5 and two
			// seconds gives a full bar.
			barraScale.x = kidsTime/2;
			barraDialog.localScale = barraScale;
			kidsTime += Time.deltaTime;
			
			yield return null;
			if(kidsTime > 2){
				break;
			}
		}
		
		// Held past two seconds: runs the action and closes the dialog.
		if(kidsTime > 2){
			_faceBookButton_click();
			kidsAnimator.Play("UnShow");
			kidsTime = 0;
			yield break;
		}
	
		barraScale = barraDialog.localScale;
		barraScale.x = 0;
		barraDialog.localScale = barraScale;
		// Released early: the dialog stays open for one more second. If the button is pressed
		// again, this loop exits with kidsTime above zero, so a new run skips the popup.
		kidsTime = 1;
		while(kidsTime > 0 && !faceBookButton.isPressed){
			
			kidsTime -= Time.deltaTime;
			
			yield return null;	
		}
		
		if(faceBookButton.isPressed == false){
			kidsTime = 0;
			kidsAnimator.Play("UnShow");	
		}
	}
	
	public IEnumerator kids_click_help(){
		Animator kidsAnimator = (Animator)kidsDialog.GetComponent(typeof(Animator));
		Vector3 parentPosition = kidsAnimator.transform.parent.localPosition;
		parentPosition.x = 15;
		kidsAnimator.transform.parent.localPosition = parentPosition;
		
		Vector3 barraScale;
		
		if(kidsTime == 0){
			kidsDialog.active = false;
			yield return null;
			kidsDialog.active = true;
			kidsAnimator.Play("PopUpShow");
			
			barraScale = barraDialog.localScale;
			barraScale.x = 0;
			barraDialog.localScale = barraScale;
		}
		else kidsTime = 0;
	
			
		while(helpButton.isPressed){
			
			barraScale = barraDialog.localScale;
			barraScale.x = kidsTime/2;
			barraDialog.localScale = barraScale;
			kidsTime += Time.deltaTime;
			
			yield return null;
			if(kidsTime > 2){
				break;
			}
		}
		
		if(kidsTime > 2){
			_helpButton_click();
			kidsAnimator.Play("UnShow");
			kidsTime = 0;
			yield break;
		}
	
		barraScale = barraDialog.localScale;
		barraScale.x = 0;
		barraDialog.localScale = barraScale;
		kidsTime = 1;
		while(kidsTime > 0 && !helpButton.isPressed){
			
			kidsTime -= Time.deltaTime;
			
			yield return null;	
		}
		
		if(helpButton.isPressed == false){
			kidsTime = 0;
			kidsAnimator.Play("UnShow");	
		}
	}
	
	public IEnumerator loginIntoFacebook()
	{
		bool facebookLogged = false;
		
		facebookLogged = FacebookCombo.isSessionValid();
		
		if(facebookLogged == false){
			// Raises the popup level while the dialog is shown; it is reset to 0 on every exit
			// path.
			gProgress.currentPopUpLevel = 20;
			mDialog.active = true;
			
			dialogResponse = (DialogResponse)mDialog.GetComponent(typeof(DialogResponse));
			
			// -1 marks "no answer yet". The loop below polls each frame until DialogResponse sets
			// another value, and only 1 starts the login.
			dialogResponse.response = -1;
			dialogResponse.disableButtons(); dialogResponse.initButtons();
			
			// Sets a translation key, then replaces it with its translated text and shrinks it to
			// fit width 8.
			dialogResponse.mText.text = "Facebook_text_connect";
			dialogResponse.mText.text = GameGlobal.GetInstance().mTranslate.translate(dialogResponse.mText.text);
			
			TextSize myTextSize = null;
			
			myTextSize = new TextSize(dialogResponse.mText);
			Debug.Log(myTextSize.width);
			myTextSize.FitToWidth(8);
			
			while(dialogResponse.response == -1){
				yield return null;
			}
			
			
			if(dialogResponse.response == 1){
				
				string[] permissions = new string[]{"email", "user_friends"};
				FacebookCombo.loginWithReadPermissions(permissions);
				
				
			}
			
			mDialog.active = false;
			gProgress.currentPopUpLevel = 0;
		}
		else gProgress.currentPopUpLevel = 0;
	}
	
	public void playButton_click()
	{	
		// Disables the collider so a second tap cannot start loadMainGame twice.
		playButton.transform.collider.enabled = false;
		StartCoroutine(loadMainGame());  
	}
	
	public void resetButton_click()
	{
		// Clears preferences, serialized saves and in-memory progress, then deletes the files at
		// the top level of the persistent data folder (GetFiles does not recurse into subfolders).
		// It then reloads the starting scene.
		PlayerPrefs.DeleteAll();
		LevelSerializer.SavedGames.Clear();
		
		Time.timeScale = 1;
		GameGlobal.GetInstance().gameProgress.RestoreInitValues();
		
		
		GameGlobal.GetInstance().gameProgress.currentPopUpLevel = 0;
		PlayerPrefs.Save();
		
		
		
		/*Clean save folder*/
		foreach (string file in System.IO.Directory.GetFiles(Application.persistentDataPath))
		{
			System.IO.File.Delete(file);
		}
		
		Application.LoadLevel("00Main_Calimero");

	}
	
	public IEnumerator loadMainGame()
	{	
		// Waits one frame after ForceWhite so the fade to black starts from white.
		StartCoroutine(mTrans.ForceWhite());  
		yield return null;
		
		StartCoroutine(mTrans.NormalToBlack());  
		while(mTrans.isBlack == false) yield return null;
		
		gProgress.loadingCam.enabled = true;
		
		gProgress.currentPopUpLevel = 1;
		gProgress.miniGameFromMainGUI = false; 
		 
		string levelData = PlayerPrefs.GetString("SavedGame",string.Empty);
		// A nonempty "SavedGame" preference resumes through gProgress; otherwise a new game starts
		// in the first scene.
		if(!string.IsNullOrEmpty( levelData ))
			gProgress.LoadScene();
		else{
			gProgress.loadingCam.enabled = true;
			Application.LoadLevel("test_cam04");
		}
		
	}
	
	
	
	public void optionsButton_click(){
		StartCoroutine(Change_Window_Options());
	}

	public void optionsBackButton_click(){
		StartCoroutine(Change_Window_Options());
	}
	
	
	public void miniGamesButton_click(){
		StartCoroutine(Change_Window());
	}
	
	public void backMiniGamesButton_click(){
		StartCoroutine(Change_Window());
	}
	
	public IEnumerator loadMiniGame(string level)
	{	
		// Records that the mini-game was entered from the menu, then loads its scene only once the
		// screen is fully black.
		gProgress.miniGameFromMainGUI = true;
		
		StartCoroutine(mTrans.NormalToBlack());  
		while(mTrans.isBlack == false) yield return null;
		 
		Application.LoadLevel(level);
	}
	
	
	public void mineCartButton_click(){
		StartCoroutine(loadMiniGame("carretaSelectLevel"));
	}
	
	public void moleButton_click(){
		StartCoroutine(loadMiniGame("moleSelectLevel"));
	}

	public void flappyButton_click(){
		StartCoroutine(loadMiniGame("flappySelectLevel"));
	}

	public void giobattaButton_click(){
		StartCoroutine(loadMiniGame("gioSelectLevel"));
	}
	
	public void memoryButton_click(){
		StartCoroutine(loadMiniGame("memorySelectLevel"));
	}

}
