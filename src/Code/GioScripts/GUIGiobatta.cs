/*
 * Runs the pause menu and the end-of-stage reward screen for this minigame. Start finds the
 * sounds, the fade object and the scene manager, then subscribes the button handlers. finishStage
 * switches to the reward screen and starts updateRewardScore, which saves the best star count for
 * the level, animates the count and writes the reward into the shared GameProgress. Handlers that
 * leave the scene first unsubscribe, then fade to black through TransNegro and load a scene.
 * accumulatedMiniGame stays -1 from Start until the reward coroutine ends, and continue does
 * nothing during that time.
 */
using UnityEngine;

[System.Serializable()]
public class GUIGiobatta : MonoBehaviour {
	private giobattaManager mSceneManager;
	
	public GameObject rewardScreen;
	public GameObject GUI_inGame;
	protected GameProgress gProgress;
	//Los botones de pausa
	public GenericButton pauseButton;
	
	public GameObject GUI_pauseMenu;
	public GenericButton resumePauseButton,homePauseButton,resartPauseButton;
	//Los botones del rewardScreen
	public GenericButton continueRewardButton,homeButton;
	private TransNegro mTrans;
	public TextMesh	stars_count_Text, total_num_Text;
	public Animator level_X_parent,Total_num_Text_Parent;
	public Transform level_X_numText, level_X_Text;
	
	public TextMesh	easy_text;

	private AudioSource sound_building_done, sound_ui_point_count, sound_ui_score_highlight;
	
