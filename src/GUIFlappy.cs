/*
 * Drives the in-game and end-of-stage interface for a flappy-style minigame level. Start looks up
 * the shared sounds, fade controller and scene manager, then wires the button handlers. Update
 * polls the scene manager's startsCount and refreshes the star display when it changes.
 * finishStage swaps to the reward screen and runs updateRewardScore, which saves the best score,
 * animates the count and stores the rewards. The continue, restart and home paths unhook every
 * button handler, then fade to black before loading a scene.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class GUIFlappy : MonoBehaviour
{
   public TextMesh speedText;
   public TextMesh estrellasText;
   private float mSpeed;
   private CarretaSM mSceneManager;
   /// <summary>
   /// Last startsCount shown on screen, so Update rewrites the text only when the count changes.
   /// </summary>
   private int lastStartsCount;
   public GameObject rewardScreen;
   public GameObject GUI_inGame;
   /// <summary>
   /// Shared progress object; currentPopUpLevel is set to 0, 1, 2 or 3 depending on which screen or
   /// transition is active.
   /// </summary>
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
   
   public GUIFlappy()
   {
   }
   
   public virtual void  Start()
   {
      // Time.timeScale is global and persists across scene loads, so a value left over from the
      // pause menu is reset here.
      Time.timeScale = 1f;
      sound_building_done = (AudioSource) GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource));
      sound_ui_point_count = (AudioSource) GameObject.Find("00Music2D/ui_point_count").GetComponent(typeof(AudioSource));
      sound_ui_score_highlight = (AudioSource) GameObject.Find("00Music2D/ui_score_highlight").GetComponent(typeof(AudioSource));
      mTrans = (TransNegro) GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
      mSceneManager = (CarretaSM) GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(CarretaSM));
      estrellasText.text = "0";
      ((TextMesh) estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = "0";
      lastStartsCount = 0;
      // Runs the change check once immediately, so a count already above zero shows before the
      // first frame.
      Update();
      gProgress = GameGlobal.GetInstance().gameProgress;
      pauseButton.clickDelegate += pauseButton_click;
      resumePauseButton.clickDelegate += resumePauseButton_click;
      resartPauseButton.clickDelegate += resartPauseButton_click;
      homePauseButton.clickDelegate += homePauseButton_click;
      continueRewardButton.clickDelegate += continueRewardButton_click;
      homeButton.clickDelegate += homeButton_click;
      // -1 marks that no reward has been stored yet; _continueRewardButton_click ignores clicks
      // until updateRewardScore sets it to 5.
      gProgress.accumulatedMiniGame = -1;
   }
   
   /// <summary>
   /// RemoveAll drops every copy of each handler, so no button can reach this component while a
   /// fade or scene load is running.
   /// </summary>
   public virtual void  disableDelegates()
   {
      pauseButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(pauseButton.clickDelegate, new System.Action(this.pauseButton_click));
      resumePauseButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(resumePauseButton.clickDelegate, new System.Action(this.resumePauseButton_click));
      resartPauseButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(resartPauseButton.clickDelegate, new System.Action(this.resartPauseButton_click));
      homePauseButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(homePauseButton.clickDelegate, new System.Action(this.homePauseButton_click));
      continueRewardButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(continueRewardButton.clickDelegate, new System.Action(this.continueRewardButton_click));
      homeButton.clickDelegate = (System.Action) System.Delegate.RemoveAll(homeButton.clickDelegate, new System.Action(this.homeButton_click));
   }
   
   public virtual void  Update()
   {
      if (lastStartsCount != mSceneManager.startsCount)
      {
         addStars();
         lastStartsCount = mSceneManager.startsCount;
      }
   }
   
   public virtual void  addStars()
   {
      estrellasText.text = string.Empty + mSceneManager.startsCount;
      ((TextMesh) estrellasText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = estrellasText.text;
   }
   
   public virtual void  finishStage()
   {
      gProgress.currentPopUpLevel = 3;
      // Shows the reward panel and hides the in-game panel before the tally coroutine writes into
      // the reward texts.
      rewardScreen.active = true;
      GUI_inGame.active = false;
      StartCoroutine_Auto(updateRewardScore());
      sound_building_done.Play();
   }
   
   public virtual void  homeButton_click()
   {
      disableDelegates();
      gProgress.currentPopUpLevel = 0;
      StartCoroutine_Auto(homeScene());
   }
   
   public virtual void  homePauseButton_click()
   {
      // homeButton_click repeats the removal; removing handlers that are already gone leaves each
      // delegate unchanged.
      disableDelegates();
      homeButton_click();
   }
   
   public virtual void  pauseButton_click()
   {
      gProgress.currentPopUpLevel = 2;
      // Slows game time almost to a stop rather than to zero; resumePauseButton_click restores 1.
      Time.timeScale = 0.0001f;
      GUI_pauseMenu.active = true;
   }
   
   public virtual void  resumePauseButton_click()
   {
      gProgress.currentPopUpLevel = 0;
      Time.timeScale = 1f;
      GUI_pauseMenu.active = false;
   }
   
   public virtual void  resartPauseButton_click()
   {
      disableDelegates();
      gProgress.currentPopUpLevel = 0;
      StartCoroutine_Auto(resetScene());
   }
   
   public virtual void  continueRewardButton_click()
   {
      StartCoroutine_Auto(_continueRewardButton_click());
   }
   
   /// <summary>
   /// The fade path starts NormalToBlack and checks isBlack once per frame, so the save and scene
   /// load happen only on a fully black screen.
   /// </summary>
   public virtual System.Collections.IEnumerator _continueRewardButton_click()
   {
      if (gProgress.accumulatedMiniGame == -1)
      {
         yield break;
      }
      disableDelegates();
      if (gProgress.miniGameFromMainGUI == true)
      {
         // Arriving from the main menu replays this same level through the restart path.
         resartPauseButton_click();
      }
      else
      {
         StartCoroutine_Auto(mTrans.NormalToBlack());
         while (!mTrans.isBlack)
         {
            yield return null;
         }
         gProgress.saveData(true);
         gProgress.currentPopUpLevel = 1;
         gProgress.LoadScene();
      }
   }
   
   public virtual System.Collections.IEnumerator resetScene()
   {
      // Restored before the fade so a restart from the pause menu does not load the scene still
      // near-frozen.
      Time.timeScale = 1f;
      StartCoroutine_Auto(mTrans.NormalToBlack());
      while (!mTrans.isBlack)
      {
         yield return null;
      }
      // Reloads the current scene by its build index.
      Application.LoadLevel(Application.loadedLevel);
   }
   
   public virtual System.Collections.IEnumerator homeScene()
   {
      Time.timeScale = 1f;
      StartCoroutine_Auto(mTrans.NormalToBlack());
      while (!mTrans.isBlack)
      {
         yield return null;
      }
      Application.LoadLevel("flappySelectLevel");
   }
   
   public virtual System.Collections.IEnumerator updateRewardScore()
   {
      // flappyLevel picks both the best-score slot and the reward multiplier; a value outside 1–4
      // saves no best score and leaves easy_text unchanged.
      int currentLevel = gProgress.flappyLevel;
      if (currentLevel == 1 && mSceneManager.startsCount > gProgress.flappyScore01)
      {
         gProgress.flappyScore01 = mSceneManager.startsCount;
      }
      if (currentLevel == 2 && mSceneManager.startsCount > gProgress.flappyScore02)
      {
         gProgress.flappyScore02 = mSceneManager.startsCount;
      }
      if (currentLevel == 3 && mSceneManager.startsCount > gProgress.flappyScore03)
      {
         gProgress.flappyScore03 = mSceneManager.startsCount;
      }
      if (currentLevel == 4 && mSceneManager.startsCount > gProgress.flappyScore04)
      {
         gProgress.flappyScore04 = mSceneManager.startsCount;
      }
      gProgress.saveData_flappy();
      if (currentLevel == 1)
      {
         easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Easy");
      }
      if (currentLevel == 2)
      {
         easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Medium");
      }
      if (currentLevel == 3)
      {
         easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard");
      }
      if (currentLevel == 4)
      {
         easy_text.text = GameGlobal.GetInstance().mTranslate.translate("Hard+");
      }
      ((TextMesh) level_X_numText.GetComponent(typeof(TextMesh))).text = string.Empty + currentLevel;
      int totalStars = mSceneManager.startsCount;
      int currentStar = 0;
      Vector3 originalLocalSclae = stars_count_Text.transform.localScale;
      float timeToWait = 0.075f;
      int mLevel = 1;
      mLevel = currentLevel;
      stars_count_Text.text = "0";
      total_num_Text.text = "+0";
      // The waits below use scaled time, which finishStage does not change.
      yield return new WaitForSeconds(0.5f);
      // Each star waits twice timeToWait, and timeToWait shrinks by the frame time after every
      // star, so the count speeds up; at about 60 fps the first step takes 0.15 s and the next
      // about 0.117 s.
      while (currentStar < totalStars)
      {
         currentStar++;
         stars_count_Text.text = currentStar + string.Empty;
         // Enlarges the number by 10% for one beat, then restores the scale saved before the loop,
         // so the growth does not compound.
         stars_count_Text.transform.localScale = stars_count_Text.transform.localScale * 1.100f;
         sound_ui_point_count.Play();
         yield return new WaitForSeconds(timeToWait);
         stars_count_Text.transform.localScale = originalLocalSclae;
         yield return new WaitForSeconds(timeToWait);
         timeToWait -= Time.deltaTime * 1;
      }
      yield return new WaitForSeconds(0.5f);
      level_X_parent.enabled = true;
      level_X_parent.Play("textScaleUp");
      sound_ui_score_highlight.Play();
      yield return new WaitForSeconds(0.5f);
      // Reward is stars times level, e.g. 12 stars on level 3 shows "+36".
      total_num_Text.text = "+" + mSceneManager.startsCount * mLevel;
      Total_num_Text_Parent.enabled = true;
      Total_num_Text_Parent.Play("textScaleUp");
      sound_ui_score_highlight.Play();
      gProgress.accumulatedSoftMoney = mSceneManager.startsCount * mLevel;
      gProgress.accumulatedHardMoney = 0;
      gProgress.accumulatedExperience = 0;
      // Setting this away from -1 unlocks the continue button, which happens only after the whole
      // animation has played.
      gProgress.accumulatedMiniGame = 5;
      gProgress.accumulatedLevelMiniGame = mLevel;
      gProgress.saveData(false);
   }
}
