/*
 * Drives the level-select screen for the mole minigame: four level buttons store the chosen level
 * in the shared GameProgress and refresh the labels and overlays, the play button opens the
 * tutorial, and the home button fades to black and leaves. Start subscribes all six handlers, and
 * disableDelegates removes them before each exit path, so clicks during a fade or tutorial no
 * longer reach this class. When the screen was not reached from the main menu, levels 2 to 4 stay
 * locked until the overall progress level reaches 17, 18 and 19.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class GUI_Select_Level_Mole : MonoBehaviour
{
public virtual void  Main (){}
public TextMesh  Easy_Text;
public TextMesh  level_X_num_Text;
public TextMesh  Stars_count_Text;

/// <summary>
/// Starts at 1 but is replaced in Start by the stored moleLevel; __Update only recognizes 1 to 4.
/// </summary>
private int  currentLevel = 1;
protected GameProgress  gProgress;
public GenericButton  level01Button;
public GenericButton  level02Button;
public GenericButton  level03Button;
public GenericButton  level04Button;
public Renderer  transparent01;
public Renderer  transparent02;
public Renderer  transparent03;
public Renderer  transparent04;
public GenericButton  playButton;
public GenericButton  homeButton;
private TransNegro mTrans;

public TutorialMiniGames mTuto01;
public TutorialMiniGames mTuto02;
public TutorialMiniGames mTuto03;
public TutorialMiniGames mTuto04;

public GameObject lock01;
public GameObject lock02;
public GameObject lock03;

public virtual void  Start (){
	Time.timeScale = 1;
	mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
	gProgress =  GameGlobal.GetInstance().gameProgress;
	currentLevel = gProgress.moleLevel;


	gProgress.currentPopUpLevel = 0;
	
	level01Button.clickDelegate += this.level01Button_click;
	level02Button.clickDelegate += this.level02Button_click;
	level03Button.clickDelegate += this.level03Button_click;
	level04Button.clickDelegate += this.level04Button_click;
	playButton.clickDelegate += this.playButton_click;
	homeButton.clickDelegate += this.homeButton_click;
	
	// Draws the stored level once before any click, so the panel matches the saved choice.
	__Update ();

	StartCoroutine_Auto ( GameGlobal.GetInstance().mMusic.mStart());

	GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
	
	// All locks are cleared first, so arriving from the main menu leaves every level open.
	lock01.active = false;
	lock02.active = false;
	lock03.active = false;
	
	if(!gProgress.miniGameFromMainGUI){

		// Same thresholds as playScene: a getLevel() of 17 hides lock01 but keeps lock02 and
		// lock03, and playScene then accepts levels 1 and 2.
		if ( gProgress.getLevel() < 17 )
			lock01.active = true;
		
		if ( gProgress.getLevel() < 18 )
			lock02.active = true;

		if ( gProgress.getLevel() < 19 )
			lock03.active = true;
	}
}

/// <summary>
/// Must mirror the subscriptions made in Start.
/// </summary>
public virtual void  disableDelegates (){
	level01Button.clickDelegate -= this.level01Button_click;
	level02Button.clickDelegate -= this.level02Button_click;
	level03Button.clickDelegate -= this.level03Button_click;
	level04Button.clickDelegate -= this.level04Button_click;
	playButton.clickDelegate -= this.playButton_click;
	homeButton.clickDelegate -= this.homeButton_click;
}

/// <summary>
/// Replays the scale animation on each label's parent, shows all four overlays and then hides only
/// the chosen level's, and fills in the level number and score. A value outside 1 to 4 leaves every
/// label unchanged and all overlays shown.
/// </summary>
public virtual void  __Update (){
	
	((Animator)Easy_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
	((Animator)level_X_num_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
	((Animator)Stars_count_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
	
    transparent01.enabled = true;
	transparent02.enabled = true;
	transparent03.enabled = true;
	transparent04.enabled = true;

	if( currentLevel == 1){
		Easy_Text.text = "Easy";
		level_X_num_Text.text = "1";
		// Prepending string.Empty turns the integer score into its decimal text.
		Stars_count_Text.text = string.Empty + gProgress.moleScore01;
		
		transparent01.enabled = false;
	}
	if( currentLevel == 2){
		Easy_Text.text = "Medium";
		level_X_num_Text.text = "2";
		Stars_count_Text.text = string.Empty + gProgress.moleScore02;
		
		transparent02.enabled = false;
	}
	if( currentLevel == 3){
		Easy_Text.text = "Hard";
		level_X_num_Text.text = "3";
		Stars_count_Text.text = string.Empty + gProgress.moleScore03;
	
		transparent03.enabled = false;
	}
	if( currentLevel == 4){
		Easy_Text.text = "Hard+";
		level_X_num_Text.text = "4";
		Stars_count_Text.text = string.Empty + gProgress.moleScore04;
	
		transparent04.enabled = false;
	}
	
	// The difficulty word set above is replaced by its translation from mTranslate, with the
	// English word as key.
	if( currentLevel == 1){
		Easy_Text.text =  GameGlobal.GetInstance().mTranslate.translate("Easy");
	}
	if( currentLevel == 2){
		Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Medium");
	}
	if( currentLevel == 3){
		Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Hard");
	}
	if( currentLevel == 4){
		Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+");
	}
}

/// <summary>
/// Each level button writes both the local and the stored level, so the choice carries to the next
/// visit and is what SelectObjectLevelMole reads.
/// </summary>
public virtual void  level01Button_click (){
	currentLevel = 1;
	gProgress.moleLevel = 1;
	__Update();
}

public virtual void  level02Button_click (){
	currentLevel = 2;
	gProgress.moleLevel = 2;
	__Update();
}

public virtual void  level03Button_click (){
	currentLevel = 3;
	gProgress.moleLevel = 3;
	__Update();
}

public virtual void  level04Button_click (){
	currentLevel = 4;
	gProgress.moleLevel = 4;
	__Update();
}

public virtual void  playButton_click (){
	playScene();
}

/// <summary>
/// Handlers are removed before the fade starts, so a second click cannot launch playGame twice.
/// </summary>
public virtual void  homeButton_click (){
	disableDelegates();
	StartCoroutine_Auto ( playGame() );
}

public virtual IEnumerator  playGame (){
	playButton.gameObject.active = false;
	Time.timeScale = 1;
	StartCoroutine_Auto(mTrans.NormalToBlack());

	// Polls once per frame until the fade reports black, so the scene change happens behind it.
	while(!mTrans.isBlack)
		yield return null;
	
	// From the level flow, popup level 1 is set before GameProgress loads its scene; from the main
	// menu a fixed scene is loaded by name.
	if(!gProgress.miniGameFromMainGUI){
		gProgress.currentPopUpLevel = 1;
		gProgress.LoadScene();
	}
	else Application.LoadLevel("00Main_Calimero");
}

/// <summary>
/// A locked level returns early with the handlers still attached, so another level can be picked;
/// otherwise both branches unsubscribe and start the tutorial coroutine with the mole_game key.
/// </summary>
public virtual void  playScene (){
	
	if(!gProgress.miniGameFromMainGUI){
		
		if(currentLevel == 2 && gProgress.getLevel() < 17)
			return;
		if(currentLevel == 3 && gProgress.getLevel() < 18)
			return;
		if(currentLevel == 4 && gProgress.getLevel() < 19)
			return;
		
		disableDelegates();
		StartCoroutine_Auto ( mTuto01._Update( "mole_game" ) );
	}
	else {

		disableDelegates();
		StartCoroutine_Auto ( mTuto01._Update( "mole_game" ) );
		
	}
}
}
