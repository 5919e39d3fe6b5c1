/*
 * Drives the in-game and end-of-stage interface for a mine-cart run. Each frame it copies the
 * scene manager's star count and the controller's speed onto text meshes and speed indicators.
 * Button handlers wired in Start pause, resume, restart or leave the level, and each scene change
 * waits for the black transition to finish. finishStage swaps to the reward screen and starts a
 * coroutine that stores the level's best score, animates the star counter and fills the
 * accumulated rewards. accumulatedMiniGame is -1 from Start until that coroutine sets it to 1, and
 * the continue button ignores clicks until then.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUICarreta : MonoBehaviour {

	public TextMesh speedText;
	public TextMesh estrellasText;


	
	CarretaController mController;
	/// <summary>
	/// Last speed drawn; Update redraws the speed display only when the controller's speed differs
	/// from this value (exact float comparison).
	/// </summary>
	float mSpeed;
	
	public Renderer speed01;
	public Renderer speed02;
	public Renderer speed03;

	
	CarretaSM mSceneManager;
	/// <summary>
	/// Last star count drawn, compared every frame with the scene manager's count.
	/// </summary>
	int lastStartsCount;



	public GameObject rewardScreen;
	public GameObject GUI_inGame;



	protected GameProgress gProgress;
	

	
	public GenericButton pauseButton;

	public GameObject GUI_pauseMenu;
	public GenericButton resumePauseButton;
	public GenericButton resartPauseButton;
	public GenericButton homePauseButton;

	public GenericButton continueRewardButton;
	public GenericButton homeButton;
	
	TransNegro mTrans;

	
	
	
	
	
	
	
	
	public TextMesh stars_count_Text;
	public TextMesh total_num_Text;

	public Animator level_X_parent;
	public Animator Total_num_Text_Parent;

	public Transform level_X_numText;
	public Transform level_X_Text;



	
	public TextMesh easy_text;
	
	
	
	
	AudioSource sound_building_done;
	AudioSource sound_ui_point_count;
	AudioSource sound_ui_score_highlight;
	
	
	// Use this for initialization
	public virtual void Start () 
	{
		Time.timeScale=1;
		
		
		
		
		// Sounds are found by path under a 2D music object; if an object is missing, Find returns
		// null and the GetComponent call throws.
		sound_building_done = ((AudioSource)GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource)));
		sound_ui_point_count = ((AudioSource)GameObject.Find("00Music2D/ui_point_count").GetComponent(typeof(AudioSource)));
		sound_ui_score_highlight = ((AudioSource)GameObject.Find("00Music2D/ui_score_highlight").GetComponent(typeof(AudioSource)));
		
		
		
		
		mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		
		mController = (CarretaController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(CarretaController));
		mSceneManager = (CarretaSM)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(CarretaSM));
		
		// Each text mesh has a text mesh as its first child that is given the same string, so the
		// two are always set together.
		estrellasText.text = "0";
		((TextMesh)estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text="0";
		
		lastStartsCount = 0;
		// With lastStartsCount at 0 and mSpeed still 0, this call draws the star count if it is
		// already non-zero and draws the speed display unless the speed is 0.
		Update();
		
		mSpeed = mController.speed;
		
		gProgress =  GameGlobal.GetInstance().gameProgress;
		
		//Click
		pauseButton.clickDelegate += pauseButton_click;
		
		resumePauseButton.clickDelegate += resumePauseButton_click;
		resartPauseButton.clickDelegate += resartPauseButton_click;
		homePauseButton.clickDelegate += homeButton_click;
		
		continueRewardButton.clickDelegate += continueRewardButton_click;
		homeButton.clickDelegate += homeButton_click;
		
		
		// -1 marks the reward as not ready; updateRewardScore sets it to 1 when its animation
		// ends.
		gProgress.accumulatedMiniGame=-1;
	}
	
	/// <summary>
	/// Removes each handler Start added, so later clicks no longer reach them while a scene change
	/// is in progress.
	/// </summary>
	public virtual void disableDelegates()
	{
		pauseButton.clickDelegate -= pauseButton_click;
		
		resumePauseButton.clickDelegate -= resumePauseButton_click;
		resartPauseButton.clickDelegate -= resartPauseButton_click;
		homePauseButton.clickDelegate -= homeButton_click;
		
		continueRewardButton.clickDelegate -= continueRewardButton_click;
		homeButton.clickDelegate -= homeButton_click;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(lastStartsCount != mSceneManager.startsCount)
		{	
			addStars();
			lastStartsCount = mSceneManager.startsCount;
		}
		
		
		if(mSpeed != mController.speed)
		{
			speed01.enabled = false;
			speed02.enabled = false;
			speed03.enabled = false;
			
			speedText.text = "Speed " + mController.speed;
			((TextMesh)speedText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = "Speed " + mController.speed;
			mSpeed = mController.speed;
			
			// While looping, the third indicator shows whatever the speed is.
			if(mController.inLoop)
			{
				speed03.enabled=true;
			}
			else
			{
				// The ranges leave gaps: speed 30 lights the second indicator, while 28 or 31.5
				// light none, because all three were switched off above.
				if(mSpeed<26)
					speed01.enabled=true;
				
				if((mSpeed>29)&&(mSpeed<31))
					speed02.enabled=true;
				
				if(mSpeed>32)
					speed03.enabled=true;

			}
		}			
	}

	public virtual void addStars()
	{
		// The parent takes the count, then the child copies the parent's text.
		estrellasText.text = "" + mSceneManager.startsCount;
		((TextMesh)estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text=""+estrellasText.text;
	}
		
	public virtual void finishStage()
	{
		// Popup level 3 while the reward screen shows; pause uses 2, and closing a popup sets 0.
		gProgress.currentPopUpLevel=3;
		rewardScreen.active=true;
		GUI_inGame.active=false;
		
		StartCoroutine(updateRewardScore());
		
		sound_building_done.Play();
	
	}

	public virtual void homeButton_click()
	{
		disableDelegates();
		
		gProgress.currentPopUpLevel=0;
		
		StartCoroutine(homeScene());
	}
	
	public virtual void pauseButton_click()
	{
		gProgress.currentPopUpLevel=2;
		
		// Near-zero rather than zero scale; resume and both scene coroutines set it back to 1.
		Time.timeScale=0.0001f;
		GUI_pauseMenu.active=true;
	}
	
	public virtual void resumePauseButton_click()
	{
		gProgress.currentPopUpLevel=0;
		
		Time.timeScale=1;
		GUI_pauseMenu.active=false;
	}
	
	public virtual void resartPauseButton_click()
	{
		disableDelegates();
		
		gProgress.currentPopUpLevel=0;
		
		StartCoroutine(resetScene());
	}
		
	
	public virtual void continueRewardButton_click() { StartCoroutine(_continueRewardButton_click()); }
	public virtual IEnumerator _continueRewardButton_click()
	{
		//Si aún no ha cargado la pantalla de reward, no permitir clicks.
		if(gProgress.accumulatedMiniGame==-1) yield break;
		
		disableDelegates();
		
		// From the main GUI, continue restarts this level through the restart path; otherwise it
		// fades to black, saves, sets popup level 1 and loads whatever scene gProgress chooses.
		if(gProgress.miniGameFromMainGUI)
		{
			// This calls disableDelegates a second time; removing handlers that are already
			// removed does nothing.
			resartPauseButton_click();
		}
		else
		{
			StartCoroutine(mTrans.NormalToBlack());
			
			while(!mTrans.isBlack)
				yield return null;

			gProgress.saveData(true);
			gProgress.currentPopUpLevel=1;
			gProgress.LoadScene();
		}

		yield break;
	}

	public virtual IEnumerator resetScene()
	{
		// Time scale carries over to the next scene in Unity, so it is restored before loading.
		Time.timeScale=1;
		
		StartCoroutine(mTrans.NormalToBlack());
		
		// Polls once per frame until the transition reports black.
		while(!mTrans.isBlack)
			yield return null;
		
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	public virtual IEnumerator homeScene()
	{
		Time.timeScale=1;
		
		StartCoroutine(mTrans.NormalToBlack());
		
		while(!mTrans.isBlack)
			yield return null;
		
		Application.LoadLevel("carretaSelectLevel");
	}
	
	
	public virtual IEnumerator updateRewardScore()
	{
		// Each level branch keeps the higher of this run's stars and the stored best for levels 1
		// to 4; any other level leaves every stored score unchanged.
		int currentLevel = gProgress.mineCartLevel;
		
		
		if(currentLevel==1)
		{
			if(mSceneManager.startsCount>gProgress.mineCartScore01)
				gProgress.mineCartScore01=mSceneManager.startsCount;
		}
		
		if(currentLevel==2)
		{
			if(mSceneManager.startsCount>gProgress.mineCartScore02)
				gProgress.mineCartScore02=mSceneManager.startsCount;
		}
		
		if(currentLevel==3)
		{
			if(mSceneManager.startsCount>gProgress.mineCartScore03)
				gProgress.mineCartScore03=mSceneManager.startsCount;
		}
		
		if(currentLevel==4)
		{
			if(mSceneManager.startsCount>gProgress.mineCartScore04)
				gProgress.mineCartScore04=mSceneManager.startsCount;
		}
		
		gProgress.saveData_mineCart();
		
		if(currentLevel==1) easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Easy");
		if(currentLevel==2) easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Medium");
		if(currentLevel==3) easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard");
		if(currentLevel==4) easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+");
		
		((TextMesh)level_X_numText.GetComponent(typeof(TextMesh))).text=""+currentLevel;
		
		
		
		
		
		
		int totalStars = mSceneManager.startsCount;
		int currentStar = 0;

		
		Vector3 originalLocalSclae = stars_count_Text.transform.localScale;
		
		
		
		
		// Each star waits twice, and the wait then shrinks by the last frame's delta time, so the
		// count speeds up: 0.075 with 0.016-second frames becomes about 0.059, then 0.043. Once
		// the value reaches zero or below, each wait ends almost at once.
		float timeToWait = 0.075f; //A mayor velocidad del contador, menor sera el tiempo de espera..
		
		int mLevel=1;
		mLevel=currentLevel;//1,2,3,4 e 0
		
		
		
		stars_count_Text.text = "0";	
		total_num_Text.text = "+0";

		yield return new WaitForSeconds(0.5f);
		
		while(currentStar<totalStars)
		{
			currentStar+=1;
			
			
			stars_count_Text.text = currentStar+"";
			// A 10% enlargement, undone after the first wait, makes each star pulse.
			stars_count_Text.transform.localScale = stars_count_Text.transform.localScale*1.1f;
			
			//Sound...
			sound_ui_point_count.Play();
			
			yield return new WaitForSeconds(timeToWait);
			
			stars_count_Text.transform.localScale = originalLocalSclae;
			
			yield return new WaitForSeconds(timeToWait);
			
			timeToWait = timeToWait -  (Time.deltaTime*1);
			
		}
		
		
		yield return new WaitForSeconds(0.5f);
		
		level_X_parent.enabled=true;
		level_X_parent.Play("textScaleUp");
		
		//Sound...
		sound_ui_score_highlight.Play();
		
		
		
		yield return new WaitForSeconds(0.5f);
		
		// The reward is stars times level, e.g. 12 stars on level 3 shows "+36".
		total_num_Text.text = "+"+(mSceneManager.startsCount*mLevel);
		Total_num_Text_Parent.enabled=true;
		Total_num_Text_Parent.Play("textScaleUp");
		
		//Sound...
		sound_ui_score_highlight.Play();
		
		
		
		
		// These values are written only after the animation, and accumulatedMiniGame = 1 is what
		// lets the continue button act.
		gProgress.accumulatedSoftMoney = mSceneManager.startsCount*mLevel;
		gProgress.accumulatedHardMoney = 0;
		gProgress.accumulatedExperience = 0;
		gProgress.accumulatedMiniGame = 1;
		gProgress.accumulatedLevelMiniGame = mLevel;
		
		gProgress.saveData(false);
		
		
		yield break;
	}
}
