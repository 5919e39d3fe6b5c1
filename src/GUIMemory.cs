/*
 * Runs the memory game's in-game, pause and reward screens. Start caches the sounds, the fade
 * overlay and the card manager, then hooks every button callback, and each handler that leaves the
 * scene unhooks them all first. finishStage swaps to the reward screen and runs updateRewardScore,
 * which keeps the best star count per difficulty level, animates the count and stores the reward.
 * accumulatedMiniGame works as a gate shared with the continue button: Start sets it to -1 and the
 * reward coroutine sets it to 4 once done. Every scene change waits for the overlay's isBlack
 * before loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIMemory : MonoBehaviour {
	
	private CardsManager mSceneManager;
		
	public GameObject rewardScreen;
	public GameObject GUI_inGame;
	
	protected GameProgress gProgress;
	
	public GenericButton pauseButton;
	public GameObject GUI_pauseMenu;
	
	public GenericButton resumePauseButton;
	
	public GenericButton homePauseButton;
	public GenericButton resartPauseButton;
	
	public GenericButton continueRewardButton;
	public GenericButton homeButton;
		
	private TransNegro mTrans;
	
	public TextMesh stars_count_Text;
	public TextMesh total_num_Text;
	public Animator level_X_parent;
	public Animator Total_num_Text_Parent;
	public Transform level_X_numText;
	public Transform level_X_Text;
	public TextMesh easy_text;
	
	private AudioSource sound_building_done;
	private AudioSource sound_ui_point_count;
	private AudioSource sound_ui_score_highlight;
	
	public void Start () {
		// Unity keeps timeScale across scene loads, so a level left while paused would otherwise
		// start frozen.
		Time.timeScale = 1;

		sound_building_done = (AudioSource) GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource));
		sound_ui_point_count = (AudioSource) GameObject.Find("00Music2D/ui_point_count").GetComponent(typeof(AudioSource));
		sound_ui_score_highlight = (AudioSource) GameObject.Find("00Music2D/ui_score_highlight").GetComponent(typeof(AudioSource));
		
		mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		mSceneManager = (CardsManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(CardsManager));
		
		Update();	
		
		gProgress = GameGlobal.GetInstance().gameProgress;
		
		pauseButton.clickDelegate += pauseButton_click;
		resumePauseButton.clickDelegate += resumePauseButton_click;
		resartPauseButton.clickDelegate += resartPauseButton_click;
		homePauseButton.clickDelegate += homePauseButton_click;
		
		continueRewardButton.clickDelegate += continueRewardButton_click;
		homeButton.clickDelegate += homeButton_click;
				
		// -1 marks the reward as not computed yet, and _continueRewardButton_click ignores clicks
		// until it changes.
		gProgress.accumulatedMiniGame= -1;
	}
	
	public void disableDelegates () {
		pauseButton.clickDelegate -= pauseButton_click;
		resumePauseButton.clickDelegate -= resumePauseButton_click;
		resartPauseButton.clickDelegate -= resartPauseButton_click;
		homePauseButton.clickDelegate -= homePauseButton_click;
		
		continueRewardButton.clickDelegate -= continueRewardButton_click;	
		homeButton.clickDelegate -= homeButton_click;
	}
	// Update is called once per frame
	public void Update () {
		
	}
	
	public void finishStage () {		
		gProgress.currentPopUpLevel = 3;
		rewardScreen.active = true;
		GUI_inGame.active = false;
		StartCoroutine(updateRewardScore());		
		sound_building_done.Play();
	}
	
	public  void  homeButton_click (){		
		disableDelegates();
		gProgress.currentPopUpLevel = 0;
		StartCoroutine(homeScene());
	}
	
	public void  homePauseButton_click (){		
		// homeButton_click unhooks again, but removing a handler that is no longer subscribed
		// leaves the delegate unchanged.
		disableDelegates();
		homeButton_click();
	}
	
	public  void  pauseButton_click (){
		gProgress.currentPopUpLevel = 2;
		// Slows gameplay to almost nothing without setting the scale to exactly zero.
		Time.timeScale = 0.0001f;
		GUI_pauseMenu.active = true;
	}
	
	public  void  resumePauseButton_click (){
		gProgress.currentPopUpLevel = 0;
		
		Time.timeScale = 1;
		GUI_pauseMenu.active = false;
	}
	
	public  void  resartPauseButton_click (){
		disableDelegates();
		gProgress.currentPopUpLevel = 0;
		StartCoroutine(resetScene());		
	}	
	
	public void  continueRewardButton_click (){
		StartCoroutine(_continueRewardButton_click());
	}
	

	public IEnumerator _continueRewardButton_click () {
		
		// Returning before disableDelegates keeps the button hooked, so a click made during the
		// score animation can simply be repeated later.
		if (gProgress.accumulatedMiniGame == -1)
			yield break;
		
		disableDelegates();		
		
		// Started from the main GUI, continue reloads this same scene through the restart path;
		// otherwise it fades out, saves and lets gProgress pick the next scene.
		if (gProgress.miniGameFromMainGUI == true) {
			resartPauseButton_click();
		}
		else {
			StartCoroutine(mTrans.NormalToBlack());
			// Polls once per frame so the load only happens once the screen is fully covered.
			while (!mTrans.isBlack)
				yield return null;
				
			gProgress.saveData(true);
			gProgress.currentPopUpLevel = 1;
			gProgress.LoadScene();
		}
	}
	
	public IEnumerator resetScene () {
		Time.timeScale= 1;
		
		StartCoroutine(mTrans.NormalToBlack());
		while(!mTrans.isBlack)
			yield return null;		
		
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public IEnumerator homeScene () {
		Time.timeScale= 1;
		
		StartCoroutine(mTrans.NormalToBlack());
		while(!mTrans.isBlack)
			yield return null;

		Application.LoadLevel("memorySelectLevel");
	}
	
	public IEnumerator updateRewardScore () {
				
		int currentLevel = gProgress.memoryLevel;
		
		// Only the matching level's record is raised, and only when the new count beats it; a
		// level outside 1 to 4 updates no record but still saves.
		if (currentLevel == 1 && mSceneManager.startsCount > gProgress.memoryScore01)
			gProgress.memoryScore01 = mSceneManager.startsCount;
		
		if (currentLevel == 2 && mSceneManager.startsCount > gProgress.memoryScore02)
			gProgress.memoryScore02 = mSceneManager.startsCount;
		
		if (currentLevel == 3 && mSceneManager.startsCount > gProgress.memoryScore03)
			gProgress.memoryScore03 = mSceneManager.startsCount;
		
		if (currentLevel == 4 && mSceneManager.startsCount > gProgress.memoryScore04)
			gProgress.memoryScore04 = mSceneManager.startsCount;
		
		gProgress.saveData_memory();
		
		if (currentLevel == 1)
			easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Easy"); 
		if (currentLevel == 2)
			easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Medium"); 
		if (currentLevel == 3)
			easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard"); 
		if (currentLevel == 4)
			easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+"); 
		
		((TextMesh)level_X_numText.GetComponent(typeof(TextMesh))).text = ""+currentLevel;
		
		int totalStars	= mSceneManager.startsCount;
		int currentStar = 0;
		Vector3 originalLocalSclae = stars_count_Text.transform.localScale;
		
		// Each star's two waits shrink by the frame delta, so long counts speed up as they go.
		float timeToWait = 0.075f;
		int mLevel = 1;
		
		mLevel = currentLevel;
		
		stars_count_Text.text = "0";
		total_num_Text.text = "+0";
		yield return new WaitForSeconds(0.5f);
		
		//text stars count animation
		while(currentStar < totalStars)
		{	
			currentStar++;
			stars_count_Text.text = currentStar + "";
			
			// The text pulses 10% larger, then goes back to the saved original rather than being
			// divided down, so repeated pulses cannot drift in size.
			stars_count_Text.transform.localScale =  stars_count_Text.transform.localScale * 1.1f;
			sound_ui_point_count.Play();
			
			yield return new WaitForSeconds(timeToWait);
			
			stars_count_Text.transform.localScale = originalLocalSclae;
			yield return new WaitForSeconds(timeToWait);
			
			timeToWait-= Time.deltaTime;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		//level x text
		level_X_parent.enabled = true;
		level_X_parent.Play ("textScaleUp");
		sound_ui_score_highlight.Play();
		
		yield return new WaitForSeconds(0.5f);
		
		//grand total
		total_num_Text.text = "+"+((mSceneManager.startsCount * mLevel));
		Total_num_Text_Parent.enabled = true;
		
		Total_num_Text_Parent.Play ("textScaleUp");
		sound_ui_score_highlight.Play();
		
		gProgress.accumulatedSoftMoney = (mSceneManager.startsCount * mLevel);
		gProgress.accumulatedHardMoney = 0;
		gProgress.accumulatedExperience = 0;
		
		// Setting 4 is the last step before saving and opens the gate that the continue button
		// checks.
		gProgress.accumulatedMiniGame= 4;
		
		gProgress.accumulatedLevelMiniGame = mLevel;
		
		gProgress.saveData(false);
	}
}
