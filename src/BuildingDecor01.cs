/*
 * A building piece that connects to neighbouring pieces of the same type. It shows a marker on
 * each side that has no such neighbour and hides it on each side that has one. Start picks one of
 * three setup paths: a fresh placement, a local save load that rebuilds the children from the
 * prefab, or a server load. Update acts only after both Start and the chosen setup routine have
 * each raised the shared serialized counter. Finishing construction, cancelling, moving or
 * rotating each re-run checkRoad on this piece and on the last neighbour it found. That neighbour
 * then re-checks its own sides.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable()]
public class BuildingDecor01 : Building
{

    /// <summary>
    /// Marker children found by name in Start. A side's marker renderer is enabled only when
    /// checkRoad finds no neighbouring piece on that side.
    /// </summary>
    [DoNotSerialize]
    protected Transform Right;

    [DoNotSerialize]
    protected Transform Left;

    [DoNotSerialize]
    protected Transform Up;

    [DoNotSerialize]
    protected Transform Down;

    /// <summary>
    /// Set while a checkRoad pass runs and for 0.5 s after it. This lets neighbours that call
    /// checkRoad back on this piece return at once instead of recursing without end.
    /// </summary>
    [DoNotSerialize]
    protected bool isChecking;

    /// <summary>
    /// Click collider size before placing enlarges it; Construct and CancelBuilding restore it.
    /// </summary>
    [DoNotSerialize]
    protected Vector3 originalClickSize;

    /// <summary>
    /// The neighbour hit by the last successful ray in the most recent checkRoad pass, checked in
    /// the order right, left, forward, back.
    /// </summary>
    [DoNotSerialize]
    protected BuildingDecor01 lastRoad;

    /// <summary>
    /// Reset so Update stays idle until two separate steps have each raised serialized to reach 2.
    /// </summary>
    public override IEnumerator Start()
    {
    serialized = 0;
    isLoadedFromSave = false;
    gProgress = GameGlobal.GetInstance().gameProgress;
    if (gProgress.serverLoading)
    {
        StartCoroutine_Auto(StartSerialized_server());
    }
    else
    {
        if (noSerializable)
        {
            normalStart();
        }
        else
        {
            if (LevelSerializer.IsDeserializing)
            {
                StartCoroutine_Auto(StartSerialized());
            }
            else
            {
                normalStart();
            }
        }
    }
    // Every path waits here for deserialization to finish. This way isLoadedFromSave and state
    // reflect the loaded data before the placing check below.
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    // A piece saved while it was still being placed is discarded on load, and the global record of
    // the building being placed is cleared.
    if (isLoadedFromSave && state == BuildingState.placing)
    {
        gProgress.lastBuilding = null;
        gProgress.minNumLastBuilding = -1;
        UnityEngine.Object.Destroy(gameObject);
    }
    yield return null;
    // Under the save path, children are destroyed and then re-added from the prefab, so this waits
    // until at least one child exists before looking up the markers.
    while (transform.GetChildCount() == 0)
    {
        yield return null;
    }
    // Transform.Find looks only at direct children, so the four markers must sit directly under
    // this object.
    Right = transform.Find("Right");
    Left = transform.Find("Left");
    Up = transform.Find("Up");
    Down = transform.Find("Down");
    ((Renderer)Right.GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)Left.GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)Up.GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)Down.GetComponent(typeof(Renderer))).enabled = false;
    // Second increment: normalStart or StartSerialized provides the first, so Update starts
    // working only after the markers are found.
    serialized++;
    yield return new WaitForSeconds(0.5f);
    // After half a second the first road check runs, so neighbours placed or loaded at the same
    // time have had time to set up.
    StartCoroutine_Auto(checkRoad());
    }

    public override void normalStart()
    {
    constructArray = new UnityScript.Lang.Array();
    ConstructedDelegate += ((MissionManager)(UnityEngine.GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager))).ConstructedBuilding;
    // In normalStart the Placing child stays active unless the piece is already Ready. Any state
    // other than Ready is forced to placing.
    placingObject = transform.FindChild("SueloCollider/Placing").transform;
    constructedObject.active = true;
    if (state != BuildingState.Ready)
    {
        state = BuildingState.placing;
    }
    placingObject.gameObject.active = true;
    if (state == BuildingState.Ready)
    {
        Transform mPlacing = transform.FindChild("SueloCollider/Placing").transform;
        mPlacing.gameObject.active = false;
    }
    gProgress = GameGlobal.GetInstance().gameProgress;
    sManager = (SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager));
    originalClickSize = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size;
    // While placing, the click box is doubled in x and z only. For example, size (2, 1, 3) becomes
    // (4, 1, 6), and originalClickSize keeps (2, 1, 3) for the later restore.
    if (state == BuildingState.placing)
    {
        float tmp = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size.x * 2;
        Vector3 _value = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size;
        _value.x = tmp;
        ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size = _value;
        float tmp01 = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size.z * 2;
        Vector3 _value01 = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size;
        _value01.z = tmp01;
        ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size = _value01;
    }
    // The scene-wide prefab counter is appended to the name and then incremented, so each piece
    // created this way gets a different suffix. For example, "Road" becomes "Road7" and the
    // counter moves to 8.
    gameObject.name = gameObject.name + (string.Empty + ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager))).currentPrefabNumber);
    ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager))).currentPrefabNumber++;
    // First of the two increments that Update needs.
    serialized++;
    }

    public override IEnumerator StartSerialized()
    {
    // Destroy runs at the end of the frame, so the children are copied into an array first and
    // then each is destroyed.
    if (state == BuildingState.Ready)
    {
        Transform[] _childs = new Transform[transform.GetChildCount()];
        int _numChilds = transform.GetChildCount();
        int _i = 0;
        while (_i < transform.GetChildCount())
        {
            _childs[_i] = transform.GetChild(_i);
            _i++;
        }
        _i = 0;
        while (_i < _numChilds)
        {
            UnityEngine.Object.Destroy(_childs[_i].gameObject);
            _i++;
        }
    }
    isLoadedFromSave = true;
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    ConstructedDelegate += ((MissionManager)(UnityEngine.GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager))).ConstructedBuilding;
    // The inhabitant list is rebuilt from the saved array when one was loaded, and starts empty
    // otherwise.
    if (constructArrayJs != null)
    {
        constructArray = new UnityScript.Lang.Array(constructArrayJs);
    }
    else
    {
        constructArray = new UnityScript.Lang.Array();
    }
    // A fresh prefab instance supplies the configuration values and the child objects; the saved
    // object keeps only its own state and transform.
    GameObject building = (GameObject)(UnityEngine.Object.Instantiate((GameObject)(UnityEngine.Resources.Load(prefabName, typeof(GameObject)))));
    building.transform.position = transform.position;
    building.transform.rotation = transform.rotation;
    Building _mBuilding = (Building)(building.GetComponent(typeof(Building)));
    noSerializable = _mBuilding.noSerializable;
    canRotate = _mBuilding.canRotate;
    minNumToConstruct = _mBuilding.minNumToConstruct;
    secondsToConstruct = _mBuilding.secondsToConstruct;
    softMoneyNeeded = _mBuilding.softMoneyNeeded;
    hardMoneyNeeded = _mBuilding.hardMoneyNeeded;
    requestedLevel = _mBuilding.requestedLevel;
    expReward = _mBuilding.expReward;
    waitTime = _mBuilding.waitTime;
    WT_softReward = _mBuilding.WT_softReward;
    WT_expReward = _mBuilding.WT_expReward;
    WT_hardReward = _mBuilding.WT_hardReward;
    isDecoration = _mBuilding.isDecoration;
    mGuiTexture = _mBuilding.mGuiTexture;
    popUpLevel = _mBuilding.popUpLevel;
    mooving = _mBuilding.mooving;
    inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
    constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;
    // Children are copied into an array before reparenting. Moving a child out of the instance
    // removes it from that child list, so indexing the live list would skip every other child.
    Transform[] childs = new Transform[building.transform.GetChildCount()];
    int numChilds = building.transform.GetChildCount();
    int i = 0;
    while (i < building.transform.GetChildCount())
    {
        childs[i] = building.transform.GetChild(i);
        i++;
    }
    i = 0;
    while (i < numChilds)
    {
        childs[i].parent = transform;
        i++;
    }
    // The instance is empty by now, so only its root is destroyed; its former children stay under
    // this object.
    UnityEngine.Object.Destroy(building);
    placingObject = transform.FindChild("SueloCollider/Placing").transform;
    placingObject.gameObject.active = false;
    placingObject.gameObject.active = false;
    constructedObject.active = true;
    originalClickSize = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size;
    gProgress = GameGlobal.GetInstance().gameProgress;
    sManager = (SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager));
    yield return null;
    // First of the two increments. Start adds the second once children exist.
    serialized++;
    }

    /// <summary>
    /// Same rebuild as StartSerialized, but it marks the piece as a server object and leaves
    /// serialized untouched. Update therefore always returns early for it, and neither the mission
    /// delegate nor the inhabitant list is set up here.
    /// </summary>
    public override IEnumerator StartSerialized_server()
    {
    isServerObject = true;
    if (state == BuildingState.Ready)
    {
        Transform[] _childs = new Transform[transform.GetChildCount()];
        int _numChilds = transform.GetChildCount();
        int _i = 0;
        while (_i < transform.GetChildCount())
        {
            _childs[_i] = transform.GetChild(_i);
            _i++;
        }
        _i = 0;
        while (_i < _numChilds)
        {
            UnityEngine.Object.Destroy(_childs[_i].gameObject);
            _i++;
        }
    }
    isLoadedFromSave = true;
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    GameObject building = (GameObject)(UnityEngine.Object.Instantiate((GameObject)(UnityEngine.Resources.Load(prefabName, typeof(GameObject)))));
    building.transform.position = transform.position;
    building.transform.rotation = transform.rotation;
    Building _mBuilding = (Building)(building.GetComponent(typeof(Building)));
    noSerializable = _mBuilding.noSerializable;
    canRotate = _mBuilding.canRotate;
    minNumToConstruct = _mBuilding.minNumToConstruct;
    secondsToConstruct = _mBuilding.secondsToConstruct;
    softMoneyNeeded = _mBuilding.softMoneyNeeded;
    hardMoneyNeeded = _mBuilding.hardMoneyNeeded;
    requestedLevel = _mBuilding.requestedLevel;
    expReward = _mBuilding.expReward;
    waitTime = _mBuilding.waitTime;
    WT_softReward = _mBuilding.WT_softReward;
    WT_expReward = _mBuilding.WT_expReward;
    WT_hardReward = _mBuilding.WT_hardReward;
    isDecoration = _mBuilding.isDecoration;
    mGuiTexture = _mBuilding.mGuiTexture;
    popUpLevel = _mBuilding.popUpLevel;
    mooving = _mBuilding.mooving;
    inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
    constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;
    Transform[] childs = new Transform[building.transform.GetChildCount()];
    int numChilds = building.transform.GetChildCount();
    int i = 0;
    while (i < building.transform.GetChildCount())
    {
        childs[i] = building.transform.GetChild(i);
        i++;
    }
    i = 0;
    while (i < numChilds)
    {
        childs[i].parent = transform;
        i++;
    }
    UnityEngine.Object.Destroy(building);
    placingObject = transform.FindChild("SueloCollider/Placing").transform;
    placingObject.gameObject.active = false;
    placingObject.gameObject.active = false;
    constructedObject.active = true;
    originalClickSize = ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size;
    yield return null;
    }

    /// <summary>
    /// Dispatches on state each frame, once the object is local and both setup steps have finished.
    /// Only Construct does any work for this type, because placing and preConstruct are empty.
    /// </summary>
    public override void Update()
    {
    if (isServerObject)
    {
        return;
    }
    if (serialized < 2)
    {
        return;
    }
    if (state == BuildingState.placing)
    {
        placing();
    }
    else
    {
        if (state == BuildingState.preConstruct)
        {
            preConstruct();
        }
        else
        {
            if (state == BuildingState.Construct)
            {
                Construct();
            }
        }
    }
    }

    public override void placing()
    {
    }

    public override void preConstruct()
    {
    }

    public override void Construct()
    {
    // Accumulates frame time, so construction ends on the first frame at which the total reaches
    // secondsToConstruct.
    currentTimeToConstruct = currentTimeToConstruct + Time.deltaTime;
    if (currentTimeToConstruct >= secondsToConstruct)
    {
        inConstrcutObject.active = false;
        constructedObject.active = true;
        state = BuildingState.Ready;
        // Mission manager's ConstructedBuilding is notified with the prefab name; normalStart and
        // StartSerialized are what subscribe it.
        ConstructedDelegate(prefabName);
        ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size = originalClickSize;
        StartCoroutine_Auto(checkRoad());
        if (lastRoad)
        {
            StartCoroutine_Auto(lastRoad.checkRoad());
        }
        // Count is read once before popping, because each Pop shrinks the list. Every assigned
        // inhabitant is popped and freed.
        int i = 0;
        int total = constructArray.Count;
        while (i < total)
        {
            GameObject constructor = (GameObject)constructArray.Pop();
            sManager.setInhabitantFree(constructor);
            i++;
        }
        // Progress is saved half a second later, after the state change to Ready.
        gProgress.WaitAndSaveData(0.5f);
    }
    }

    /// <summary>
    /// Restores the click box and disables the ground collider. It then re-checks roads so
    /// neighbours show their markers again on the side this piece covered.
    /// </summary>
    public override void CancelBuilding()
    {
    ((BoxCollider)(transform.Find("click").GetComponent(typeof(BoxCollider)))).size = originalClickSize;
    ((BoxCollider)(transform.Find("SueloCollider").GetComponent(typeof(BoxCollider)))).enabled = false;
    StartCoroutine_Auto(checkRoad());
    if (lastRoad)
    {
        StartCoroutine_Auto(lastRoad.checkRoad());
    }
    }

    /// <summary>
    /// Leaves placing for preConstruct. Decorations skip inhabitants: with the threshold set to 0,
    /// the Construct call below finishes on its first pass whenever the accumulated time is not
    /// negative.
    /// </summary>
    public override void toPlaceBuilding()
    {
    inConstrcutObject.active = true;
    constructedObject.active = false;
    state = BuildingState.preConstruct;
    placingObject.gameObject.active = false;
    if (isDecoration)
    {
        secondsToConstruct = 0;
        Construct();
    }
    else
    {
        // Other buildings ask the scene manager for minNumToConstruct inhabitants, who arrive
        // through addInhabitantToConstruct.
        sManager.assignInhabitantsToConstruct(minNumToConstruct, gameObject);
    }
    }

    /// <summary>
    /// Called once per arriving inhabitant. With minNumToConstruct 3, the third call switches the
    /// state to Construct, and Update starts counting build time.
    /// </summary>
    public override void addInhabitantToConstruct(GameObject _inhabitant)
    {
    currentNumToConstruct++;
    constructArray.Add(_inhabitant);
    if (currentNumToConstruct >= minNumToConstruct)
    {
        state = BuildingState.Construct;
    }
    gProgress.WaitAndSaveData(0.5f);
    }

    /// <summary>
    /// Waits one frame so the moved transform is in place before the rays are cast.
    /// </summary>
    public override IEnumerator EndMoveEditing()
    {
    yield return null;
    StartCoroutine_Auto(checkRoad());
    if (lastRoad)
    {
        StartCoroutine_Auto(lastRoad.checkRoad());
    }
    }

    public override IEnumerator EndRotateEditing()
    {
    yield return null;
    StartCoroutine_Auto(checkRoad());
    if (lastRoad)
    {
        StartCoroutine_Auto(lastRoad.checkRoad());
    }
    }

    public override IEnumerator checkRoad()
    {
    // A pass already in progress makes this call a no-op.
    if (isChecking)
    {
    }
    else
    {
        isChecking = true;
        Transform mCenter = transform.Find("center");
        // Keeps polling each frame until the center child exists. Under the save path it appears
        // only after the prefab children are moved in.
        while (mCenter == null)
        {
            mCenter = transform.Find("center");
            yield return null;
        }
        Vector3 origin = default(Vector3);
        // Each probe starts 15 units above center and casts 20 units straight down, reaching 5
        // units below it. Only colliders on layer 10 are hit, because 1024 is bit 10 of the mask.
        Vector3 direction = Vector3.up * (-1);
        RaycastHit hit = default(RaycastHit);
        origin = mCenter.position + (Vector3.up * 15);
        // The probe 2 units along negative right decides the Right marker.
        origin = origin + (transform.right * (-2));
        // A hit counts only if the collider's parent holds a BuildingDecor01, so other objects on
        // the layer leave the marker visible.
        if (Physics.Raycast(origin, direction, out hit, 20f, 1024) && hit.collider.transform.parent && ((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))))
        {
            if (Right)
            {
                ((Renderer)(Right).GetComponent(typeof(Renderer))).enabled = false;
            }
            // Asks the neighbour to re-check too; its own isChecking flag, or ours, stops the
            // recursion that follows.
            StartCoroutine_Auto(((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Right)
            {
                ((Renderer)(Right).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        // The probe 2 units along positive right decides the Left marker.
        origin = origin + (transform.right * 2);
        if (Physics.Raycast(origin, direction, out hit, 20f, 1024) && hit.collider.transform.parent && ((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))))
        {
            if (Left)
            {
                ((Renderer)(Left).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Left)
            {
                ((Renderer)(Left).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        // The probe 2 units forward decides the Up marker.
        origin = origin + (transform.forward * 2);
        if (Physics.Raycast(origin, direction, out hit, 20f, 1024) && hit.collider.transform.parent && ((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))))
        {
            if (Up)
            {
                ((Renderer)(Up).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Up)
            {
                ((Renderer)(Up).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        // The probe 2 units back decides the Down marker.
        origin = origin + (transform.forward * (-2));
        if (Physics.Raycast(origin, direction, out hit, 20f, 1024) && hit.collider.transform.parent && ((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))))
        {
            if (Down)
            {
                ((Renderer)(Down).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(hit.collider.transform.parent.GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Down)
            {
                ((Renderer)(Down).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        // The flag stays set for half a second, so repeated calls from neighbours in that window
        // are ignored.
        yield return new WaitForSeconds(0.5f);
        isChecking = false;
    }
    }
}
