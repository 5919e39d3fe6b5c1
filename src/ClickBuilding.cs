/*
 * Turns taps on buildings in the town view into building menus, info panels and minigame launches,
 * all driven from one component. Each frame, Update either swaps between the play panel and the
 * building panel or starts showMenu, which detects a short, nearly still tap on a building
 * collider and stores that building in mBuilding. By the building's component type and state,
 * showMenu then runs a tap animation only, opens the construction or manufacture info panel, or
 * sets inBuildingMode and starts one of the per-building menu coroutines. Those menus wire a
 * handler into specialButton or hardMoneyButton, poll the building twice a second to draw
 * countdown bars, and close through closeButton_click. gProgress.currentPopUpLevel is raised to 2
 * while a panel is open and dropped back to 1 on close, and showMenu compares it with the
 * building's popUpLevel before accepting a tap.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClickBuilding : MonoBehaviour
{
    #region vars
    public TextMesh titleText;

    public TextMesh descriptionText;
    /// <summary>
    /// Found in Start as the TextMesh on the first child of descriptionText, and kept equal to
    /// descriptionText.text by clearTexts and waitAndBreakLine.
    /// </summary>
    TextMesh descriptionText_shadow;

    public TextMesh titleButton;

    /// <summary>
    /// Receives the building's GUI texture in the building-mode menus, while mTextureRenderer
    /// receives it in the construction info panel.
    /// </summary>
    public Renderer mTextureRenderer_b;

    /// <summary>
    /// Camera taken from this object's first child in Start; showMenu casts its tap rays through it
    /// and ignores input while it is disabled.
    /// </summary>
    Camera mCam;

    MoveCamera moveCam;


    /// <summary>
    /// Tap state machine for showMenu: -1 idle, 0 pressed on a building, 1 tap confirmed and
    /// waiting to open its menu.
    /// </summary>
    float clickState = -1;

    int waitFrames = 0;

    /// <summary>
    /// Set by showMenu when a building menu opens and cleared by closeButton_click, waitReward and
    /// WorkReward; Update follows it to swap playModeObj and buildingModeObj.
    /// </summary>
    public bool inBuildingMode = false;

    /// <summary>
    /// Exactly one of these two panels is active at a time; Update switches them to match
    /// inBuildingMode.
    /// </summary>
    public GameObject playModeObj;
    public GameObject buildingModeObj;
    protected  GameProgress gProgress;
    protected SceneManager sManager;
    /// <summary>
    /// Shared edit and info flags on this object; while either inEditMode or inInfoMode is true,
    /// Update does nothing, so no new taps are read.
    /// </summary>
    MoveObject mObject;

   

    /// <summary>
    /// Subscribed once in Start and never removed here, so it stays wired across every menu.
    /// </summary>
    public GenericButton closeButton;
    /// <summary>
    /// Reused by every building menu; each menu first removes all special handlers and then adds
    /// its own, so exactly one is attached at a time.
    /// </summary>
    public GenericButton specialButton;
    /// <summary>
    /// Gets hardMoneyButton_click while a construction panel is open, or
    /// hardMoneyButton_object_click while a manufacture panel is open; removeDelegates drops both.
    /// </summary>
    public GenericButton hardMoneyButton;

    /// <summary>
    /// The building last pressed, set on mouse down in showMenu and read by every menu, panel and
    /// button handler; Start resets it to null.
    /// </summary>
    public Building mBuilding;

    /// <summary>
    /// Countdown text, skip price and progress bar of the info panel filled by fillInfoMode and
    /// fillInfoModeWorking.
    /// </summary>
    public TextMesh timeText;
    public TextMesh hardText;
    public Transform barraTime;


    /// <summary>
    /// Countdown text and bar inside the building-mode panel, used by the menus while a building is
    /// Waiting or Working.
    /// </summary>
    public TextMesh timeText_buildingMode;
    public Transform barraTime_buildingMode;

    /// <summary>
    /// Panel holding the countdown; menus show it only while they poll a waiting or working
    /// building.
    /// </summary>
    public GameObject waitingObjects;

    /// <summary>
    /// Image renderer of the info panel; fillInfoModeWorking swaps its whole material and restores
    /// it afterward.
    /// </summary>
    public Renderer mTextureRenderer;

    /// <summary>
    /// Seconds the pointer has been held since the press on a building; a tap must be released
    /// before 0.3.
    /// </summary>
    float mTime;
    /// <summary>
    /// Screen position of the press, compared on release to reject drags.
    /// </summary>
    Vector2 touchPos;
    protected AudioSource gClickSound;

    #endregion


    #region  Objects vars

    /// <summary>
    /// Panel with the product buttons, shown only by genericMenu for buildings that list objects.
    /// </summary>
    public GameObject objectInfoMode;

    /// <summary>
    /// Four product buttons bound in Start to kind indexes 0 to 3 of mBuilding.mObjectInfo.
    /// </summary>
    public GenericButton kind01Button;
    public GenericButton kind02Button;
    public GenericButton kind03Button;
    public GenericButton kind04Button;

    /// <summary>
    /// Indexed in step with mBuilding.mObjectInfo, so it needs at least as many entries as any
    /// building lists.
    /// </summary>
    public plantButtonInfo[] plantButtons;
    #endregion

    /// <summary>
    /// Found by tag in Start; its mSelectedObject is compared with a tapped tree to raise the
    /// clickFindObject mission event.
    /// </summary>
    searchOnNoEdit mDecorNoEdit;
    /// <summary>
    /// Transform currently playing touchAnimated(Building), used to stop overlapping bounces on the
    /// same object.
    /// </summary>
    Transform touchedTransform;
    /// <summary>
    /// Template for the tree tap effect; Start deactivates it, and SpawnArbolParticle activates
    /// each clone.
    /// </summary>
    public ParticleSystem arbolTocarParticle;


	/// <summary>
	/// Resolves every reference this component needs by child index, tag and sibling component,
	/// then binds the fixed button handlers; a missing tagged object or child throws here.
	/// </summary>
	public virtual void Start()
	{
        // The shadow must be the first child of descriptionText and carry a TextMesh.
        descriptionText_shadow = (TextMesh)descriptionText.transform.GetChild(0).GetComponent(typeof(TextMesh));
		
		gProgress = GameGlobal.GetInstance().gameProgress;
        sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));
        mObject = (MoveObject)GetComponent(typeof(MoveObject));

        moveCam = (MoveCamera)GetComponent(typeof(MoveCamera));

        // The tap camera must be the first child of this object.
        mCam = (Camera)transform.GetChild(0).GetComponent(typeof(Camera));

        inBuildingMode = false;

        moveCam.shouldMove = true;

        closeButton.clickDelegate += closeButton_click;

        kind01Button.clickDelegate += kind01Button_click;
        kind02Button.clickDelegate += kind02Button_click;
        kind03Button.clickDelegate += kind03Button_click;
        kind04Button.clickDelegate += kind04Button_click;

            // Clears any special-button handler before the first menu can add one.
            removeSpecialButtonDelegates();
        mBuilding = null;

        gClickSound = (AudioSource)GameObject.FindGameObjectWithTag("g_click").GetComponent(typeof(AudioSource));

        // Product panel starts hidden; genericMenu turns it on only for buildings with objects.
        objectInfoMode.active = false;

        mDecorNoEdit = (searchOnNoEdit)GameObject.FindGameObjectWithTag("Dec_noEdit").GetComponent(typeof(searchOnNoEdit));

        // Deactivating the template makes every clone start inactive, so SpawnArbolParticle
        // activates each one itself.
        arbolTocarParticle.gameObject.active = false;
	}

    /// <summary>
    /// Detaches every special-button handler and both skip handlers; removing a handler that was
    /// never added has no effect, so this is called on every close without tracking what was wired.
    /// </summary>
    public virtual void removeDelegates()
    {
        specialButton.clickDelegate -= specialButton_click_mineCart;
        specialButton.clickDelegate -= specialButton_click_giobatta;
        specialButton.clickDelegate -= specialButton_click_mole;
        specialButton.clickDelegate -= specialButton_click_fly;
        specialButton.clickDelegate -= specialButton_click_mill; specialButton.clickDelegate -= specialButton_click_memory; specialButton.clickDelegate -= specialButton_click_PoliceCotPotMot;

        hardMoneyButton.clickDelegate -= hardMoneyButton_click;
        hardMoneyButton.clickDelegate -= hardMoneyButton_object_click;
    }


    /// <summary>
    /// Same as removeDelegates but leaves hardMoneyButton untouched; menus call it just before
    /// adding their own special handler.
    /// </summary>
    public virtual void removeSpecialButtonDelegates()
    {

        specialButton.clickDelegate -= specialButton_click_mineCart;
        specialButton.clickDelegate -= specialButton_click_giobatta;
        specialButton.clickDelegate -= specialButton_click_mole;
        specialButton.clickDelegate -= specialButton_click_fly;
        specialButton.clickDelegate -= specialButton_click_mill; specialButton.clickDelegate -= specialButton_click_memory; specialButton.clickDelegate -= specialButton_click_PoliceCotPotMot;
    }
	/// <summary>
	/// Per-frame driver: once a building panel closes it restores the play panel, once one opens it
	/// slides in the building panel, and only when neither panel work is pending does it look for
	/// taps.
	/// </summary>
	public virtual void Update()
    {
        
		
        // An open info panel sets inInfoMode, so taps are ignored until fillInfoMode or
        // fillInfoModeWorking ends.
        if (mObject.inEditMode)
            return;
        
        if (mObject.inInfoMode)
            return;
      
        // inBuildingMode was cleared (for example by closeButton_click) while the building panel
        // is still up, so the play panel returns and the camera can move again; showMenu is
        // skipped for this frame.
        if (!inBuildingMode && buildingModeObj.active)
        {
            playModeObj.active = true;
            buildingModeObj.active = false;
            moveCam.shouldMove = true;
        }
        else
        {
            // First frame after showMenu set inBuildingMode: the building panel starts off to the
            // right and slides in through showMode.
            if (inBuildingMode && !buildingModeObj.active)
            {
                StartCoroutine(showMode(this.buildingModeObj.transform));

                playModeObj.active = false;
                buildingModeObj.active = true;
            }

            // While a building menu is open no taps on the world are read.
            if (inBuildingMode)
                return;
            
            // A new coroutine starts each frame; all its input handling runs at once in that
            // frame, and only a confirmed tap makes it go on to a later frame.
            StartCoroutine(showMenu());
        }
    }

    /// <summary>
    /// Tap detector and menu dispatcher. Press on a building sets clickState 0, holding adds to
    /// mTime, and release over the same building within 0.3 s and roughly 141 pixels sets
    /// clickState 1; any frame without a button event resets to -1. A confirmed tap is handled one
    /// frame later by building type, then by building state.
    /// </summary>
    public virtual IEnumerator showMenu()
    {
        
        Ray mRay = mCam.ScreenPointToRay(Input.mousePosition);

        // 512 is 1 << 9, so the rays hit only colliders on layer 9.
        int mLayer =  512;
        
        RaycastHit[] mHits;
        // Input is read only with the tap camera enabled and at most one finger down, so pinches
        // never start or finish a tap.
        if (mCam.enabled && Input.touchCount <= 1)
        {
            // On release, any hit whose parent Building is the pressed one confirms the tap if
            // press time is under 0.3 s, the squared move is under 20000 (about 141 pixels), and
            // currentPopUpLevel does not exceed that building's popUpLevel.
            if (Input.GetMouseButtonUp(0)) {
                mHits = Physics.RaycastAll(mRay,100,mLayer);
                
                for(int mCont=0;mCont<mHits.Length;mCont++)
                    if (((Building) mHits[mCont].collider.transform.parent.GetComponent(typeof(Building))) && clickState==0 && mTime < 0.3f && mBuilding==((Building) mHits[mCont].collider.transform.parent.GetComponent(typeof(Building))))
                        if ((touchPos-(Vector2)Input.mousePosition).sqrMagnitude < 20000)
                            if(gProgress.currentPopUpLevel <= mBuilding.popUpLevel)
                                clickState=1;
            }else
            if (Input.GetMouseButtonDown(0))
            {
                // Each hit on a building overwrites mBuilding, so when several overlap the last
                // entry RaycastAll returns is the one kept.
                mHits = Physics.RaycastAll(mRay,100,mLayer);
                for(int mCont=0;mCont<mHits.Length;mCont++)
                    if (((Building) mHits[mCont].collider.transform.parent.GetComponent(typeof(Building))))
                    {
                        mTime=0;
                        clickState=0;
                        mBuilding=((Building) mHits[mCont].collider.transform.parent.GetComponent(typeof(Building)));
                        touchPos =Input.mousePosition;
                    }
            }else
            if (Input.GetMouseButton(0))
                mTime+=Time.deltaTime;
            else{
                // No press, hold or release this frame, so any partial tap is abandoned.
                clickState=-1;
                mTime=0;
            }
        }
        
        // Only a confirmed tap reaches here, at most once, because clickState goes back to -1 at
        // once.
        if (clickState==1)
        {
            clickState = -1;

            gClickSound.Play();

            int mState = 0;

            // The dispatch below runs on the next frame.
            yield return null;

            // Type checks come before state checks, so plantations, trees, wells and plain decor
            // never open construction or menu panels, whatever their state.
            if ((BuildingPlantation) mBuilding.gameObject.GetComponent(typeof(BuildingPlantation)))
            {
                StartCoroutine(touchAnimated(mBuilding));
                yield break;
            }
            else 
                if ((BuildingDecor_arbol01)mBuilding.gameObject.GetComponent(typeof(BuildingDecor_arbol01)))
                {
                    // Tapping the tree that the search decor has selected raises the
                    // clickFindObject mission event before the normal tree bounce.
                    if (mBuilding.transform == mDecorNoEdit.mSelectedObject)
                        ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewEvento("clickFindObject");
                    StartCoroutine(touchAnimated(mBuilding));
                    // The effect spawns 4 units above the tree's child named center, which must
                    // exist.
                    SpawnArbolParticle(mBuilding.transform.Find("center").position + Vector3.up*4);
                    yield break;
                }else
                    if ((BuildingDecor_well)mBuilding.gameObject.GetComponent(typeof(BuildingDecor_well)))
                        {
                            // Wells and plain decor only play the click sound.
                            yield break;
                        }else
                            if ((BuildingDecor01)mBuilding.gameObject.GetComponent(typeof(BuildingDecor01))) {
                                yield break;
                            } 
                             else 
                                if ((BuildingCalimero)mBuilding.gameObject.GetComponent(typeof(BuildingCalimero)))
                                    mState=10;
                            else 
                                if ((BuildingPrision)mBuilding.gameObject.GetComponent(typeof(BuildingPrision)))
                                    mState=11;
                            else 
                                if ((BuildingMoving)mBuilding.gameObject.GetComponent(typeof(BuildingMoving)))
                                    mState=12;
                            else 
                                if ((BuildingSchool)mBuilding.gameObject.GetComponent(typeof(BuildingSchool)))
                                    mState=13;
                            else 
                                if ((BuildingSpringBoard)mBuilding.gameObject.GetComponent(typeof(BuildingSpringBoard)))
                                    mState=14;
                            else 
                                if ((BuildingMill)mBuilding.gameObject.GetComponent(typeof(BuildingMill)))
                                    mState=15;
                            else 
                                if ((BuildingPoliceDep)mBuilding.gameObject.GetComponent(typeof(BuildingPoliceDep)))
                                    mState=16;
                            else 
                                    mState=0;
            // Buildings still being placed or not yet started ignore taps.
            if (mBuilding.state == BuildingState.placing  || mBuilding.state == BuildingState.preConstruct)
            {
                
            }else
            if (mBuilding.state == BuildingState.Construct)
            {
                // inInfoMode guards against opening a second info panel and a second skip handler
                // for the same tap.
                if (!mObject.inInfoMode)
                {
                        // The skip handler and lastBuildingInConstruct are set together; both
                        // handlers require lastBuildingInConstruct to still be this building
                        // before they charge.
                        hardMoneyButton.clickDelegate += hardMoneyButton_click;
                        gProgress.lastBuildingInConstruct = mBuilding.gameObject;
                        // Setting inInfoMode makes Update return early, so no more taps are read
                        // until the panel's loop ends.
                        mObject.inInfoMode = true;
                        gProgress.currentPopUpLevel = 2;
                        StartCoroutine(fillInfoMode());
                        StartCoroutine(touchAnimated());
                }
            }else
            if (mBuilding.state == BuildingState.Working)
            {
                if (!mObject.inInfoMode)
                {
                        hardMoneyButton.clickDelegate += hardMoneyButton_object_click;
                        gProgress.lastBuildingInConstruct = mBuilding.gameObject;
                    mObject.inInfoMode = true;
                    gProgress.currentPopUpLevel = 2;
                        StartCoroutine(fillInfoModeWorking());
                    StartCoroutine(touchAnimated());
                }
                
                
            }else
            {
                // Every other state opens a building menu; Update slides the panel in on the next
                // frame, and mState chooses which menu fills it.
                inBuildingMode = true;

                StartCoroutine(touchAnimated());
                clearTexts();
                if (mState == 10)
                    StartCoroutine(calimeroMenu());
                else 
                    if (mState == 11)
                        StartCoroutine(prisionMenu());
                else 
                    if (mState == 12)
                        StartCoroutine(giobattaMenu());
                else 
                    if (mState == 13)
                        StartCoroutine(memoryMenu());
                else 
                    if (mState == 14)
                        StartCoroutine(flyMenu());
                else 
                    if (mState == 15)
                        millMenu();
                else 
                     if (mState == 16)
                        StartCoroutine(policeMenu());
                else 
                    
                    if (mState == 0) 
                    StartCoroutine(genericMenu());

                
            }
        }
     
    }

    /// <summary>
    /// Empties the description and its shadow so text from a previous building is not shown while
    /// the new menu loads.
    /// </summary>
    public virtual void clearTexts()
    {
        descriptionText.text = string.Empty;
        descriptionText_shadow.text = string.Empty;
    }

    /// <summary>
    /// Leaves building mode and, if a building is selected, passes on to its waitReward.
    /// </summary>
    public virtual void waitReward()
    {
        inBuildingMode = false;        
        if (mBuilding)
            mBuilding.waitReward();
        

    }

    /// <summary>
    /// Leaves building mode and, if a building is selected, passes on to its WorkReward.
    /// </summary>
    public virtual void WorkReward()
    {
        inBuildingMode = false;
        
        if (mBuilding)
            mBuilding.WorkReward();
        
    }

    /// <summary>
    /// Construction info panel: shows the prefab's GUI texture and refreshes remaining time, skip
    /// price and a progress bar every 0.5 s for as long as the building is still constructing and
    /// still the panel's target. On exit it clears the info state and handlers, then after 0.1 s
    /// drops the popup level to 1.
    /// </summary>
    public virtual IEnumerator fillInfoMode()
    {
        // A temporary copy of the prefab is loaded only to read its mGuiTexture and destroyed
        // right after.
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
        if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer.material.SetTexture("_MainTex",((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);

         
        // Ends when construction finishes, the building is destroyed, or a skip clears inInfoMode
        // or lastBuildingInConstruct.
        while (mObject.inInfoMode && mBuilding && mBuilding.state ==BuildingState.Construct && gProgress.lastBuildingInConstruct==mBuilding.gameObject)
        {
            string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


            // Remaining seconds are rounded before formatting; for example 120 total and 30.4
            // elapsed show 90 seconds as HH:MM:SS.
            timeText.text = "" + _remainginText +" "+ gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.secondsToConstruct-mBuilding.currentTimeToConstruct));
            hardText.text = string.Empty+mBuilding.HMoneyToSkip;
            // Local ratio, separate from the mTime field; 30 of 120 seconds gives a bar x-scale of
            // 0.25.
            float mTime = (mBuilding.currentTimeToConstruct*1f/(mBuilding.secondsToConstruct*1f));
            barraTime.localScale = new Vector3(mTime, barraTime.localScale.y, barraTime.localScale.z);
            // Elapsed time can run past the total (a skip sets it to total + 1), so the bar is
            // held at full width.
            if (barraTime.localScale.x>1)
            {
                barraTime.localScale = new Vector3(1, barraTime.localScale.y, barraTime.localScale.z);
            }

            yield return new WaitForSeconds(0.5f);
        }
        mObject.inInfoMode = false;
        gProgress.lastBuildingInConstruct = null;
        removeDelegates();
        // The 0.1 s pause keeps the popup level raised briefly after the panel closes, so the same
        // release does not reopen a building.
        yield return new WaitForSeconds(0.1f);
        gProgress.currentPopUpLevel = 1;


    }

    /// <summary>
    /// Manufacture version of fillInfoMode: shows the current object's material and its skip price
    /// and counts down manufacture time, restoring the panel's own material when the loop ends.
    /// </summary>
    public virtual IEnumerator fillInfoModeWorking()
    {
        

        // Saved so the shared renderer gets its material back after the loop.
        Material oldMat = mTextureRenderer.material;
        mTextureRenderer.material = mBuilding.mObjectInfo[mBuilding.currentObject].mMaterial;


        // Ends once manufacture finishes, the building is gone, or a skip clears the info state.
        while (mBuilding  && mBuilding.state == BuildingState.Working && mObject.inInfoMode && gProgress.lastBuildingInConstruct==mBuilding.gameObject)
        {
            string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");

            timeText.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.secondsToManufture - mBuilding.currentTimeToManufture));
            hardText.text = string.Empty+mBuilding.mObjectInfo[mBuilding.currentObject].HMoneyToSkip;
            float mTime = (mBuilding.currentTimeToManufture*1f/(mBuilding.secondsToManufture*1f));
            barraTime.localScale = new Vector3(mTime, barraTime.localScale.y, barraTime.localScale.z);
            if (barraTime.localScale.x>1)
            {
                barraTime.localScale = new Vector3(1, barraTime.localScale.y, barraTime.localScale.z);
            }
            yield return new WaitForSeconds(0.5f);
        }


        // Restored before the info flags are cleared.
        mTextureRenderer.material = oldMat;
        mObject.inInfoMode = false;
        gProgress.lastBuildingInConstruct = null;
        removeDelegates();
        yield return new WaitForSeconds(0.1f);
        gProgress.currentPopUpLevel = 1;
    }

    /// <summary>
    /// Skip-construction handler: each check must pass or the click does nothing and the panel
    /// stays open.
    /// </summary>
    public virtual void hardMoneyButton_click()
    {
        if (mObject.inInfoMode)
        if (mBuilding)
        if (mBuilding.state ==BuildingState.Construct && gProgress.lastBuildingInConstruct==mBuilding.gameObject)
        {
                // canGallatecHM must be true for any construction skip with hard money.
                if (!gProgress.canGallatecHM)
                    return;

            // With too little hard money nothing is charged and the countdown continues.
            if (gProgress.hard_money >= mBuilding.HMoneyToSkip)
            {
                // The difference is truncated to int before it is stored.
                gProgress.hard_money = (int)(gProgress.hard_money - mBuilding.HMoneyToSkip);
                // Pushing elapsed time one second past the total completes the countdown, and
                // clearing inInfoMode and lastBuildingInConstruct ends fillInfoMode's loop.
                mBuilding.currentTimeToConstruct = mBuilding.secondsToConstruct +1;
                mObject.inInfoMode = false;
                gProgress.lastBuildingInConstruct = null;
            
                // The building must carry a StoreInformation; its Id names the pending
                // notification to cancel.
                StoreInformation _storeInfo = (StoreInformation)mBuilding.gameObject.GetComponent(typeof(StoreInformation));
                gProgress.CancelNotificaion(_storeInfo.Id);
                

                removeDelegates();

                    ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewEvento(("hardMoney" + mBuilding.prefabName));

                    // Drops the popup level to 1 after 0.3 s, which fillInfoMode also does once
                    // its loop ends.
                    StartCoroutine(waitAndPopUpLevel());

            }


        }


    }

    /// <summary>
    /// Skip-manufacture handler for the current object; unlike hardMoneyButton_click it has no
    /// canGallatecHM check and raises no mission event.
    /// </summary>
    public virtual void hardMoneyButton_object_click()
    {
        if (mObject.inInfoMode)
        if (mBuilding)
        if (mBuilding.state ==BuildingState.Working && gProgress.lastBuildingInConstruct==mBuilding.gameObject)
        if (gProgress.hard_money >= mBuilding.mObjectInfo[mBuilding.currentObject].HMoneyToSkip)
        {
            // Charges the current object's own skip price, not the building's.
            gProgress.hard_money = gProgress.hard_money - mBuilding.mObjectInfo[mBuilding.currentObject].HMoneyToSkip;
                StoreInformation _storeInfo = (StoreInformation)mBuilding.gameObject.GetComponent(typeof(StoreInformation));
                gProgress.CancelNotificaion(_storeInfo.Id);

                // Elapsed manufacture time is set one second past the total, so
                // fillInfoModeWorking's loop and bar both end full.
                mBuilding.currentTimeToManufture = mBuilding.secondsToManufture +1;
            mObject.inInfoMode = false;
            gProgress.lastBuildingInConstruct = null;
            
            

            removeDelegates();

                StartCoroutine(waitAndPopUpLevel());
        }
    


    }


    /// <summary>
    /// Menu for BuildingCalimero: fires the building's clickDelegate, shows its picture and texts,
    /// then either arms the minecart button when Ready or polls the wait countdown until it ends
    /// and closes itself.
    /// </summary>
    public virtual IEnumerator calimeroMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();

        // The prefab is instantiated only to read its GUI texture, then destroyed.
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);

        // Raised to 2 here; the wait loop below stops if anything lowers it.
        gProgress.currentPopUpLevel = 2;

        titleText.text = GameGlobal.GetInstance().mTranslate.translate("CalimeroHouse");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("minecart");

        
        //referencia ao Botao minecart
        if (mBuilding.currentNumToConstruct ==  -100 )
        {
            // A currentNumToConstruct of -100 hides the minecart button whatever the state.
            specialButton.gameObject.active = false;
            removeSpecialButtonDelegates();
            waitingObjects.active = false;
        }else
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            // Clearing first guarantees a single handler even if the menu is opened repeatedly.
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_mineCart; 
            
            waitingObjects.active = false;
        }
        else 
        {
            // Any state other than Ready lands here; if it is not Waiting, the loop never runs and
            // the menu closes at once.
            specialButton.gameObject.active = false;
            waitingObjects.active = true;
            // Redraws every 0.5 s; leaving building mode, the wait ending, the building
            // disappearing or the popup level changing all stop it.
            while( inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel==2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");
                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            // Closing after the wait, instead of leaving the panel open, makes the next tap
            // rebuild the menu in its new state.
            closeButton_click();
        }

    }

    /// <summary>
    /// Menu for BuildingMoving, shaped like calimeroMenu without the -100 check: Ready arms the
    /// giobatta minigame button, otherwise it shows the wait countdown until it ends and closes.
    /// </summary>
    public virtual IEnumerator giobattaMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();

        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);
        gProgress.currentPopUpLevel = 2;


        //cria explicacao
        titleText.text = GameGlobal.GetInstance().mTranslate.translate("MovingCompany");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("giobatta");

      
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_giobatta; 
            
            waitingObjects.active = false;
        }
        else 
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;

            while(inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel == 2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            
            closeButton_click();
        }


        
    }

    /// <summary>
    /// Menu for BuildingSchool: Ready arms the memory minigame button, otherwise it polls the wait
    /// countdown and closes when it ends.
    /// </summary>
    public virtual IEnumerator memoryMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();

        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);
        gProgress.currentPopUpLevel = 2;


        //cria explicacao
        titleText.text = GameGlobal.GetInstance().mTranslate.translate("School");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("memory");

     
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_memory; 
            
            waitingObjects.active = false;
        }
        else 
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;

            while(inBuildingMode  && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel == 2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            
            closeButton_click();
        }


        
    }


    /// <summary>
    /// Menu for BuildingPoliceDep with three branches: Ready arms the PotCotMot button, InGame
    /// hides both button and countdown and just waits for the game state to end, and any other
    /// state shows the wait countdown.
    /// </summary>
    public virtual IEnumerator policeMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate != null)
            mBuilding.clickDelegate();

        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);
        gProgress.currentPopUpLevel = 2;


        //cria explicacao
        titleText.text = GameGlobal.GetInstance().mTranslate.translate("PoliceDep");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("PotCotMot Game");

       
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_PoliceCotPotMot; 
            
            waitingObjects.active = false;
        }else
        if (mBuilding.state == BuildingState.InGame)
        {
            // While the game runs the panel stays empty; the poll only watches for the state
            // change, then closes.
            specialButton.gameObject.active = false;
            waitingObjects.active = false;

            while(inBuildingMode && mBuilding && mBuilding.state == BuildingState.InGame && gProgress.currentPopUpLevel == 2)
            {
                yield return new WaitForSeconds(0.5f);

            }
            closeButton_click();

        }else
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;

            while(inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel == 2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            
            closeButton_click();
        }


        
    }


    /// <summary>
    /// Menu for BuildingSpringBoard: Ready arms the fly minigame button, otherwise it polls the
    /// wait countdown and closes when it ends.
    /// </summary>
    public virtual IEnumerator flyMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();

        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);
        gProgress.currentPopUpLevel = 2;


        //cria explicacao
        titleText.text = GameGlobal.GetInstance().mTranslate.translate("SpringBoardHill");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("big leap");

       
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_fly; 
            
            waitingObjects.active = false;
        }
        else 
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;

            while( inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel==2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            closeButton_click();
        }

        
    }

    /// <summary>
    /// Mill menu, run as a plain method because it never waits: a pending reward is paid and the
    /// menu closed at once; otherwise it shows the picture and arms the button only when Ready.
    /// </summary>
    public virtual void millMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();

        // The building must carry a BuildingMill, or the cast gives null and this line throws.
        if (((BuildingMill)mBuilding.GetComponent(typeof(BuildingMill))).millState == BuildingMill.MillState.getReward)
        {
            ((BuildingMill)mBuilding.GetComponent(typeof(BuildingMill))).RewardSuperMission();
            closeButton_click();
        }
        else
        {
            //cria imagem
            GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
            if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
                mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
            Destroy(house);
            gProgress.currentPopUpLevel = 2;


            //cria explicacao
            titleText.text = GameGlobal.GetInstance().mTranslate.translate("Mill");
            titleButton.text = GameGlobal.GetInstance().mTranslate.translate("Enter Mill");

            // When not Ready the panel stays open with neither button nor countdown until the
            // player closes it.
            if (mBuilding.state == BuildingState.Ready)
            {
                specialButton.gameObject.active = true;
                removeSpecialButtonDelegates();
                specialButton.clickDelegate += specialButton_click_mill;

                waitingObjects.active = false;
            }
            else
                specialButton.gameObject.active = false;
        }
    }

    /// <summary>
    /// Menu for BuildingPrision: Ready arms the mole minigame button, otherwise it polls the wait
    /// countdown and closes when it ends.
    /// </summary>
    public virtual IEnumerator prisionMenu()
    {
        objectInfoMode.active = false;
        waitingObjects.active = false;
        if (mBuilding.clickDelegate!=null)
            mBuilding.clickDelegate();


        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));
		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
        Destroy(house);
        gProgress.currentPopUpLevel = 2;


        //cria explicacao
        titleText.text = GameGlobal.GetInstance().mTranslate.translate("Prision");
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("mole");

       
        if (mBuilding.state == BuildingState.Ready)  
        {
            specialButton.gameObject.active = true;
            removeSpecialButtonDelegates();
            specialButton.clickDelegate += specialButton_click_mole; 
            
            waitingObjects.active = false;
        }
        else 
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;
            

            while( inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel==2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime - mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            closeButton_click();
        }


        
    }
    

    /// <summary>
    /// Wraps the description to a width of 1.38 with TextSize one frame after genericMenu sets its
    /// text, then copies the wrapped text into the shadow.
    /// </summary>
    public virtual IEnumerator waitAndBreakLine()
    {
        yield return null;    	    	
    	
    	TextSize myTextSize = new TextSize(this.descriptionText);
       	
       	
       	
       	Debug.Log(myTextSize.width);
       	
       	
       	// Wrapping changes descriptionText.text itself, so the shadow copy has to come after it.
       	myTextSize.FitToWidth(1.38f);
       	
       	
       	descriptionText_shadow.text = descriptionText.text;
       	
       	
    }
    /// <summary>
    /// Slides a panel in from local x = 5 toward 0 over 2 seconds; only x changes.
    /// </summary>
    public virtual IEnumerator showMode(Transform mTransform)
    {
        // Resets x on every call, so reopening always replays the slide from the same place.
        mTransform.localPosition = new Vector3(5, mTransform.localPosition.y,mTransform.localPosition.z);
        
        float mTime = 0;
        while(mTime<2)
        {
            // Each frame closes a deltaTime*10 fraction of the gap; at 60 fps that is about 1/6,
            // so 5 becomes about 4.17, then 3.47, and x is near 0 well before 2 s but is never set
            // to exactly 0.
            mTransform.localPosition = new Vector3(
                Mathf.Lerp(mTransform.localPosition.x,0,Time.deltaTime*10), 
                mTransform.localPosition.y,mTransform.localPosition.z);
            mTime+=Time.deltaTime;
            yield return null;
        }
    }

    #region generic_BUILDING
    /// <summary>
    /// Menu for every building without a special type. It fills the product buttons from
    /// mObjectInfo, sets translated title and description, then acts on the state: a Ready building
    /// with a wait pays its wait reward, RewardObject pays the work reward, and Working or Waiting
    /// buildings show a countdown until it ends; in every other case the product panel stays up.
    /// </summary>
    public virtual IEnumerator genericMenu()
    {
        gProgress.currentPopUpLevel = 2;

        objectInfoMode.active = false;
        waitingObjects.active = false;

        //cria imagem
        GameObject house = (GameObject) Instantiate(Resources.Load(mBuilding.prefabName, typeof(GameObject)));

		if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
            mTextureRenderer_b.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);

        // Only buildings listing products get the product panel; its buttons call SendManufacture.
        if (mBuilding.mObjectInfo.Length > 0)
        {
            StartCoroutine(showMode(objectInfoMode.transform));
            objectInfoMode.active = true;
            // The loop length comes from the prefab copy while the data come from the placed
            // building, so both arrays must have the same length.
            ObjectInfo[] array = ((Building)house.GetComponent(typeof(Building))).mObjectInfo;
            for (int i=0;i < array.Length;i++)
            {
                // Each button copies the product's texture, and its name is translated with spaces
                // turned into line breaks.
                plantButtons[i].mTextureRenderer.material.mainTexture = mBuilding.mObjectInfo[i].mMaterial.mainTexture;
                plantButtons[i].nameText.text = mBuilding.mObjectInfo[i].name;


                
                plantButtons[i].nameText.text = GameGlobal.GetInstance().mTranslate.translate(plantButtons[i].nameText.text);

                plantButtons[i].nameText.text = plantButtons[i].nameText.text.Replace(" ", "\n");




                //desliga as imagens
                plantButtons[i].softRender.active = false;
                plantButtons[i].hardRender.active = false;
                plantButtons[i].lockedRender.active = false;


                // A hard cost takes priority over a soft cost; when both are zero the label reads
                // Free and neither icon shows.
                if (mBuilding.mObjectInfo[i].cost_h>0)
                { 
                    plantButtons[i].costText.text = ""+mBuilding.mObjectInfo[i].cost_h;
                    plantButtons[i].hardRender.active = true;
                }else
                if (mBuilding.mObjectInfo[i].cost_s>0)
                {
                    plantButtons[i].costText.text = ""+mBuilding.mObjectInfo[i].cost_s;
                    plantButtons[i].softRender.active = true;
                }else
                    plantButtons[i].costText.text = GameGlobal.GetInstance().mTranslate.translate("Free");
                    // Runs for every product whatever its cost branch, since only the Free label
                    // belongs to the else.
                    plantButtons[i].timeText.text = gProgress.toHHMMSS(mBuilding.mObjectInfo[i].timeToPlant);
                    plantButtons[i].expText.text = "" + mBuilding.mObjectInfo[i].experienceReward;
                string L = "Level";
                L = GameGlobal.GetInstance().mTranslate.translate(L);

                // The translated Level word and the number are joined without a separator.
                plantButtons[i].levelText.text = L + mBuilding.mObjectInfo[i].levelRequested;
                // The locked overlay only marks the button; SendManufacture checks the level again
                // itself.
                if (gProgress.getLevel() < mBuilding.mObjectInfo[i].levelRequested)
                {
                    plantButtons[i].lockedRender.active = true;
                }


            }
        }
        // Title and description are looked up with the prefab name and prefabName + _description
        // as translation keys.
        titleText.text = GameGlobal.GetInstance().mTranslate.translate(((Building)house.GetComponent(typeof(Building))).prefabName);

        descriptionText.text = GameGlobal.GetInstance().mTranslate.translate(((Building)house.GetComponent(typeof(Building))).prefabName + "_description");
        StartCoroutine(waitAndBreakLine());

        // The button text is set, but the special button stays hidden in this menu.
        titleButton.text = GameGlobal.GetInstance().mTranslate.translate("minecart");
        specialButton.gameObject.active = false;
        
        Destroy(house);



        // A Ready building with a wait time pays its wait reward and closes; the state checks
        // below still run afterward.
        if (mBuilding.state == BuildingState.Ready)  
            if (mBuilding.waitTime>0)
        {
                waitReward();
                closeButton_click();

        }

        // A finished product is collected straight away, and the menu ends without showing any
        // panel.
        if (mBuilding.state == BuildingState.RewardObject)
        {
                WorkReward();

                    closeButton_click();
                yield break;
        }

        // Manufacture in progress hides the product buttons and counts down secondsToManufture
        // until it finishes or the menu is left.
        if (mBuilding.state == BuildingState.Working)  

        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;
            objectInfoMode.active = false;
            while( inBuildingMode && mBuilding && mBuilding.state == BuildingState.Working && gProgress.currentPopUpLevel==2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.secondsToManufture - mBuilding.currentTimeToManufture));
                float mTime = (mBuilding.currentTimeToManufture*1f/(mBuilding.secondsToManufture*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            closeButton_click();
        } else
        if (mBuilding.state == BuildingState.Waiting && mBuilding.waitTime>0)
        {
            specialButton.gameObject.active = false;
            waitingObjects.active = true;
            objectInfoMode.active = false;
            // Waiting with a wait time shows the wait countdown instead, then closes.
            while( inBuildingMode && mBuilding && mBuilding.state == BuildingState.Waiting && gProgress.currentPopUpLevel==2)
            {
                string _remainginText = GameGlobal.GetInstance().mTranslate.translate("Remaining");


                timeText_buildingMode.text = "" + _remainginText + " " + gProgress.toHHMMSS(Mathf.RoundToInt(mBuilding.waitTime- mBuilding.currentTimeToWait));
                float mTime = (mBuilding.currentTimeToWait*1f/(mBuilding.waitTime*1f));
                barraTime_buildingMode.localScale = new Vector3(mTime, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                if (barraTime_buildingMode.localScale.x>1)
                {
                    barraTime_buildingMode.localScale = new Vector3(1, barraTime_buildingMode.localScale.y, barraTime_buildingMode.localScale.z);
                }
                yield return new WaitForSeconds(0.5f);

            }
            closeButton_click();

        }

    }
    #endregion


    /// <summary>
    /// Common exit for all menus and button handlers: leaves building mode so Update restores the
    /// play panel, detaches the special and skip handlers, and lowers the popup level after a
    /// delay.
    /// </summary>
    public virtual void closeButton_click()
    {
        
        inBuildingMode = false;
        removeDelegates();

        // Until these 0.3 s pass, currentPopUpLevel stays raised, and showMenu only accepts a tap
        // on a building whose popUpLevel is at least that level.
        StartCoroutine(waitAndPopUpLevel());
    }

    /// <summary>
    /// Waits 0.3 s, then sets the popup level to 1; several calls may be pending at once, and each
    /// sets the same value.
    /// </summary>
    public virtual IEnumerator waitAndPopUpLevel()
    {
        yield return new WaitForSeconds(0.3f);
        gProgress.currentPopUpLevel = 1;
    }

	/// <summary>
	/// Launches the minecart minigame: needs experience above 0, starts the building's wait, closes
	/// the menu, sets the progress flags and loads carretaSelectLevel.
	/// </summary>
	public virtual void specialButton_click_mineCart()
    {
		// With zero or negative experience the click is ignored and the menu stays open.
		if (gProgress.experience<=0)
			return;
		
        Debug.Log("click on carreta");

        if (mBuilding)
            mBuilding.setWaitTime();
        closeButton_click();
        // Set at once because the scene load below comes before closeButton_click's delayed reset.
        gProgress.currentPopUpLevel = 1;
        gProgress.mineCartForMainGame=1;

        // Calls the pause handler directly with true before the scene changes.
        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
        gProgress.miniGameFromMainGUI = false;
        Application.LoadLevel("carretaSelectLevel");
    }
	
	/// <summary>
	/// Same launch sequence as the minecart handler, loading memorySelectLevel.
	/// </summary>
	public virtual void specialButton_click_memory()
    {
		if (gProgress.experience<=0)
			return;
		
        if (mBuilding)
            mBuilding.setWaitTime();
        closeButton_click();
        gProgress.currentPopUpLevel = 1;
        gProgress.mineCartForMainGame=1;
        
        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
        gProgress.miniGameFromMainGUI = false;
        Application.LoadLevel("memorySelectLevel");
    }
    /// <summary>
    /// Starts the PotCotMot game without an experience check or a building wait; the building must
    /// carry BuildingPoliceDep.
    /// </summary>
    public virtual void specialButton_click_PoliceCotPotMot()
    {

        // The coroutine runs on this component, so it stops if this component is disabled or
        // destroyed.
        StartCoroutine(((BuildingPoliceDep)mBuilding.GetComponent(typeof(BuildingPoliceDep))).InitPotcotMotGame());

        closeButton_click();
        gProgress.currentPopUpLevel = 1;
    }


	/// <summary>
	/// Same launch sequence as the minecart handler, loading flappySelectLevel.
	/// </summary>
	public virtual void specialButton_click_fly()
    {
		if (gProgress.experience<=0)
			return;
		
        if (mBuilding)
            mBuilding.setWaitTime();
        closeButton_click();
        gProgress.currentPopUpLevel = 1;
        gProgress.mineCartForMainGame=1;

        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
        gProgress.miniGameFromMainGUI = false;
        Application.LoadLevel("flappySelectLevel");
    }
	
	
	/// <summary>
	/// Same launch sequence as the minecart handler, loading gioSelectLevel.
	/// </summary>
	public virtual void specialButton_click_giobatta()
    {
		if (gProgress.experience<=0)
			return;
		
        if (mBuilding)
            mBuilding.setWaitTime();
        closeButton_click();
        gProgress.currentPopUpLevel = 1;
        gProgress.mineCartForMainGame=1;
        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
        gProgress.miniGameFromMainGUI = false;
        
        
        Application.LoadLevel("gioSelectLevel");
    }
    
    
	/// <summary>
	/// Same launch sequence as the minecart handler, loading moleSelectLevel.
	/// </summary>
	public virtual void specialButton_click_mole()
    {
		if (gProgress.experience<=0)
			return;
		
		
        if (mBuilding)
            mBuilding.setWaitTime();
        closeButton_click();
        gProgress.currentPopUpLevel = 1;
        gProgress.mineCartForMainGame=1;
        gProgress.OnApplicationPause(true);
        GameGlobal.GetInstance().gameProgress.loadingCam.enabled = false;
        gProgress.miniGameFromMainGUI = false;
        Application.LoadLevel("moleSelectLevel");
    }
	
	 
	/// <summary>
	/// Closes the menu and hands over to the in-game GUI's mill coroutine, found by the guiCam tag.
	/// </summary>
	public virtual void specialButton_click_mill()
    {
		
        closeButton_click();
        gProgress.currentPopUpLevel = 1;
        Debug.Log("click on mill");

        // Started on this component, so it depends on this component staying enabled.
        StartCoroutine(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI)))._mill_click());
    }

    #region  Objects

    /// <summary>
    /// The four product buttons differ only in the index they pass; on success the popup level
    /// drops to 1 at once.
    /// </summary>
    public virtual void kind01Button_click()
    {
        if (SendManufacture(0))
            gProgress.currentPopUpLevel = 1;
    }
    public virtual void kind02Button_click()
    {
        if (SendManufacture(1))
            gProgress.currentPopUpLevel = 1;
    }
    public virtual void kind03Button_click()
    {
        if (SendManufacture(2))
            gProgress.currentPopUpLevel = 1;
    }
    public virtual void kind04Button_click()
    {
        if (SendManufacture(3))
            gProgress.currentPopUpLevel = 1;
    }



    /// <summary>
    /// Orders product kind from mBuilding when the player has enough soft and hard money and a high
    /// enough level; it only checks the balances, and returns false with the panel left open if any
    /// check fails.
    /// </summary>
    public virtual bool SendManufacture(int kind)
    {
        // The if guards only the log line; the rest runs even when mBuilding is null.
        if (mBuilding )
        Debug.Log("contruir objeto 1");
        // References are fetched again rather than relying on Start's copies.
        gProgress = GameGlobal.GetInstance().gameProgress;
        sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));

        // kind must be a valid index into mObjectInfo, or this throws.
        if (mBuilding.mObjectInfo[kind].cost_s > gProgress.soft_money || mBuilding.mObjectInfo[kind].cost_h > gProgress.hard_money || mBuilding.mObjectInfo[kind].levelRequested > gProgress.getLevel())
        {
            Debug.Log("Cant seed this kind of plant");
            return false;
        }

        // On success the building starts manufacturing and the menu closes.
        mBuilding.ManufactureObject(kind);
        
        closeButton_click();
        return true;
    }



    #endregion


    #region touch
    /// <summary>
    /// Squash-and-stretch bounce on mBuilding's visible model: x and z grow at 2.4 per second and y
    /// at 1.2 until x reaches 1.25, then shrink to 0.85, then grow back to 1. From 1 the y steps
    /// are +0.125, -0.2 and +0.075, so every axis ends near 1 except for the last frame's
    /// overshoot.
    /// </summary>
    public virtual IEnumerator touchAnimated()
    {
        float otherSpeed =  .8f;
 
		Transform mTransform = null;
		// The finished model is bounced when active, otherwise the construction model.
		if (mBuilding.constructedObject.active)
			mTransform = mBuilding.constructedObject.transform;
		else
			mTransform = mBuilding.inConstrcutObject.transform;
        
        
        
        // A model already at 1.25 or wider skips the first phase.
        while (mTransform.localScale.x<1.25f)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x + Time.deltaTime*3*otherSpeed,
                                            mTransform.localScale.y + Time.deltaTime*1.5f*otherSpeed,
                                            mTransform.localScale.z + Time.deltaTime*3*otherSpeed);
            yield return null;
        }
		
        
		while (mTransform.localScale.x>0.85f)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x - Time.deltaTime*3*otherSpeed,
                                            mTransform.localScale.y - Time.deltaTime*1.5f*otherSpeed,
                                            mTransform.localScale.z - Time.deltaTime*3*otherSpeed);
            yield return null;
        }
		
        while (mTransform.localScale.x<1)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x + Time.deltaTime*3*otherSpeed,
                                            mTransform.localScale.y + Time.deltaTime*1.5f*otherSpeed,
                                            mTransform.localScale.z + Time.deltaTime*3*otherSpeed);
            yield return null;
        }
		
		
    }
    #endregion


    #region touch
    /// <summary>
    /// Same bounce at speed 1 for a given building, used for plantations and trees; a second tap on
    /// a model that is still bouncing is ignored.
    /// </summary>
    public virtual IEnumerator touchAnimated(Building _mBuilding)
    {
        float otherSpeed =  1;


        Transform mTransform = null;
        if (_mBuilding.constructedObject.active)
            mTransform = _mBuilding.constructedObject.transform;
        else
            mTransform = _mBuilding.inConstrcutObject.transform;
        // Only one transform is tracked, so starting on another model replaces the guard for the
        // first one.
        if (mTransform == touchedTransform) yield break;
        touchedTransform = mTransform;


        while (mTransform.localScale.x<1.25f)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x + Time.deltaTime*3*otherSpeed,
                mTransform.localScale.y + Time.deltaTime*1.5f*otherSpeed,
                mTransform.localScale.z + Time.deltaTime*3*otherSpeed);
            yield return null;
        }

        while (mTransform.localScale.x>0.85f)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x - Time.deltaTime*3*otherSpeed,
                mTransform.localScale.y - Time.deltaTime*1.5f*otherSpeed,
                mTransform.localScale.z - Time.deltaTime*3*otherSpeed);
            yield return null;
        }

        while (mTransform.localScale.x<1)
        {
            mTransform.localScale = new Vector3(mTransform.localScale.x + Time.deltaTime*3*otherSpeed,
                mTransform.localScale.y + Time.deltaTime*1.5f*otherSpeed,
                mTransform.localScale.z + Time.deltaTime*3*otherSpeed);
            yield return null;
        }
        // The guard is cleared only if no other bounce took it over in the meantime.
        if (touchedTransform == mTransform) touchedTransform = null;
    }
    #endregion

    #region spawnParticle
    /// <summary>
    /// Places a clone of the tree tap effect at mPos; with no template it does nothing.
    /// </summary>
    public virtual void SpawnArbolParticle(Vector3 mPos)
    {

        if (arbolTocarParticle == null)
            return;


        // The clone keeps the template's rotation and its inactive state from Start.
        ParticleSystem star =  (ParticleSystem)Instantiate(arbolTocarParticle, mPos, arbolTocarParticle.transform.rotation);
        // Activation is needed because the clone starts inactive like its template.
        star.active = true;
    }
    #endregion
}