	public virtual void Start () {
		Time.timeScale=1;
		sound_building_done = GameObject.Find("00Music2D/building_done").GetComponent(
			typeof(AudioSource)) as AudioSource;
		sound_ui_point_count = GameObject.Find("00Music2D/ui_point_count").GetComponent(
			typeof(AudioSource)) as AudioSource;
		sound_ui_score_highlight = GameObject.Find("00Music2D/ui_score_highlight").GetComponent(
			typeof(AudioSource)) as AudioSource;
		
		mTrans = GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro)) as TransNegro;
		
		mSceneManager = GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(giobattaManager)) as giobattaManager;
		
		// Update is virtual and runs here before gProgress is assigned, so an override must not
		// use gProgress on this first call.
		Update();
		gProgress = GameGlobal.GetInstance().gameProgress;
		pauseButton.clickDelegate += pauseButton_click;
		resumePauseButton.clickDelegate += resumePauseButton_click;
		resartPauseButton.clickDelegate += resartPauseButton_click;
		homePauseButton.clickDelegate += homePauseButton_click;
		continueRewardButton.clickDelegate += continueRewardButton_click;
		
		homeButton.clickDelegate += homeButton_click;
		
		// -1 means no reward has been granted yet. _continueRewardButton_click checks for it, and
		// updateRewardScore replaces it with 2 at its end.
		gProgress.accumulatedMiniGame=-1;
	}
	
	/// <summary>
	/// Must remove exactly what Start added, so the buttons stop firing once a scene change has
	/// begun.
	/// </summary>
	public virtual void disableDelegates(){
		pauseButton.clickDelegate -= pauseButton_click;
		resumePauseButton.clickDelegate -= resumePauseButton_click;
		resartPauseButton.clickDelegate -= resartPauseButton_click;
		homePauseButton.clickDelegate -= homePauseButton_click;
		continueRewardButton.clickDelegate -= continueRewardButton_click;
		homeButton.clickDelegate -= homeButton_click;
	}
	
	public virtual void Update () {
	}
			
	public virtual void finishStage() {
		gProgress.currentPopUpLevel = 3;
		rewardScreen.active=true;
		GUI_inGame.active = false;
		StartCoroutine(updateRewardScore());
		sound_building_done.Play();
	}
	
	public virtual void homeButton_click(){
		disableDelegates();		
		gProgress.currentPopUpLevel = 0;
		StartCoroutine(homeScene());
	}
	
	public virtual void homePauseButton_click(){
		disableDelegates();		
		// homeButton_click calls disableDelegates again. Removing a handler that is already gone
		// leaves a C# delegate unchanged.
		homeButton_click();
	}
	
	public virtual void pauseButton_click(){
		gProgress.currentPopUpLevel=2;
		// Slows game time almost to a stop. resumePauseButton_click and the scene-loading
		// coroutines set it back to 1.
		Time.timeScale= 0.0001f;
		GUI_pauseMenu.active = true;
	}
	
	public virtual void resumePauseButton_click(){
		gProgress.currentPopUpLevel=0;
		Time.timeScale=1;
		GUI_pauseMenu.active = false;
	}
	
	public virtual void resartPauseButton_click(){
		disableDelegates();	
		gProgress.currentPopUpLevel=0;
		StartCoroutine(resetScene());
	}
	
	public virtual void continueRewardButton_click() {
		StartCoroutine(_continueRewardButton_click());
	}
	/// <summary>
	/// Returns without doing anything while the reward is still being counted. When the minigame
	/// was opened from the main GUI, it restarts this scene instead of moving on.
	/// </summary>
	public virtual System.Collections.IEnumerator _continueRewardButton_click() {
		if(gProgress.accumulatedMiniGame==-1)
			yield break;
		disableDelegates();
		
		if(gProgress.miniGameFromMainGUI){
			resartPauseButton_click();
			yield break;
		}
		StartCoroutine(mTrans.NormalToBlack());
		while(!mTrans.isBlack) yield return null;

		// Saves and loads only after the screen is fully black, so the scene change is hidden
		// behind the fade.
		gProgress.saveData(true);
		gProgress.currentPopUpLevel=1;
		gProgress.LoadScene();
	}
	
	/// <summary>
	/// Resets time before fading, because a paused timeScale would stall the fade, then reloads the
	/// current level.
	/// </summary>
	public virtual System.Collections.IEnumerator resetScene(){
		Time.timeScale=1;
		StartCoroutine(mTrans.NormalToBlack());
		while(!mTrans.isBlack) yield return null;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public virtual System.Collections.IEnumerator homeScene(){
		Time.timeScale=1;
		StartCoroutine(mTrans.NormalToBlack());
		while(!mTrans.isBlack) yield return null;
		Application.LoadLevel("gioSelectLevel");
	}
	
	/// <summary>
	/// The difficulty is taken from gProgress.gioLevel, and only levels 1 to 4 have a score slot
	/// and a label.
	/// </summary>
	public virtual System.Collections.IEnumerator updateRewardScore(){
		var currentLevel = gProgress.gioLevel;
		
		//Actualiza la puntuacion
			if(currentLevel == 1 && mSceneManager.startsCount > gProgress.gioScore01)
				gProgress.gioScore01 = mSceneManager.startsCount;
				
		
			if(currentLevel == 2 && mSceneManager.startsCount > gProgress.gioScore02)
				gProgress.gioScore02 = mSceneManager.startsCount;
				
		
			if(currentLevel == 3 && mSceneManager.startsCount > gProgress.gioScore03)
				gProgress.gioScore03 = mSceneManager.startsCount;
		
			if(currentLevel == 4 && mSceneManager.startsCount > gProgress.gioScore04)
				gProgress.gioScore04 = mSceneManager.startsCount;
				
		
		gProgress.saveData_gio();			
		
			if(currentLevel == 1)
				easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Easy");
			
			if(currentLevel == 2)
				easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Medium");
				
			if(currentLevel == 3)
				easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard");
				
			if(currentLevel == 4)
				easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+");
				
			
			(level_X_numText.GetComponent(typeof(TextMesh)) as TextMesh).text = (string.Empty )+currentLevel;			
		
			// Each star waits twice timeToWait, and timeToWait shrinks by that frame's deltaTime
			// after each star, so the counting speeds up. At 60 fps, 0.075 drops to about 0.058
			// after the first star.
			var totalStars = mSceneManager.startsCount;
			var currentStar = 0;
			var originalLocalSclae = stars_count_Text.transform.localScale;
			var timeToWait = 0.075f;
    
			var mLevel = 1;				
				mLevel = currentLevel;
			
			stars_count_Text.text="0";
			total_num_Text.text="+0";
							
			yield return new WaitForSeconds(0.5f);
			
			while(currentStar < totalStars){
				currentStar ++;
				stars_count_Text.text= currentStar + string.Empty;
				// Each step briefly enlarges the text by 10% and then restores the saved scale.
				stars_count_Text.transform.localScale*=1.1f;				
				sound_ui_point_count.Play();
				
				yield return new WaitForSeconds(timeToWait);
				stars_count_Text.transform.localScale = originalLocalSclae;	
				
				yield return new WaitForSeconds(timeToWait);
				
				timeToWait-= Time.deltaTime*1;		
			}
			yield return new WaitForSeconds(0.5f);
			
			level_X_parent.enabled = true;
			level_X_parent.Play("textScaleUp");
			sound_ui_score_highlight.Play();
			
			yield return new WaitForSeconds(0.5f);
			// The reward is stars times level. For example, 7 stars on level 3 shows "+21".
			total_num_Text.text = "+"+(mSceneManager.startsCount*mLevel);
			
			
			Total_num_Text_Parent.enabled = true; 
			Total_num_Text_Parent.Play("textScaleUp");
			sound_ui_score_highlight.Play();
			
			
			// Written only after the animation ends. Setting accumulatedMiniGame to 2 is what
			// allows continue to proceed.
			gProgress.accumulatedSoftMoney = mSceneManager.startsCount*mLevel;
			gProgress.accumulatedHardMoney = 0;
			gProgress.accumulatedExperience= 0;
			gProgress.accumulatedMiniGame = 2;
			gProgress.accumulatedLevelMiniGame=mLevel;
			gProgress.saveData(false);
	}

}
