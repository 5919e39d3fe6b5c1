/*
 * Keeps the player's progress on one object that DontDestroyOnLoad carries across scene loads:
 * currencies, experience and level, building placement, and a level plus four scores for each
 * minigame. Start waits for LevelSerializer to finish deserializing, reloads minigame values and
 * the forced language from PlayerPrefs, then sets isReady. Saving goes the other way:
 * saveData_urgent serializes the whole level into PlayerPrefs, and the saveData_* methods write
 * each minigame's keys. Elapsed real time is measured by storing a timestamp in lastTime and
 * turning it into acumulatedSeconds in recoverTime, which sets timeIsReady for coroutines polling
 * it. Pause and resume handlers black out the screen and show loadingCam around these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class GameProgress : MonoBehaviour
{

    //---------------------------------------------------------------------------------------------
    public bool miniGameFromMainGUI;
	/// <summary>
	/// When true, Start neither resets currency and experience nor reloads minigame values from
	/// PlayerPrefs.
	/// </summary>
	public bool hacked;
	/// <summary>
	/// Starting currency; Start and RestoreInitValues copy these into hard_money and soft_money.
	/// </summary>
	public int hard_money_init;
	public int soft_money_init;
    public int hard_money;
    public int soft_money;
    public float experience;
    public int doubleExperience;
    public int acumulatedPlantsExp;
    public int acumulatedPlantsSoft;
    public int currentLevel;
    public bool bridge01;
    public bool bridge02;
    [DoNotSerialize] public int accumulatedSoftMoney;
    [DoNotSerialize] public int accumulatedHardMoney;
    [DoNotSerialize] public int accumulatedExperience;
    [DoNotSerialize] public int accumulatedMiniGame;
    [DoNotSerialize] public int accumulatedLevelMiniGame;
    /// <summary>
    /// Written by saveTime in the "R" (RFC1123) pattern and parsed back by recoverTime; an empty
    /// value makes recoverTime count zero elapsed seconds.
    /// </summary>
    public String lastTime;
    /// <summary>
    /// Seconds between lastTime and the moment recoverTime ran, e.g. a 90-minute gap gives 5400.
    /// </summary>
    [DoNotSerialize] public float acumulatedSeconds;
    /// <summary>
    /// "none" unless PlayerPrefs holds a value; Start reads it, and both saveData overloads write
    /// it back.
    /// </summary>
    public String mForcedLanguage;
    public int totalInhabitants;
    public int freeInhabitants;
    public int busyInhabitants;
    public int level;
    public int nextLevelExp;
    [DoNotSerialize] public int currentPopUpLevel;
    public GameObject lastBuilding;
    public GameObject lastBuildingInConstruct;
    public float lastRotationBuilding;
    /// <summary>
    /// -1 by default and after RestoreInitValues.
    /// </summary>
    public int minNumLastBuilding;
    public int mineCartForMainGame;
    public int mineCartLevel;
    public int mineCartScore01;
    public int mineCartScore02;
    public int mineCartScore03;
    public int mineCartScore04;
    public int flappyLevel;
    public int flappyScore01;
    public int flappyScore02;
    public int flappyScore03;
    public int flappyScore04;
    public int memoryLevel;
    public int memoryScore01;
    public int memoryScore02;
    public int memoryScore03;
    public int memoryScore04;
    public int moleLevel;
    public int moleScore01;
    public int moleScore02;
    public int moleScore03;
    public int moleScore04;
    public int gioLevel;
    public int gioScore01;
    public int gioScore02;
    public int gioScore03;
    public int gioScore04;
    //---------------------------------------------------------------------------------------------
    private bool isSaving;
    /// <summary>
    /// Set at the end of Start. recoverTime waits for it, and a resume before it is set only
    /// restores timeScale.
    /// </summary>
    public bool isReady;
    /// <summary>
    /// True only while loadVillage_server waits for and applies a server response.
    /// </summary>
    public bool serverLoading;
    /// <summary>
    /// Cleared before a time recovery starts and set by recoverTime once acumulatedSeconds is
    /// known; wait2SaveAndPlay polls it.
    /// </summary>
    [DoNotSerialize] public bool timeIsReady;
    public int[] hardMoneReward;
    public int[] softMoneReward;
    public Camera loadingCam;
    /// <summary>
    /// Buttons that productListReceived hands the product list to.
    /// </summary>
    public GenericButton_InApp[] mButtons_inapp = new GenericButton_InApp[8];
    
    //anuncios
    [HideInInspector]
    public bool canGallatec;
    [HideInInspector]
    public bool canGallatecHM;

    /// <summary>
    /// Sets the same defaults RestoreInitValues uses for these fields: each minigame level starts
    /// at 1 and minNumLastBuilding at -1.
    /// </summary>
    public GameProgress()
    {
		miniGameFromMainGUI = true;
		hard_money_init = 10;
		soft_money_init = 10;
		doubleExperience = 1;
		
		mForcedLanguage = "none";
		
		minNumLastBuilding = -1;
		mineCartLevel = 1;
		flappyLevel = 1;
		memoryLevel = 1;
		moleLevel = 1;
		gioLevel = 1;
    }

    /// <summary>
    /// Resets every progress field, then restarts Start. Start reads PlayerPrefs again, so any
    /// minigame score whose key exists is restored over the zero written here unless hacked is
    /// true. Start also recomputes level and sets isReady again.
    /// </summary>
    public virtual void RestoreInitValues()
    {
        hard_money = hard_money_init;
        soft_money = soft_money_init;
        experience = 0;
        doubleExperience = 1;
        doubleExperience = 0;
        acumulatedPlantsExp = 0;
        acumulatedPlantsSoft = 0;
        currentLevel = 1;
        bridge01 = false;
        bridge02 = false;
        accumulatedSoftMoney = 0;
        accumulatedHardMoney = 0;
        accumulatedExperience = 0;
        accumulatedMiniGame = 0;
        accumulatedLevelMiniGame = 0;
        acumulatedSeconds = 0;
        totalInhabitants = 0;
        freeInhabitants = 0;
        busyInhabitants = 0;
        level = 1;
        nextLevelExp = 0;
        lastTime = String.Empty;
        currentPopUpLevel = 0;
        lastBuilding = null;
        lastBuildingInConstruct = null;
        lastRotationBuilding = 0;
        minNumLastBuilding = -1;
        mineCartLevel = 1;
        mineCartScore01 = 0;
        mineCartScore02 = 0;
        mineCartScore03 = 0;
        mineCartScore04 = 0;
        flappyLevel = 1;
        flappyScore01 = 0;
        flappyScore02 = 0;
        flappyScore03 = 0;
        flappyScore04 = 0;
        memoryLevel = 1;
        memoryScore01 = 0;
        memoryScore02 = 0;
        memoryScore03 = 0;
        memoryScore04 = 0;
        moleLevel = 1;
        moleScore01 = 0;
        moleScore02 = 0;
        moleScore03 = 0;
        moleScore04 = 0;
        gioLevel = 1;
        gioScore01 = 0;
        gioScore02 = 0;
        gioScore03 = 0;
        gioScore04 = 0;
        canGallatec = false;
        canGallatecHM = false;
        StartCoroutine(Start());
    }

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        // Unity runs an IEnumerator Start as a coroutine, so the waits below hold back only this
        // method and not the frame.
        timeIsReady = false;
        DontDestroyOnLoad(this);
        // Removing before adding keeps a single subscription when RestoreInitValues runs Start
        // again.
        ElverixIAPMAnager.productListReceivedEvent -= productListReceived;
        ElverixIAPMAnager.productListReceivedEvent += productListReceived;

        // Waits until deserialization is over, so the assignments below come after the snapshot
        // has been applied.
        while (LevelSerializer.IsDeserializing)
            yield return null;
        
        // Currency and experience go back to their initial values here unless hacked is set.
        if (!hacked)
        {
            hard_money = hard_money_init;
            soft_money = soft_money_init;
            experience = 0;
            doubleExperience = 1;

            // Each key is read only when present, so a missing key leaves the current default
            // (level 1, score 0) and the GetInt fallbacks are never used.
            if(PlayerPrefs.HasKey("mineCartLevel"))
                mineCartLevel = PlayerPrefs.GetInt("mineCartLevel",1);
            if(PlayerPrefs.HasKey("mineCartScore01"))
                mineCartScore01 = PlayerPrefs.GetInt("mineCartScore01", 0);
            if(PlayerPrefs.HasKey("mineCartScore02"))
                mineCartScore02 = PlayerPrefs.GetInt("mineCartScore02", 0);
            if(PlayerPrefs.HasKey("mineCartScore03"))
                mineCartScore03 = PlayerPrefs.GetInt("mineCartScore03", 0);
            if(PlayerPrefs.HasKey("mineCartScore04"))
                mineCartScore04 = PlayerPrefs.GetInt("mineCartScore04", 0);
            if(PlayerPrefs.HasKey("flappyLevel"))
                flappyLevel = PlayerPrefs.GetInt("flappyLevel", 1);
            if(PlayerPrefs.HasKey("flappyScore01"))
                flappyScore01 = PlayerPrefs.GetInt("flappyScore01", 0);
            if(PlayerPrefs.HasKey("flappyScore02"))
                flappyScore02 = PlayerPrefs.GetInt("flappyScore02", 0);
            if(PlayerPrefs.HasKey("flappyScore03"))
                flappyScore03 = PlayerPrefs.GetInt("flappyScore03", 0);
            if(PlayerPrefs.HasKey("flappyScore04"))
                flappyScore04 = PlayerPrefs.GetInt("flappyScore04", 0);
            if(PlayerPrefs.HasKey("memoryLevel"))
                memoryLevel = PlayerPrefs.GetInt("memoryLevel", 1);
            if(PlayerPrefs.HasKey("memoryScore01"))
                memoryScore01 = PlayerPrefs.GetInt("memoryScore01", 0);
            if(PlayerPrefs.HasKey("memoryScore02"))
                memoryScore02 = PlayerPrefs.GetInt("memoryScore02", 0);
            if(PlayerPrefs.HasKey("memoryScore03"))
                memoryScore03 = PlayerPrefs.GetInt("memoryScore03", 0);
            if(PlayerPrefs.HasKey("memoryScore04"))
                memoryScore04 = PlayerPrefs.GetInt("memoryScore04", 0);
            if(PlayerPrefs.HasKey("moleLevel"))
                moleLevel = PlayerPrefs.GetInt("moleLevel", 1);
            if(PlayerPrefs.HasKey("moleScore01"))
                moleScore01 = PlayerPrefs.GetInt("moleScore01", 0);
            if(PlayerPrefs.HasKey("moleScore02"))
                moleScore02 = PlayerPrefs.GetInt("moleScore02", 0);
            if(PlayerPrefs.HasKey("moleScore03"))
                moleScore03 = PlayerPrefs.GetInt("moleScore03", 0);
            if(PlayerPrefs.HasKey("moleScore04"))
                moleScore04 = PlayerPrefs.GetInt("moleScore04", 0);
            if(PlayerPrefs.HasKey("gioLevel"))
                gioLevel = PlayerPrefs.GetInt("gioLevel",1);
            if(PlayerPrefs.HasKey("gioScore01"))
                gioScore01 = PlayerPrefs.GetInt("gioScore01", 0);
            if(PlayerPrefs.HasKey("gioScore02"))
                gioScore02 = PlayerPrefs.GetInt("gioScore02", 0);
            if(PlayerPrefs.HasKey("gioScore03"))
                gioScore03 = PlayerPrefs.GetInt("gioScore03", 0);
            if(PlayerPrefs.HasKey("gioScore04"))
                gioScore04 = PlayerPrefs.GetInt("gioScore04", 0);

        }

        // The language is restored whether or not hacked is set.
        if(PlayerPrefs.HasKey("mForcedLanguage"))
            mForcedLanguage = PlayerPrefs.GetString("mForcedLanguage","none");
        
        
        // getLevel derives level from the experience value set above.
        getLevel();
        isReady = true;
        isSaving = false;

        timeIsReady = false;
    }
    
    
    
    /// <summary>
    /// Requires a SceneManager in the scene. The coroutine stalls play for two real seconds, saves,
    /// and blacks out the screen. It then waits until recoverTime reports timeIsReady, and fades
    /// back five seconds later.
    /// </summary>
    public virtual IEnumerator wait2SaveAndPlay()
    {
        if (FindObjectOfType(typeof(SceneManager)) == null)
            yield break;

        // A near-zero timeScale almost freezes scaled time, while the loop counts real seconds
        // through unscaledDeltaTime, which timeScale does not affect.
        Time.timeScale = 0.001f;
        float mTime = 0;
        while (mTime  < 2) {
            mTime += Time.unscaledDeltaTime;
            yield return null;
        }
        Time.timeScale = 1;
        // The timestamp is set before the urgent save, so the save runs with the current lastTime.
        saveTime();
        saveData_urgent();
        Time.timeScale = 1;
        StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().ForceBlack());
        Debug.Log("wat2SaveAndPlay");
        loadingCam.enabled = false;
        while (!timeIsReady)            yield return null;
        
        
        // Reached only after timeIsReady turns true. That needs a recoverTime started by LoadScene
        // or by a resume, or this coroutine never gets past the wait.
        yield return new WaitForSeconds(5);
        Debug.Log("wat2SaveAndPlay_2");
        StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().BlackToNormal());
    }

	
    /// <summary>
    /// Only logs the focus change.
    /// </summary>
    public virtual void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
            Debug.Log("true focus");
        else if(!focusStatus)
            Debug.Log("false focus");
    }

    
	/// <summary>
	/// Blacks out and renders loadingCam at once, so the loading view is drawn before the app goes
	/// to the background. Does nothing without a SceneManager.
	/// </summary>
	public virtual void OnApplicationWillPause()
	{
		if( FindObjectOfType(typeof(SceneManager)) == null)
			return;
        StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().ForceBlack());
        loadingCam.enabled = true;
        loadingCam.Render();
     }
     
     
	/// <summary>
	/// On pause, the screen is covered, the timestamp stored, time almost frozen and the level
	/// saved. On resume, time recovery and the removal of the loading view start and timeScale
	/// returns to 1.
	/// </summary>
	public virtual void OnApplicationPause(bool pauseStatus)
	{
		if( FindObjectOfType(typeof(SceneManager)) == null)
			return;
		if (pauseStatus)
		{
            StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().ForceBlack());
            loadingCam.enabled = true;
            loadingCam.Render();
            // The stored timestamp is what recoverTime measures the time away from.
            saveTime();
		} else {
            Debug.Log("vengo de pause");
            // Before Start has finished there is nothing to recover, so only timeScale is
            // restored.
            if (!isReady)
            { Time.timeScale = 1; return; }
            timeIsReady = false;
            StartCoroutine(recoverTime());
            StartCoroutine(WaitAndDisableLoading ());
		}	
        // The timestamp is stored before saveData_urgent runs on a pause.
        if (pauseStatus)
        {
            Time.timeScale = 0.001f;
            saveData_urgent();
        }
        else
            Time.timeScale = 1;
	}
    
   /// <summary>
   /// Removes the loading view in steps: after 2 seconds it forces black and turns loadingCam off,
   /// then after 1 more second it fades back to normal.
   /// </summary>
   public virtual IEnumerator WaitAndDisableLoading(){
    yield return new WaitForSeconds(2);
    StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().ForceBlack());
    loadingCam.enabled = false;
    
    yield return new WaitForSeconds (1);
    StartCoroutine(GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>().BlackToNormal());
   }
     
     
	public virtual void saveTime()
	{
		lastTime =  System.DateTime.Now.ToString ("R");
	}
	
	public virtual IEnumerator recoverTime()
	{
        // Waits for Start to finish and for deserialization to end, so lastTime holds its loaded
        // value.
        while (!isReady || LevelSerializer.IsDeserializing)
            yield return null;
		Debug.Log("Comprobando tiempo " + lastTime);
		if ( !String.IsNullOrEmpty (lastTime)) {
			Debug.Log("recoveringTime");
			// lastTime must be in the "R" pattern that saveTime writes; any other text makes
			// ParseExact throw, and timeIsReady then stays false.
			System.DateTime lastTime_recovered = System.DateTime.ParseExact( lastTime, "R", null );
			System.DateTime nowTime = System.DateTime.Now;
            System.TimeSpan finalTime = nowTime.Subtract(lastTime_recovered);
			acumulatedSeconds = (float)finalTime.TotalSeconds;
			Debug.Log("Total Acumulated seconds "  + acumulatedSeconds);
            
            timeIsReady = true;
		} else {
            acumulatedSeconds = 0;
            Debug.Log("Acumulated seconds " + acumulatedSeconds);
            // timeIsReady is set on both branches, so pollers such as wait2SaveAndPlay always
            // proceed once recoverTime completes.
            timeIsReady = true;
        }
	}
    
	
	/// <summary>
	/// Returns the highest level whose minimum experience is at most expToChec. With 200:
	/// minExpWithLevel(2)=50 and (3)=150 are reached, (4)=350 is not, so i stops at 4 and the level
	/// is 3. Experience below 50 is level 1.
	/// </summary>
	public virtual int levelWithExp(int expToChec)
    {
		int i = 2;
		if (expToChec < 50) {
			return 1;
		} else {
			// Each test recomputes the whole recursive chain of minExpWithLevel and requieredExp
			// for level i.
			while (expToChec >= minExpWithLevel(i))
				i++;
		}
		
		return i - 1;
	}
    
	
	
	/// <summary>
	/// Cumulative experience needed to reach a level, built by adding the step of each earlier
	/// level: level 2 = 50, level 3 = 50+100 = 150, level 4 = 150+200 = 350, level 5 = 350+400 =
	/// 750.
	/// </summary>
	public virtual float minExpWithLevel(int levelToCheck) {
		if (levelToCheck <= 1) {			
		  return 0;
		} else if (levelToCheck == 2) {			
		  return 50;
		} else {
			return requieredExp(levelToCheck -1) + minExpWithLevel (levelToCheck - 1);
		}
	}
		
	
	/// <summary>
	/// Experience step of a level, recursively: each level adds its percentage to the previous
	/// step. From 50 at level 1, level 2 gives 100, level 3 200, level 4 400, level 5 800, and
	/// level 6 adds 50% to give 1200. The rate drops to 40, 30 and 20%, and beyond level 27 it is
	/// 10%.
	/// </summary>
	public virtual float requieredExp(int levelToCheck) {
		
		
		float porcent = 0;
		
		if (levelToCheck == 1) {
			porcent = 50;
		} else if (levelToCheck == 2) {
			porcent = 100;
		} else if (levelToCheck == 3) {
			porcent = 100;
		} else if (levelToCheck == 4) {
			porcent = 100;
		} else if (levelToCheck == 5) {
			porcent = 100;
		} else if (levelToCheck == 6) {
			porcent = 50;
		} else if (levelToCheck == 7) {
			porcent = 50;
		} else if (levelToCheck == 8) {
			porcent = 50;
		} else if (levelToCheck == 9) {
			porcent = 50;
		} else if (levelToCheck == 10) {
			porcent = 50;
		} else if (levelToCheck == 11) {
			porcent = 40;
		} else if (levelToCheck == 12) {
			porcent = 40;
		} else if (levelToCheck == 13) {
			porcent = 40;
		} else if (levelToCheck == 14) {
			porcent = 40;
		} else if (levelToCheck == 15) {
			porcent = 40;
		} else if (levelToCheck == 16) {
			porcent = 30;
		} else if (levelToCheck == 17) {
			porcent = 30;
		} else if (levelToCheck == 18) {
			porcent = 30;
		} else if (levelToCheck == 19) {
			porcent = 30;
		} else if (levelToCheck == 20) {
			porcent = 30;
		} else if (levelToCheck == 21) {
			porcent = 30;
		} else if (levelToCheck == 22) {
			porcent = 30;
		} else if (levelToCheck == 23) {
			porcent = 30;
		} else if (levelToCheck == 24) {
			porcent = 30;
		} else if (levelToCheck == 25) {
			porcent = 20;
		} else if (levelToCheck == 26) {
			porcent = 20;
		} else if (levelToCheck == 27) {
			porcent = 20;
		} else {
			porcent = 10;
		}
		
		// Level 1 and below return 50 here, so the 50% chosen for level 1 above never affects a
		// result.
		if (levelToCheck <= 1) {
			return 50;
		} else {
			float value = requieredExp(levelToCheck-1);
			return (value + ((porcent/100)*(value)));
		}
	}
	
	public virtual void savePreferences()
	{
	}
	
	
	public virtual int getLevel()
	{
		// Experience is truncated before the lookup, e.g. 149.9 becomes 149, which is level 2.
		level =  levelWithExp((int)experience);
		return level;
	}
    
	
	
// Los siguientes metodos gestionan la serialización de las partidas.
	public virtual IEnumerator saveData()
	{
        // The coroutine waits out any running deserialization before taking a snapshot.
        while (LevelSerializer.IsDeserializing)
            yield return null;
        // The snapshot goes under the "SavedGame" key, the same default that LoadScene reads.
        PlayerPrefs.SetString("SavedGame",LevelSerializer.SerializeLevel());
        PlayerPrefs.SetString("mForcedLanguage",mForcedLanguage);
	}
    
	
	public virtual void saveData_urgent()
	{
		saveData_urgent("SavedGame");
	}
    
	/// <summary>
	/// Requires a SceneManager. It serializes the level under mGameName and writes PlayerPrefs to
	/// disk with PlayerPrefs.Save. It then finds the object tagged MissionManager and calls
	/// SendSaveEvent, so that object must exist.
	/// </summary>
	public virtual void saveData_urgent(string mGameName)
	{
		if( FindObjectOfType(typeof(SceneManager)) == null)
			return;

        PlayerPrefs.SetString(mGameName,LevelSerializer.SerializeLevel(true));
        PlayerPrefs.Save();
        ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).SendSaveEvent();
        Debug.Log("saved game flush "  + Application.loadedLevelName);
	}
    
    
	
	/// <summary>
	/// Stores only the forced language.
	/// </summary>
	public virtual void saveData(bool noSerialize)
	{
        PlayerPrefs.SetString("mForcedLanguage",mForcedLanguage);
        Debug.Log("saved game no serialize");
	}
	
	
    /// <summary>
    /// These five minigame save methods write the same keys Start reads back. They do not call
    /// PlayerPrefs.Save, so the write to disk comes from a later Save such as the one in
    /// saveData_urgent, or from Unity on quit.
    /// </summary>
    public virtual void saveData_mineCart(){

        PlayerPrefs.SetInt("mineCartScore01",mineCartScore01);
        PlayerPrefs.SetInt("mineCartScore02",mineCartScore02);
        PlayerPrefs.SetInt("mineCartScore03",mineCartScore03);
        PlayerPrefs.SetInt("mineCartScore04",mineCartScore04);
        PlayerPrefs.SetInt("mineCartLevel", mineCartLevel);
    }

    
    public virtual void saveData_flappy(){

        PlayerPrefs.SetInt("flappyScore01",flappyScore01);
        PlayerPrefs.SetInt("flappyScore02",flappyScore02);
        PlayerPrefs.SetInt("flappyScore03",flappyScore03);
        PlayerPrefs.SetInt("flappyScore04",flappyScore04);
        PlayerPrefs.SetInt("flappyLevel", flappyLevel);
    }
    
	
    public virtual void saveData_memory(){

        PlayerPrefs.SetInt("memoryScore01",memoryScore01);
        PlayerPrefs.SetInt("memoryScore02",memoryScore02);
        PlayerPrefs.SetInt("memoryScore03",memoryScore03);
        PlayerPrefs.SetInt("memoryScore04",memoryScore04);
        PlayerPrefs.SetInt("memoryLevel", memoryLevel);
    }
    
    
	public virtual void saveData_mole(){

        PlayerPrefs.SetInt("moleScore01",moleScore01);
        PlayerPrefs.SetInt("moleScore02",moleScore02);
        PlayerPrefs.SetInt("moleScore03",moleScore03);
        PlayerPrefs.SetInt("moleScore04",moleScore04);
        PlayerPrefs.SetInt("moleLevel", moleLevel);
    }
    
	public virtual void saveData_gio(){

        PlayerPrefs.SetInt("gioScore01",gioScore01);
        PlayerPrefs.SetInt("gioScore02",gioScore02);
        PlayerPrefs.SetInt("gioScore03",gioScore03);
        PlayerPrefs.SetInt("gioScore04",gioScore04);
        PlayerPrefs.SetInt("gioLevel", gioLevel);
    }
    
    /// <summary>
    /// Starts mStart on each button in mButtons_inapp. The Unity bool check skips empty slots and
    /// destroyed buttons.
    /// </summary>
    public virtual void productListReceived(List<IAPProduct> products)
    {
        foreach (GenericButton_InApp b in mButtons_inapp) if (b) b.StartCoroutine(b.mStart(products));
    }

    /// <summary>
    /// Both loaders pass a GameServer request to loadVillage_server, which polls it until done.
    /// </summary>
    public virtual void loadData_server(string id) { StartCoroutine(loadVillage_server(GameServer.GetVillage(id))); }

    public virtual void loadData_server_featured() { StartCoroutine(loadVillage_server(GameServer.GetFeaturedVillage())); }

    public virtual IEnumerator loadVillage_server(GameServer.Request request)
    {
        // serverLoading is reset on both the success and the error path.
        serverLoading = true;
        while (!request.isDone) yield return null;
        if (request.error == null)
        {
            // The response text is written to server.village under persistentDataPath and loaded
            // with the same file name. A request with an error loads nothing.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "server.village"), request.text);
            LevelSerializer.LoadObjectTreeFromFile("server.village", null);
            yield return null;
        }
        serverLoading = false;
    }

    public virtual void LoadScene()
    {
        LoadScene("SavedGame");
    }
    
    /// <summary>
    /// Shows loadingCam and, when the save under mGameName is non-empty, loads it and starts
    /// recoverTime. With no save, nothing is loaded, but timeScale is still set to 1.
    /// </summary>
    public virtual void LoadScene(string mGameName)
    {
        Debug.Log("load scene");
        loadingCam.enabled = true;
        string data = PlayerPrefs.GetString(mGameName, string.Empty);
       
        if (!string.IsNullOrEmpty(data))
        {
            Debug.Log("loading scene...");
            LevelSerializer.LoadSavedLevel(data).showGUI = false; 
            // timeIsReady is cleared first, so pollers wait for this recovery and not an earlier
            // one.
            timeIsReady = false; StartCoroutine(recoverTime());
        }
        Time.timeScale = 1;
    }
    
	
	/// <summary>
	/// Only logs the prefab name; a null prefab throws.
	/// </summary>
	public virtual void _CreateObjectDelegate(GameObject prefab, bool cancel)
	{
		Debug.Log(prefab.name);
	}
	
	
	/// <summary>
	/// Splits a count of seconds into hours, minutes and seconds, e.g. 3725 gives "1H 2M 5S".
	/// </summary>
	public virtual String toHHMMSS (int counter)
	{
	
		int hours = counter/3600;
		int minutes = (counter%3600)/60;
		int seconds = ((counter%3600)%60);
		
		return String.Empty + hours + "H " + minutes + "M " + seconds + "S";
	}
    
    
	/// <summary>
	/// Splits experience into XP_Reward pickups at mTransform. The chunk is a tenth of the amount
	/// but never less than 10. Pickups of that size spawn while the rest exceeds the chunk, then
	/// one pickup takes the remainder. For 250: nine of 25, then one of 25. For 35: three of 10,
	/// then one of 5. For 10: a single pickup of 10.
	/// </summary>
	public virtual void spawnExperience(Transform mTransform, int amountExperience, bool autoclick) {
   		Transform mPosition = mTransform;
   		GameObject pReward = null;
		if (amountExperience>0) {
			int i = amountExperience;
			int division = amountExperience / 10;
			if (division < 10)
				division = 10;
			
			// With the strict comparison, a remainder equal to the chunk goes to the final pickup.
			while (i > division) {
				i -= division;
				pReward  = (GameObject)Instantiate(Resources.Load("XP_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;
				pReward.GetComponent<XP_Reward>().amount_xp = division;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
					
			}	
			
			if (i > 0) {
				pReward  = (GameObject)Instantiate(Resources.Load("XP_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;
				pReward.GetComponent<XP_Reward>().amount_xp = i;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
				
			}
		}
   	}
   	
	
	/// <summary>
	/// The same split as spawnExperience, using Soft_Reward pickups and amount_soft.
	/// </summary>
	public virtual void spawnSoftMoney(Transform mTransform, int amountSMoney, bool autoclick) {
   		Transform mPosition = mTransform;
   		GameObject pReward = null;
		if (amountSMoney>0) {
			int i = amountSMoney;
			int division = amountSMoney / 10;
			if (division < 10)
				division = 10;
			
			while (i > division) {
				i -= division;
				pReward  = (GameObject)Instantiate(Resources.Load("Soft_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;

				pReward.GetComponent<XP_Reward>().amount_soft = division;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
					
			}
			
			if (i > 0) {
				pReward  = (GameObject)Instantiate(Resources.Load("Soft_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
				pReward.GetComponent<XP_Reward>().amount_soft = i;
			}
		}
   	}
   	
	
	/// <summary>
	/// codeName is set before SetUpImage starts, because StartCoroutine runs that coroutine up to
	/// its first yield at once.
	/// </summary>
	public virtual void spawnObject(Transform mTransform, bool autoclick, int _codeName) {
   		Transform mPosition = mTransform;
		GameObject pReward = (GameObject)Instantiate(Resources.Load("OBJ_Reward", typeof(GameObject)));
		pReward.GetComponent<Obj_Reward>().codeName = _codeName;
		StartCoroutine(pReward.GetComponent<Obj_Reward>().SetUpImage());
		pReward.transform.position = mPosition.position;
		if (autoclick) StartCoroutine(pReward.GetComponent<Obj_Reward>().clickOnMe());
   	}
   	
   	
   	public virtual void WaitAndSaveData(float mTime)
   	{
   	}
   	
	
	/// <summary>
	/// Hard currency always uses chunks of 10, e.g. 23 gives two pickups of 10 and one of 3.
	/// </summary>
	public virtual void spawnHardMoney(Transform mTransform, int amountHMoney, bool autoclick) {
   		Transform mPosition = mTransform;
   		GameObject pReward = null;
		if (amountHMoney>0) {
			int i = amountHMoney;
		
			while (i > 10) {
				i -= 10;
				pReward  = (GameObject)Instantiate(Resources.Load("Hard_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;

				pReward.GetComponent<XP_Reward>().amount_hard = 10;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
					
			}	
			
			if (i > 0) {
				pReward  = (GameObject)Instantiate(Resources.Load("Hard_Reward", typeof(GameObject)));
				pReward.transform.position = mPosition.position;
				if (autoclick) StartCoroutine(pReward.GetComponent<XP_Reward>().clickOnMe());
				pReward.GetComponent<XP_Reward>().amount_hard = i;
			}
		}
   	}
    
    
	public virtual void SendNotification(String mText, int mSeconds, String mID)
	{
	}
	
	public virtual void CancelNotificaion(String mID)
	{
	}
	
	public virtual void Update () 
	{
	}

	public virtual void Main () 
	{ 
	}
}
