/*
 * Runs a timed pair-matching round on Carta objects. Start reads the player's memory level and
 * uses it to set the time, the card count and the generator settings. Each frame, Update turns
 * mouse presses and releases into card flips and counts down the clock. A press records the card
 * under the pointer, and a release over that same card selects it. The first selected card waits
 * in mLastCarta, and checkCartas compares the second one against it. When a board is cleared,
 * reCreate deals the next board, and this repeats until the timer hits zero and the stage
 * finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CardsManager : MonoBehaviour {
	
	private Camera mCam;
	/// <summary>
	/// 0 after a press on a card; 1 when a matching release selected a card that must be flipped
	/// this frame; -1 when idle or cancelled.
	/// </summary>
	private int clickState=0;
	/// <summary>
	/// Card under the pointer at the last press; a release only selects a card if its ray hits this
	/// same card.
	/// </summary>
	private Carta _mCarta=null;
	public Carta mCarta=null;
	/// <summary>
	/// First card of the current attempt, already flipped and waiting for its partner; null when no
	/// attempt is open.
	/// </summary>
	public Carta mLastCarta = null;
	private generateCards mGenerate;
	
	private int numCards = 8;
	/// <summary>
	/// Counts matched cards, not pairs, on the current board; checkCartas compares it against
	/// numCards to detect a cleared board.
	/// </summary>
	private int solvedCards = 0;
	/// <summary>
	/// Boards cleared so far; reCreate picks its branch from this count.
	/// </summary>
	private int tableros=0;
	
	
	public float totalTime=60;
	
	/// <summary>
	/// Gains 1 per matched pair and 5 per cleared board; e.g. a 6-card board yields 3 + 5 = 8.
	/// </summary>
	public int startsCount=0;
	
	//SoundCards
	private AudioSource sound_Card_drop;
	private AudioSource sound_Card_drop2;
	private AudioSource sound_Card_hide;
	private AudioSource sound_Card_show;
	
	//sound
	private AudioSource sound_building_done;
	private AudioSource sound_ui_exp_star;
	
	
	
	// Use this for initialization
	public virtual void Start () {
		mCam = Camera.mainCamera;
		mCarta = null;
		mLastCarta = null;
		mGenerate = (generateCards)GetComponent(typeof(generateCards));
		gProgress = GameGlobal.GetInstance().gameProgress;
		
		//SoundCards
		sound_Card_drop = (AudioSource)GameObject.Find("00Music2D/Card_drop").GetComponent(typeof(AudioSource));
		sound_Card_drop2 = (AudioSource)GameObject.Find("00Music2D/Card_drop2").GetComponent(typeof(AudioSource));
		sound_Card_hide = (AudioSource)GameObject.Find("00Music2D/Card_hide").GetComponent(typeof(AudioSource));
		sound_Card_show = (AudioSource)GameObject.Find("00Music2D/Card_show").GetComponent(typeof(AudioSource));
		
		
		sound_building_done = (AudioSource)GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource));
		sound_ui_exp_star = (AudioSource)GameObject.Find("00Music2D/ui_exp_star").GetComponent(typeof(AudioSource));
		

		 // Levels 1 to 4 all get 40 seconds. Levels 1 and 3 use expTime 1.0, while levels 2 and 4
		 // use 0.25. Levels 3 and 4 start with 8 cards instead of 6. Any other level keeps the
		 // field defaults of 60 seconds and 8 cards, and starts no card creation.
		 if (gProgress.memoryLevel == 1) {
            totalTime = 40;
            numCards = 6;
            solvedCards = 0;
            mGenerate.expTime = 1.0f;
            StartCoroutine(mGenerate.createCards(numCards,false,true));

        }

        if (gProgress.memoryLevel == 2) {
            totalTime = 40;
            numCards = 6;
            solvedCards = 0;
            mGenerate.expTime = 0.25f;
            StartCoroutine(mGenerate.createCards(numCards, false, true));

        }
        if (gProgress.memoryLevel == 3) {
            totalTime = 40;
            numCards = 8;
            solvedCards = 0;
            mGenerate.expTime = 1.0f;
            StartCoroutine(mGenerate.createCards(numCards, false, true));

        }
        if (gProgress.memoryLevel == 4) {
            totalTime = 40;
            numCards = 8;
            solvedCards = 0;
            mGenerate.expTime = 0.25f;
            StartCoroutine(mGenerate.createCards(numCards, false, true));
        }
	}
	
	// Update is called once per frame
	public virtual void Update () {
		clickCarta();
		// A new coroutine starts every frame; the time subtraction runs before its first yield, so
		// it acts as a per-frame tick.
		StartCoroutine(contabilizeTime());
		
		
	}
	public virtual IEnumerator contabilizeTime()
	{
		if (!mCam.enabled) yield break;
		
		if (!mGenerate.isReady) yield break;
		
		totalTime-=Time.deltaTime;
		if (totalTime<0)
		{
			totalTime=0;
			// Clearing isReady makes every later per-frame call stop at the check above, so the
			// finishing steps run once even though the wait spans many frames; it also stops
			// clickCarta from reading input.
			mGenerate.isReady=false;
			mGenerate.cleanAll();
			yield return new WaitForSeconds(1.0f);
			((GUIMemory)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIMemory))).finishStage();
			
			
			 //Restore camera--
			var h = Screen.height;
			// Gives the main camera's viewport back the full screen height once the stage has
			// finished.
			var r = Camera.mainCamera.pixelRect;
			r.height = h;
			Camera.mainCamera.pixelRect = r;
			
		}
	}
	
	
	public virtual void clickCarta()
	{
		// Passed as a layer mask, so only colliders on layer 4 (bit value 16) are hit.
		var layerToClick = 16;
		if (!mCam.enabled) {
		} else {
			// Input is read only while the board is ready and at most one touch is down.
			if (mGenerate.isReady && Input.touchCount <= 1) {
				// Release: selects the card only if the ray hits the card recorded at press time,
				// that card is neither finished (state 2) nor mid-flip, and it is not the open
				// first card.
				if (Input.GetMouseButtonUp (0)) {
					Ray Rayo = mCam.ScreenPointToRay (Input.mousePosition);
										
					RaycastHit[] hits = Physics.RaycastAll (Rayo, 100, layerToClick);
					for (var i = 0; i < hits.Length; i++) if (hits [i].collider.gameObject.GetComponent (typeof(Carta))) {
						if (clickState == 0) {
							if (_mCarta == hits [i].collider.gameObject.GetComponent (typeof(Carta)) && _mCarta.state < 2 && !_mCarta.rotating) {
								if (mLastCarta == null || mLastCarta != _mCarta) {
									mCarta = _mCarta;
									clickState = 1;
								}
							}
						}
					}
					
				} else if (Input.GetMouseButtonDown (0)) {
					Ray Rayo = mCam.ScreenPointToRay (Input.mousePosition);
					
					RaycastHit[] hits = Physics.RaycastAll (Rayo, 100, layerToClick);
					// Press: records the last Carta hit and resets clickState to 0 so a later
					// release can select it.
					for( var i = 0 ; i < hits.Length ; i++ )
						if (hits[i].collider.gameObject.GetComponent(typeof(Carta))){
						clickState = 0;
						_mCarta = (Carta)hits[i].collider.gameObject.GetComponent(typeof(Carta));
						
					}
				} else if (!Input.GetMouseButton (0)) {
					// With no button held, any pending press is cancelled.
					clickState = -1;			
				}
			}
		}
		
		// Consumed at once by dropping clickState to -1, so each selection flips a single card.
		if (clickState==1){
			clickState=-1;
			// First card of an attempt: flip it and keep it open in mLastCarta.
			if (mCarta!=null && mLastCarta==null){
				sound_Card_drop.Play();
				StartCoroutine(mCarta.rotateCarta());
				mLastCarta = mCarta;
				mCarta = null;
			}
			else if (mCarta!=null && mLastCarta!=null){
				sound_Card_drop2.Play();
				StartCoroutine(mCarta.rotateCarta());
				StartCoroutine(checkCartas(mCarta,mLastCarta));
				mCarta = null;
				mLastCarta = null;
			}
		}
		
	}
	
	
	/// <summary>
	/// Compares the two cards by pairId. On a match, the particles and star sound start at once,
	/// before the flips end. After waiting until neither card is rotating, it marks a matched pair
	/// finished and counts it, or flips a mismatched pair back.
	/// </summary>
	public virtual IEnumerator checkCartas(Carta _Carta1 , Carta _Carta2)
	{
		
		if (_Carta1.pairId==_Carta2.pairId){
			StartCoroutine(_Carta1.startParticleSingle());
			StartCoroutine(_Carta2.startParticleSingle());
			sound_ui_exp_star.Play();	
		}
		while (_Carta1.rotating) yield return null;
		while (_Carta2.rotating) yield return null;
		if (_Carta1.pairId==_Carta2.pairId){
			_Carta1.finishCarta();
			_Carta2.finishCarta();
			solvedCards+=2;
			startsCount++;
		}else{
			StartCoroutine(_Carta1.rotateCarta());
			StartCoroutine(_Carta2.rotateCarta());
			sound_Card_hide.Play();
		}
		// Equality test: e.g. with 6 cards the third match makes solvedCards 6, which ends the
		// board and deals the next one.
		if (solvedCards==numCards){
			solvedCards = 0;
			tableros++;
			sound_building_done.Play();
			reCreate();
		}
	}
	
	
	/// <summary>
	/// Picks the next board from the level group and tableros. Levels 1–2 deal 6 cards for boards
	/// 1–7, 8 for boards 8–13 and 10 from board 14. Levels 3–4 deal 8, 10 and 12 at the same
	/// thresholds. Every branch adds 5 to startsCount and shows the plus animation; levels outside
	/// 1–4 do nothing.
	/// </summary>
	public virtual void reCreate(){
		

        // The two reCreateCards flags run (false,true), (true,true), (false,false), (true,false)
        // for the first count, with board 1 alone in the first pair. The second count runs the
        // first three pairs for two boards each. E.g. level 2, tableros 9 gives 8 cards with
        // false, true.
        if (gProgress.memoryLevel == 1 || gProgress.memoryLevel == 2) {
            if (tableros == 1) {

                numCards = 6;
                solvedCards = 0;
                startsCount = startsCount + 5;
                Debug.Log("recreate");
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 2 || tableros == 3) {

                numCards = 6;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 4 || tableros == 5) {

                numCards = 6;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 6 || tableros == 7) {

                numCards = 6;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 8 || tableros == 9) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 10 || tableros == 11) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 12 || tableros == 13) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            // Open-ended: every board after the 13th lands here.
            if (tableros >= 14) {

                numCards = 10;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

           }
       }
        if (gProgress.memoryLevel == 3 || gProgress.memoryLevel == 4) {
            if (tableros == 1) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                Debug.Log("recreate");
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 2 || tableros == 3) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 4 || tableros == 5) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 6 || tableros == 7) {

                numCards = 8;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 8 || tableros == 9) {

                numCards = 10;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 10 || tableros == 11) {

                numCards = 10;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, true, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros == 12 || tableros == 13) {

                numCards = 10;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, false));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
            if (tableros >= 14) {

                numCards = 12;
                solvedCards = 0;
                startsCount = startsCount + 5;
                StartCoroutine(mGenerate.reCreateCards(numCards, false, true));
                StartCoroutine(((GUIMemoryIngame)GameObject.FindGameObjectWithTag("guiConstruct").GetComponent(typeof(GUIMemoryIngame))).showPlus());

            }
        }
		
	}
	
	

	/// <summary>
	/// Set in Start from the GameGlobal instance; its memoryLevel drives both the opening setup and
	/// reCreate's schedule.
	/// </summary>
	protected GameProgress gProgress;

}
