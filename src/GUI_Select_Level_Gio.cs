/*
 * Runs the difficulty picker for one minigame with four levels. Start reads the saved level from
 * the shared GameProgress and hooks the button delegates. It then calls __Update to show that
 * level's label, number and score, and highlights its tile by hiding that tile's overlay. Level
 * buttons rewrite both currentLevel and gProgress.gioLevel, then refresh the display. Play may be
 * refused by the progress gate in playScene; otherwise it hands off to the tutorial coroutine.
 * Home fades to black and leaves the scene. Both exits first unhook every delegate.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GUI_Select_Level_Gio : MonoBehaviour
{
	public TextMesh Easy_Text;
	public TextMesh level_X_num_Text;
	public TextMesh Stars_count_Text;
	/// <summary>
	/// Selected difficulty, expected 1 to 4. It is seeded from gProgress.gioLevel, so any other
	/// stored value leaves the labels unchanged and every overlay visible.
	/// </summary>
	private int currentLevel = 1;
	protected GameProgress gProgress;
	
	public GenericButton level01Button;
	public GenericButton level02Button;
	public GenericButton level03Button;
	public GenericButton level04Button;
	/// <summary>
	/// Overlay renderers, one per level tile; __Update turns on all four and then turns off only
	/// the selected one.
	/// </summary>
	public Renderer transparent01;
	public Renderer	transparent02;
	public Renderer	transparent03;
	public Renderer transparent04;
	
	public GenericButton playButton;
	public GenericButton homeButton;
	
	private TransNegro mTrans;
	public TutorialMiniGames mTuto;
	
	public GameObject lock01;
    public GameObject lock02;
    public GameObject lock03;
	
	public virtual void  Start ()
	{
		Time.timeScale = 1;
		// Needs an object tagged transNegro in the scene; playGame uses it to fade out before
		// loading.
		mTrans = (TransNegro)GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
		gProgress = GameGlobal.GetInstance().gameProgress;
		currentLevel = gProgress.gioLevel;
		
		
		// Reset to 0 here; playGame sets it to 1 only when returning through gProgress.LoadScene.
		gProgress.currentPopUpLevel = 0;
	
		level01Button.clickDelegate += level01Button_click;
		level02Button.clickDelegate += level02Button_click;
		level03Button.clickDelegate += level03Button_click;
		level04Button.clickDelegate += level04Button_click;
		
		playButton.clickDelegate += playButton_click;
		homeButton.clickDelegate += homeButton_click;
		// Called once after subscribing so the saved selection is drawn before any click.
		__Update();
		StartCoroutine_Auto(   GameGlobal.GetInstance().mMusic.mStart() );
		
		
		GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
		
		
	// All locks start hidden, so none show when the scene is opened from the main GUI. Otherwise
	// each lock uses the same threshold that playScene applies to levels 2, 3 and 4. For example,
	// with getLevel() 8, lock01 stays hidden because 8 is at least 7, while lock02 and lock03
	// show.
	lock01.active = false;
    lock02.active = false;
    lock03.active = false;
    if (!gProgress.miniGameFromMainGUI) {
            if (gProgress.getLevel() < 7)
            {
              lock01.active = true;  
            }
            if (gProgress.getLevel() < 9) {
                lock02.active = true;
            }
            if (gProgress.getLevel() < 12) {
                lock03.active = true;
            }
            
       }
		
	}
	
	/// <summary>
	/// Undoes every subscription made in Start; the exits call it before starting a coroutine so
	/// later clicks can't start a second transition.
	/// </summary>
	public virtual void disableDelegates() {
		level01Button.clickDelegate -= level01Button_click;
		level02Button.clickDelegate -= level02Button_click;
		level03Button.clickDelegate -= level03Button_click;
		level04Button.clickDelegate -= level04Button_click;
		
		playButton.clickDelegate -= playButton_click;
		homeButton.clickDelegate -= homeButton_click;
	}

	public virtual void __Update ()
	{
		
		((Animator)Easy_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
		((Animator)level_X_num_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
		((Animator)Stars_count_Text.transform.parent.GetComponent(typeof(Animator))).Play("textScaleUp");
		
		// Reset all overlays first, so switching from level 3 to 1 restores level 3's overlay.
		transparent01.enabled = true;
		transparent02.enabled = true;
		transparent03.enabled = true;
		transparent04.enabled = true;
		
		if (currentLevel == 1)
		{
			Easy_Text.text = "Easy";
			level_X_num_Text.text = "1";
			
			Stars_count_Text.text = "" + gProgress.gioScore01;
			transparent01.enabled = false;
		}
		if (currentLevel == 2)
		{
			Easy_Text.text = "Medium";
			level_X_num_Text.text = "2";
			
			Stars_count_Text.text = "" + gProgress.gioScore02;
			transparent02.enabled = false;
		}
		if (currentLevel == 3)
		{
			Easy_Text.text = "Hard";
			level_X_num_Text.text = "3";
			
			Stars_count_Text.text = "" + gProgress.gioScore03;
			transparent03.enabled = false;
		}
		if (currentLevel == 4)
		{
			Easy_Text.text = "Hard+";
			level_X_num_Text.text = "4";
			
			Stars_count_Text.text = "" + gProgress.gioScore04;
			transparent04.enabled = false;
		}


		// The plain labels above are immediately replaced by their translated form; only the
		// number and score text survive from the first block.
		if (currentLevel == 1)
			Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Easy");
		if (currentLevel == 2)
			Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Medium");
		if (currentLevel == 3)
			Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Hard");	
		if (currentLevel == 4)
			Easy_Text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+");

	}
	
	
	/// <summary>
	/// Level clicks do not check progress, so a locked level can be selected and saved; playScene
	/// is where it gets refused.
	/// </summary>
	public virtual void level01Button_click ()
	{       
            currentLevel = 1;
		gProgress.gioLevel = 1;
		__Update();
	}
	
	public virtual void level02Button_click ()
	{
        
             currentLevel = 2;
		gProgress.gioLevel = 2;
		__Update();
	
	}
	
	public virtual void level03Button_click ()
	{
        
             currentLevel = 3;
		gProgress.gioLevel = 3;
		__Update();
	
	}
	
	public virtual void level04Button_click ()
	{
        
            currentLevel = 4;
		gProgress.gioLevel = 4;
		__Update();
	
	}
	
	public virtual void playButton_click ()
	{
		playScene();
	}
	
	public virtual void homeButton_click ()
	{
	    disableDelegates();
		StartCoroutine_Auto (  playGame() );
	}
	
	public virtual IEnumerator  playGame ()
	{
		// Hidden so Play can't be pressed during the fade.
		playButton.gameObject.active = false;
		Time.timeScale = 1;
		StartCoroutine_Auto(   mTrans.NormalToBlack() );
		// Polls once per frame until the fade coroutine reports full black, then switches scenes.
		while (!mTrans.isBlack)
			yield return null;
		if (!(gProgress.miniGameFromMainGUI))
		{			
			gProgress.currentPopUpLevel = 1;
			gProgress.LoadScene();
		}
		else
		{
			Application.LoadLevel("00Main_Calimero");
		}
	}
	
	public virtual void playScene ()
	{
			
			
		if (!(gProgress.miniGameFromMainGUI))	{
			
			// A locked level makes Play do nothing, and the delegates stay hooked so another level
			// can be picked. For example, level 4 with getLevel() 11 returns here.
			if (currentLevel==2 && gProgress.getLevel()<7)
				return;
			if (currentLevel==3 && gProgress.getLevel()<9)
				return;
			if (currentLevel==4 && gProgress.getLevel()<12)
				return;
				
			disableDelegates();
			StartCoroutine_Auto(   mTuto._Update("giobattaGame")  );
		}
		else
		{
			disableDelegates();
			StartCoroutine_Auto(   mTuto._Update("giobattaGame")  );
		}
	}
}
