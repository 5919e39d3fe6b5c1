/// <summary>
/// Turns taps on plantation buildings into two panels: a plant-kind picker and a growth-info panel
/// that offers to finish growth for hard money. Each frame Update first checks MoveObject's edit
/// and info flags. It then swaps playModeObj and plantModeObj to match inPlantMode, and otherwise
/// hands input to showMenu. showMenu confirms a short tap on the building that was pressed and
/// opens one of the panels. Kind buttons reach seed through a 0.1 s delay; seed charges both
/// currencies and hands the plant to SceneManager. mPlant, clickState, mTime and touchPos carry one
/// tap across frames. gProgress.currentPopUpLevel is raised to 2 while a panel is open and returned
/// to 1 after a short delay when it closes.
/// </summary>
[System.Serializable]
public class ClickPantation : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Taken from the first child in Start; showMenu raycasts through it and ignores input while it
    /// is disabled.
    /// </summary>
    private UnityEngine.Camera mCam;
    
    private MoveCamera moveCam;
    
    /// <summary>
    /// Tap state kept across frames by showMenu: -1 idle, 0 pressed on a plantation, 1 tap
    /// confirmed on release. The value 1 is consumed and reset in the same showMenu call.
    /// </summary>
    private float clickState;
    
    private int waitFrames;
    
    /// <summary>
    /// True while the plant-kind panel should be shown; Update reads it to swap panels, and seed
    /// refuses to act unless it is set.
    /// </summary>
    public bool inPlantMode;
    
    public UnityEngine.GameObject playModeObj;
    
    public UnityEngine.GameObject plantModeObj;
    
    protected GameProgress gProgress;
    
    protected SceneManager sManager;
    
    private MoveObject mObject;
    
    public GenericButton closeButton;
    
    public GenericButton kind01Button;
    
    public GenericButton kind02Button;
    
    public GenericButton kind03Button;
    
    public GenericButton kind04Button;
    
    public GenericButton kind05Button;
    
    public GenericButton kind06Button;
    
    public GenericButton kind07Button;
    
    public GenericButton kind08Button;
    
    public GenericButton kind09Button;
    
    public GenericButton kind10Button;
    
    public GenericButton kind11Button;
    
    public GenericButton kind12Button;
    
    public GenericButton kind13Button;
    
    public GenericButton kind14Button;
    
    public GenericButton kind15Button;
    
    public GenericButton kind16Button;
    
    public GenericButton kind17Button;
    
    public GenericButton kind18Button;
    
    public GenericButton kind19Button;
    
    public GenericButton kind20Button;
    
    /// <summary>
    /// Subscribed only while the info panel is open: showMenu adds the handler and removeDelegates
    /// takes it away.
    /// </summary>
    public GenericButton hardMoneyButton;
    
    public UnityEngine.TextMesh timeText;
    
    public UnityEngine.TextMesh hardText;
    
    /// <summary>
    /// Progress bar whose local x scale fillInfoMode sets to the growth fraction, capped at 1.
    /// </summary>
    public UnityEngine.Transform barraTime;
    
    public UnityEngine.Renderer mTextureRenderer;
    
    /// <summary>
    /// Plantation picked by the last press. seed, fillInfoMode and hardMoneyButton_click all act on
    /// it, so it must stay set while a panel is open.
    /// </summary>
    public BuildingPlantation mPlant;
    
    /// <summary>
    /// Seconds the button has been held since the press on mPlant; a release only counts as a tap
    /// below 0.3 s.
    /// </summary>
    private float mTime;
    
    /// <summary>
    /// Screen position of the press, compared with the release position to reject drags.
    /// </summary>
    private UnityEngine.Vector2 touchPos;
    
    protected UnityEngine.AudioSource gClickSound;
    
    [UnityEngine.DoNotSerializeAttribute()]
    private UnityEngine.AudioSource s_clean;
    
    /// <summary>
    /// Starts idle so that no tap is handled before a press has been seen.
    /// </summary>
    public ClickPantation()
    {
        this.clickState = -1;
    }
    
    public virtual void Start()
    {
        // Start needs the objects tagged "SM" and "g_click", plus MoveObject and MoveCamera on
        // this object; any missing one makes a later dereference throw.
        this.gProgress = GameGlobal.GetInstance().gameProgress;
        this.sManager = ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))));
        this.mObject = ((MoveObject)(this.GetComponent(typeof(MoveObject))));
        this.moveCam = ((MoveCamera)(this.GetComponent(typeof(MoveCamera))));
        // Child 0 must carry a Camera; rays for taps come from it rather than from Camera.main.
        this.mCam = ((UnityEngine.Camera)(this.transform.GetChild(0).GetComponent(typeof(UnityEngine.Camera))));
        this.inPlantMode = false;
        this.moveCam.shouldMove = true;
        // Subscribes once for the life of the component. hardMoneyButton is left out here because
        // it is wired only while the info panel is open.
        this.closeButton.clickDelegate = ((System.Action)(System.Delegate.Combine(this.closeButton.clickDelegate, new System.Action(this.closeButton_click))));
        this.kind01Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind01Button.clickDelegate, new System.Action(this.kind01Button_click))));
        this.kind02Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind02Button.clickDelegate, new System.Action(this.kind02Button_click))));
        this.kind03Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind03Button.clickDelegate, new System.Action(this.kind03Button_click))));
        this.kind04Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind04Button.clickDelegate, new System.Action(this.kind04Button_click))));
        this.kind05Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind05Button.clickDelegate, new System.Action(this.kind05Button_click))));
        this.kind06Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind06Button.clickDelegate, new System.Action(this.kind06Button_click))));
        this.kind07Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind07Button.clickDelegate, new System.Action(this.kind07Button_click))));
        this.kind08Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind08Button.clickDelegate, new System.Action(this.kind08Button_click))));
        this.kind09Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind09Button.clickDelegate, new System.Action(this.kind09Button_click))));
        this.kind10Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind10Button.clickDelegate, new System.Action(this.kind10Button_click))));
        this.kind11Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind11Button.clickDelegate, new System.Action(this.kind11Button_click))));
        this.kind12Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind12Button.clickDelegate, new System.Action(this.kind12Button_click))));
        this.kind13Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind13Button.clickDelegate, new System.Action(this.kind13Button_click))));
        this.kind14Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind14Button.clickDelegate, new System.Action(this.kind14Button_click))));
        this.kind15Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind15Button.clickDelegate, new System.Action(this.kind15Button_click))));
        this.kind16Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind16Button.clickDelegate, new System.Action(this.kind16Button_click))));
        this.kind17Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind17Button.clickDelegate, new System.Action(this.kind17Button_click))));
        this.kind18Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind18Button.clickDelegate, new System.Action(this.kind18Button_click))));
        this.kind19Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind19Button.clickDelegate, new System.Action(this.kind19Button_click))));
        this.kind20Button.clickDelegate = ((System.Action)(System.Delegate.Combine(this.kind20Button.clickDelegate, new System.Action(this.kind20Button_click))));
        // No plantation is selected until a press on one is seen in showMenu.
        this.mPlant = null;
        this.gClickSound = ((UnityEngine.AudioSource)(UnityEngine.GameObject.FindGameObjectWithTag("g_click").GetComponent(typeof(UnityEngine.AudioSource))));
    }
    
    /// <summary>
    /// Leaves plant mode; Update then swaps the panels back on its next frame. Dropping the
    /// hard-money handler keeps a later click from reaching it.
    /// </summary>
    public virtual void closeButton_click()
    {
        this.inPlantMode = false;
        this.removeDelegates();
        this.StartCoroutine_Auto(this.waitAndPopUpLevel());
    }
    
    /// <summary>
    /// Lowers the popup level to 1 only after 0.3 s. Taps are blocked unless the pressed plant's
    /// popUpLevel is at least the current level, so this gap can keep the closing click from
    /// re-selecting a building.
    /// </summary>
    public virtual System.Collections.IEnumerator waitAndPopUpLevel()
    {
        yield return new UnityEngine.WaitForSeconds(0.3f);
        this.gProgress.currentPopUpLevel = 1;
    }
    
    /// <summary>
    /// The early returns give MoveObject's edit and info modes priority: neither panel swaps nor
    /// tap handling run while either flag is set.
    /// </summary>
    public virtual void Update()
    {
        if (this.mObject.inEditMode)
        {
            return;
        }
        if (this.mObject.inInfoMode)
        {
            return;
        }
        // Plant mode has ended but its panel is still shown: restore the play panel and let the
        // camera move again.
        if (!this.inPlantMode && this.plantModeObj.active)
        {
            this.playModeObj.active = true;
            this.plantModeObj.active = false;
            this.moveCam.shouldMove = true;
        }
        else
        {
            // Entering plant mode: slide the panel in, swap panels and reset the plant scroll
            // list. Checking plantModeObj.active makes this run once per entry rather than every
            // frame.
            if (this.inPlantMode && !this.plantModeObj.active)
            {
                this.StartCoroutine_Auto(this.showMode(this.plantModeObj.transform));
                this.playModeObj.active = false;
                this.plantModeObj.active = true;
                this.StartCoroutine_Auto(((ScrollView)(UnityEngine.GameObject.FindGameObjectWithTag("ScrollPlants").GetComponent(typeof(ScrollView)))).resetToInitPos());
            }
            // While the picker is open no building taps are read, so the selected mPlant cannot
            // change under seed.
            if (this.inPlantMode)
            {
                return;
            }
            this.showMenu();
        }
    }
    
    /// <summary>
    /// Slides the panel in from local x 5 toward 0 for 2 seconds. Each frame covers a fraction
    /// deltaTime*10 of the remaining distance. At 60 fps that is about 0.167, so x goes 5 → 4.17 →
    /// 3.47 and so on. Lerp clamps the fraction to 1, so at a deltaTime of 0.1 s or more it lands
    /// on 0 at once.
    /// </summary>
    public virtual System.Collections.IEnumerator showMode(UnityEngine.Transform mTransform)
    {
        UnityEngine.Vector3 startPosition = mTransform.localPosition;
        startPosition.x = 5;
        mTransform.localPosition = startPosition;
        float mTime = 0f;
        while (mTime < 2f)
        {
            // Uses the current x as the start of each step, so the motion eases out instead of
            // moving at a constant speed.
            float newX = UnityEngine.Mathf.Lerp(mTransform.localPosition.x, 0f, UnityEngine.Time.deltaTime * 10f);
            UnityEngine.Vector3 position = mTransform.localPosition;
            position.x = newX;
            mTransform.localPosition = position;
            mTime = mTime + UnityEngine.Time.deltaTime;
            yield return null;
        }
    }
    
    /// <summary>
    /// Reads one mouse or touch step per frame: press, hold or release. It fires the building
    /// action when clickState reaches 1, so selection and action happen in one call.
    /// </summary>
    public virtual void showMenu()
    {
        // 512 is 1 << 9, so the raycasts only hit colliders on layer 9.
        int layerMask = 512;
        // More than one touch, or a disabled camera, skips input reading but still lets a pending
        // clickState of 1 be handled below.
        if (this.mCam.enabled && UnityEngine.Input.touchCount <= 1)
        {
            // A release counts only while currentPopUpLevel is below 999. Otherwise the release
            // frame falls through to the else branch and resets the state.
            if (UnityEngine.Input.GetMouseButtonUp(0) && this.gProgress.currentPopUpLevel < 999)
            {
                UnityEngine.Ray ray = this.mCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
                UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(ray, 100f, layerMask);
                for (int i = 0; i < hits.Length; i++)
                {
                    // Four checks must all pass. The drag must be under about 141 pixels (square
                    // root of 20000) and the hold under 0.3 s. The released-on plantation must be
                    // the one pressed, and that plant's popUpLevel must reach the current popup
                    // level. Each hit's collider needs a parent transform.
                    if ((this.touchPos - ((UnityEngine.Vector2)(UnityEngine.Input.mousePosition))).sqrMagnitude < 20000 && this.mTime < 0.3f && (bool)((BuildingPlantation)(hits[i].collider.transform.parent.GetComponent(typeof(BuildingPlantation)))) && this.mPlant == ((BuildingPlantation)(hits[i].collider.transform.parent.GetComponent(typeof(BuildingPlantation)))) && this.mPlant.popUpLevel >= this.gProgress.currentPopUpLevel)
                    {
                        this.clickState = 1;
                    }
                }
            }
            else
            {
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    UnityEngine.Ray ray = this.mCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
                    UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(ray, 100f, layerMask);
                    // When several plantations lie under the ray, the last hit in the array
                    // becomes mPlant, because the loop does not stop at the first one.
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if ((bool)((BuildingPlantation)(hits[i].collider.transform.parent.GetComponent(typeof(BuildingPlantation)))))
                        {
                            this.clickState = 0;
                            this.mPlant = ((BuildingPlantation)(hits[i].collider.transform.parent.GetComponent(typeof(BuildingPlantation))));
                            this.mTime = 0f;
                            this.touchPos = ((UnityEngine.Vector2)(UnityEngine.Input.mousePosition));
                        }
                    }
                }
                else if (UnityEngine.Input.GetMouseButton(0))
                {
                    // Held frames add up the hold time that the release check compares with 0.3 s.
                    this.mTime = this.mTime + UnityEngine.Time.deltaTime;
                }
                else
                {
                    // With no button activity, drop any half-made tap so that an old press cannot
                    // be confirmed later.
                    this.clickState = -1;
                    this.mTime = 0f;
                }
            }
        }
        // Handles a confirmed tap once; the sound plays even when the building's state then stops
        // any further action.
        if (this.clickState == 1)
        {
            this.gClickSound.Play();
            this.clickState = -1;
            // Buildings that are being placed, built or prepared for seeding ignore taps.
            if (this.mPlant.state == BuildingState.placing)
            {
                return;
            }
            if (this.mPlant.state == BuildingState.preConstruct)
            {
                return;
            }
            if (this.mPlant.state == BuildingState.Construct)
            {
                return;
            }
            if (this.mPlant.state == BuildingState.PreSeeding)
            {
                return;
            }
            // seedState 2 or 3 calls ResetSeed and opens no panel. -1 opens the picker. Any other
            // value opens the info panel.
            if (this.mPlant.seedState == 2 || this.mPlant.seedState == 3)
            {
                this.mPlant.ResetSeed();
            }
            else
            {
                // Opening the picker only sets flags; Update sees inPlantMode on its next frame
                // and performs the panel swap.
                if (this.mPlant.seedState == -1)
                {
                    this.StartCoroutine_Auto(this.touchAnimated(this.mPlant));
                    this.gProgress.currentPopUpLevel = 2;
                    this.inPlantMode = true;
                }
                else
                {
                    this.StartCoroutine_Auto(this.touchAnimated(this.mPlant));
                    // Removing before adding keeps exactly one hard-money handler, since RemoveAll
                    // drops every copy of the same target and method.
                    this.removeDelegates();
                    this.hardMoneyButton.clickDelegate = ((System.Action)(System.Delegate.Combine(this.hardMoneyButton.clickDelegate, new System.Action(this.hardMoneyButton_click))));
                    this.gProgress.currentPopUpLevel = 2;
                    this.mObject.inInfoMode = true;
                    // lastBuildingInConstruct ties the info panel to this plant; fillInfoMode and
                    // hardMoneyButton_click both stop acting once it points elsewhere.
                    this.gProgress.lastBuildingInConstruct = this.mPlant.gameObject;
                    this.StartCoroutine_Auto(this.fillInfoMode());
                }
            }
        }
    }
    
    /// <summary>
    /// Runs for as long as the info panel stays open. It refreshes the remaining time, the skip
    /// price and the bar every 0.5 s. When its loop ends it closes the panel and clears
    /// lastBuildingInConstruct, then returns the popup level to 1 after 0.1 s.
    /// </summary>
    public virtual System.Collections.IEnumerator fillInfoMode()
    {
        // The picture is set once per opening. If the plant kind has no GUI texture, the previous
        // picture stays on the renderer.
        if ((bool)this.mPlant && (bool)this.mPlant.mPlantInfo[this.mPlant.currentPlantKind].mGuiTexture)
        {
            this.mTextureRenderer.material.SetTexture("_MainTex", this.mPlant.mPlantInfo[this.mPlant.currentPlantKind].mGuiTexture);
        }
        // Any of these ends the loop: info mode switched off, mPlant destroyed, seedState leaving
        // 0 and 1, or another building taking lastBuildingInConstruct.
        while (this.mObject.inInfoMode && (bool)this.mPlant && ((this.mPlant.seedState == 0 || this.mPlant.seedState == 1) && this.gProgress.lastBuildingInConstruct == this.mPlant.gameObject))
        {
            string remainingText = GameGlobal.GetInstance().mTranslate.translate("Remaining");
            // Remaining seconds are rounded before formatting; for example secondsToConstruct 120
            // and seedTotalTime 29.6 give 90.
            this.timeText.text = remainingText + " " + this.gProgress.toHHMMSS(UnityEngine.Mathf.RoundToInt(this.mPlant.secondsToConstruct - this.mPlant.seedTotalTime));
            this.hardText.text = string.Empty + this.mPlant.mPlantInfo[this.mPlant.currentPlantKind].HMoneyToSkip;
            // Multiplying by 1f forces float division. For example 30 of 120 seconds gives 0.25,
            // so the bar is a quarter wide.
            float progress = this.mPlant.seedTotalTime * 1f / (this.mPlant.secondsToConstruct * 1f);
            UnityEngine.Vector3 barScale = this.barraTime.localScale;
            barScale.x = progress;
            this.barraTime.localScale = barScale;
            // The negated test also catches NaN. With secondsToConstruct 0 the division gives
            // Infinity or NaN, and both end with the bar at full width.
            if (!(this.barraTime.localScale.x <= 1f))
            {
                UnityEngine.Vector3 fullScale = this.barraTime.localScale;
                fullScale.x = 1;
                this.barraTime.localScale = fullScale;
            }
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }
        // Runs after every loop exit, including the one caused by hardMoneyButton_click, which
        // clears the same fields itself.
        this.mObject.inInfoMode = false;
        this.gProgress.lastBuildingInConstruct = null;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        this.gProgress.currentPopUpLevel = 1;
    }
    
    /// <summary>
    /// Finishes growth at once for the plant shown in the info panel. It acts only when
    /// canGallatecHM is set and the panel is still open on a live mPlant with seedState 0 or 1.
    /// That plant must still be lastBuildingInConstruct, and the hard money must cover
    /// HMoneyToSkip.
    /// </summary>
    public virtual void hardMoneyButton_click()
    {
        if (!this.gProgress.canGallatecHM)
        {
            return;
        }
        if (this.mObject.inInfoMode && (bool)this.mPlant)
        {
            if (this.mPlant.seedState == 0 || this.mPlant.seedState == 1)
            {
                if (this.gProgress.lastBuildingInConstruct == this.mPlant.gameObject)
                {
                    if (this.gProgress.hard_money >= this.mPlant.mPlantInfo[this.mPlant.currentPlantKind].HMoneyToSkip)
                    {
                        // Hard money is taken first; the plant's notification is then cancelled by
                        // the Id of its StoreInformation component, which must exist on the same
                        // object.
                        this.gProgress.hard_money = this.gProgress.hard_money - this.mPlant.mPlantInfo[this.mPlant.currentPlantKind].HMoneyToSkip;
                        this.gProgress.CancelNotificaion(((StoreInformation)(this.mPlant.gameObject.GetComponent(typeof(StoreInformation)))).Id);
                        this.mPlant.seedState = 1;
                        // Sets seedState to 1 and currentTimeToConstruct one second past
                        // secondsToConstruct; this is all the method itself changes on the plant
                        // to skip the wait.
                        this.mPlant.currentTimeToConstruct = this.mPlant.secondsToConstruct + 1;
                        // Closing info mode here makes fillInfoMode leave its loop at its next
                        // check.
                        this.mObject.inInfoMode = false;
                        this.gProgress.lastBuildingInConstruct = null;
                        this.StartCoroutine_Auto(this.waitAndPopUpLevel());
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// kind is 1-based: kind 1 reads mPlantInfo[0], and a kind larger than the array throws.
    /// Returns false and changes nothing when outside plant mode or when any check fails.
    /// </summary>
    public virtual bool seed(int kind)
    {
        if (!this.inPlantMode)
        {
            return false;
        }
        // Looks up gProgress and sManager again instead of relying on Start having run, so seed
        // also works when called before Start.
        this.gProgress = GameGlobal.GetInstance().gameProgress;
        this.sManager = ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))));
        // Refuses when either currency is short, when the player level is below levelRequested,
        // when seedState is 0, 1 or 2, or when no inhabitant is free. seedState 3 and -1 are
        // allowed.
        if (this.mPlant.mPlantInfo[kind - 1].cost_s > this.gProgress.soft_money || this.mPlant.mPlantInfo[kind - 1].cost_h > this.gProgress.hard_money || this.mPlant.mPlantInfo[kind - 1].levelRequested > this.gProgress.getLevel() || this.mPlant.seedState == 0 || this.mPlant.seedState == 1 || this.mPlant.seedState == 2 || this.gProgress.freeInhabitants <= 0)
        {
            UnityEngine.Debug.Log("Cant seed this kind of plant");
            return false;
        }
        // Both prices are deducted before SceneManager takes over, and nothing here refunds them
        // if the assignment does not go ahead.
        this.gProgress.soft_money = this.gProgress.soft_money - this.mPlant.mPlantInfo[kind - 1].cost_s;
        this.gProgress.hard_money = this.gProgress.hard_money - this.mPlant.mPlantInfo[kind - 1].cost_h;
        this.sManager.assignInhabitantsToSeed(kind, this.mPlant.gameObject);
        // Clearing plant mode lets Update swap the panels back; the caller lowers the popup level
        // separately.
        this.inPlantMode = false;
        return true;
    }
    
    /// <summary>
    /// Detaches every hard-money handler bound to this component. Delegate equality is by target
    /// and method, so a fresh delegate instance matches the subscribed ones.
    /// </summary>
    public virtual void removeDelegates()
    {
        this.hardMoneyButton.clickDelegate = ((System.Action)(System.Delegate.RemoveAll(this.hardMoneyButton.clickDelegate, new System.Action(this.hardMoneyButton_click))));
    }
    
    /// <summary>
    /// Each kindNN button handler only starts its coroutine, so the seeding runs 0.1 s after the
    /// click rather than inside it.
    /// </summary>
    public virtual void kind01Button_click()
    {
        this.StartCoroutine_Auto(this._kind01Button_click());
    }
    
    public virtual void kind02Button_click()
    {
        this.StartCoroutine_Auto(this._kind02Button_click());
    }
    
    public virtual void kind03Button_click()
    {
        this.StartCoroutine_Auto(this._kind03Button_click());
    }
    
    public virtual void kind04Button_click()
    {
        this.StartCoroutine_Auto(this._kind04Button_click());
    }
    
    public virtual void kind05Button_click()
    {
        this.StartCoroutine_Auto(this._kind05Button_click());
    }
    
    public virtual void kind06Button_click()
    {
        this.StartCoroutine_Auto(this._kind06Button_click());
    }
    
    public virtual void kind07Button_click()
    {
        this.StartCoroutine_Auto(this._kind07Button_click());
    }
    
    public virtual void kind08Button_click()
    {
        this.StartCoroutine_Auto(this._kind08Button_click());
    }
    
    public virtual void kind09Button_click()
    {
        this.StartCoroutine_Auto(this._kind09Button_click());
    }
    
    public virtual void kind10Button_click()
    {
        this.StartCoroutine_Auto(this._kind10Button_click());
    }
    
    public virtual void kind11Button_click()
    {
        this.StartCoroutine_Auto(this._kind11Button_click());
    }
    
    public virtual void kind12Button_click()
    {
        this.StartCoroutine_Auto(this._kind12Button_click());
    }
    
    public virtual void kind13Button_click()
    {
        this.StartCoroutine_Auto(this._kind13Button_click());
    }
    
    public virtual void kind14Button_click()
    {
        this.StartCoroutine_Auto(this._kind14Button_click());
    }
    
    public virtual void kind15Button_click()
    {
        this.StartCoroutine_Auto(this._kind15Button_click());
    }
    
    public virtual void kind16Button_click()
    {
        this.StartCoroutine_Auto(this._kind16Button_click());
    }
    
    public virtual void kind17Button_click()
    {
        this.StartCoroutine_Auto(this._kind17Button_click());
    }
    
    public virtual void kind18Button_click()
    {
        this.StartCoroutine_Auto(this._kind18Button_click());
    }
    
    public virtual void kind19Button_click()
    {
        this.StartCoroutine_Auto(this._kind19Button_click());
    }
    
    public virtual void kind20Button_click()
    {
        this.StartCoroutine_Auto(this._kind20Button_click());
    }
    
    /// <summary>
    /// Tries kind 1 and, only on success, lowers the popup level after a further 0.3 s. On failure
    /// the picker stays open at popup level 2. The other kind coroutines differ only in the number
    /// passed to seed.
    /// </summary>
    public virtual System.Collections.IEnumerator _kind01Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(1))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind02Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(2))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind03Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(3))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind04Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(4))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind05Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(5))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind06Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(6))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind07Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(7))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind08Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(8))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind09Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(9))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind10Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(10))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind11Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(11))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind12Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(12))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind13Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(13))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind14Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(14))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind15Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(15))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind16Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(16))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind17Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(17))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind18Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(18))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    public virtual System.Collections.IEnumerator _kind19Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(19))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    /// <summary>
    /// Last of the twenty kind coroutines: tries kind 20, so mPlantInfo needs at least 20 entries
    /// for this button to work.
    /// </summary>
    public virtual System.Collections.IEnumerator _kind20Button_click()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (this.seed(20))
        {
            this.StartCoroutine_Auto(this.waitAndPopUpLevel());
        }
    }
    
    /// <summary>
    /// Pulses the visible model: the constructed object when it is active, otherwise the
    /// under-construction one. x and z change at 3 per second and y at 1.5. Each phase runs until x
    /// crosses its target: 1.25, then 0.85, then 1.
    /// </summary>
    public virtual System.Collections.IEnumerator touchAnimated(Building _mBuilding)
    {
        UnityEngine.Transform mTransform;
        if (_mBuilding.constructedObject.active)
        {
            mTransform = _mBuilding.constructedObject.transform;
        }
        else
        {
            mTransform = _mBuilding.inConstrcutObject.transform;
        }
        // From a scale of 1: about 0.083 s up (y +0.125), 0.133 s down (y −0.2), then 0.05 s up (y
        // +0.075). y therefore also returns close to 1.
        while (mTransform.localScale.x < 1.25f)
        {
            UnityEngine.Vector3 scale = mTransform.localScale;
            scale.x = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.y = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.z = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            yield return null;
        }
        // Each phase stops on the first frame past its limit and never snaps to it, so per-frame
        // overshoot carries into the next phase.
        while (mTransform.localScale.x > 0.85f)
        {
            UnityEngine.Vector3 scale = mTransform.localScale;
            scale.x = mTransform.localScale.x - UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.y = mTransform.localScale.y - UnityEngine.Time.deltaTime * 1.5f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.z = mTransform.localScale.z - UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            yield return null;
        }
        // The pulse ends on the first frame with x at or above 1, so the final scale can sit
        // slightly above 1.
        while (mTransform.localScale.x < 1f)
        {
            UnityEngine.Vector3 scale = mTransform.localScale;
            scale.x = mTransform.localScale.x + UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.y = mTransform.localScale.y + UnityEngine.Time.deltaTime * 1.5f;
            mTransform.localScale = scale;
            scale = mTransform.localScale;
            scale.z = mTransform.localScale.z + UnityEngine.Time.deltaTime * 3f;
            mTransform.localScale = scale;
            yield return null;
        }
    }
}
