using System;
using UnityEngine;
using CompilerGenerated;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript;
using UnityScript.Lang;

[System.Serializable()]
public class BuildingDecor01 : Building
{

    [DoNotSerialize]
    protected Transform Right;

    [DoNotSerialize]
    protected Transform Left;

    [DoNotSerialize]
    protected Transform Up;

    [DoNotSerialize]
    protected Transform Down;

    [DoNotSerialize]
    protected bool isChecking;

    [DoNotSerialize]
    protected Vector3 originalClickSize;

    [DoNotSerialize]
    protected BuildingDecor01 lastRoad;

    public BuildingDecor01()
    {
    }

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
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    if (isLoadedFromSave && state == BuildingState.placing)
    {
        gProgress.lastBuilding = null;
        gProgress.minNumLastBuilding = -1;
        UnityEngine.Object.Destroy(gameObject);
    }
    yield return null;
    while (transform.GetChildCount() == 0)
    {
        yield return null;
    }
    Right = transform.Find("Right");
    Left = transform.Find("Left");
    Up = transform.Find("Up");
    Down = transform.Find("Down");
    ((Renderer)(object)(Right).GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)(object)(Left).GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)(object)(Up).GetComponent(typeof(Renderer))).enabled = false;
    ((Renderer)(object)(Down).GetComponent(typeof(Renderer))).enabled = false;
    serialized++;
    yield return new WaitForSeconds(0.5f);
    StartCoroutine_Auto(checkRoad());
    }

    public override void normalStart()
    {
    constructArray = new UnityScript.Lang.Array();
    ConstructedDelegate += ((MissionManager)((MissionManager)(UnityEngine.GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager)))).ConstructedBuilding;
    placingObject = ((Component)(transform.FindChild("SueloCollider/Placing"))).transform;
    constructedObject.active = true;
    if (state != BuildingState.Ready)
    {
        state = BuildingState.placing;
    }
    ((Component)(placingObject)).gameObject.active = true;
    if (state == BuildingState.Ready)
    {
        Transform placco;
        placco = ((Component)(transform.FindChild("SueloCollider/Placing"))).transform;
        ((Component)(placco)).gameObject.active = false;
    }
    gProgress = GameGlobal.GetInstance().gameProgress;
    sManager = (SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager));
    originalClickSize = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size;
    if (state == BuildingState.placing)
    {
        float tmp;
        tmp = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size.x * 2;
        Vector3 _value;
        _value = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size;
        _value.x = tmp;
        ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size = _value;
        float tmp01;
        tmp01 = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size.z * 2;
        Vector3 _value01;
        _value01 = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size;
        _value01.z = tmp01;
        ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size = _value01;
    }
    (((Component)(this)).gameObject).name = RuntimeServices.op_Addition((((Component)(this)).gameObject).name, RuntimeServices.op_Addition(string.Empty, ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager))).currentPrefabNumber));
    ((SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager))).currentPrefabNumber++;
    serialized++;
    }

    public override IEnumerator StartSerialized()
    {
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
            UnityEngine.Object.Destroy(((Component)(_childs[_i])).gameObject);
            _i++;
        }
    }
    isLoadedFromSave = true;
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    ConstructedDelegate += ((MissionManager)((MissionManager)((MissionManager)(UnityEngine.GameObject.FindGameObjectWithTag("MissionManager")).GetComponent(typeof(MissionManager))))).ConstructedBuilding;
    if (constructArrayJs != null)
    {
        constructArray = new UnityScript.Lang.Array((System.Collections.IEnumerable)constructArrayJs);
    }
    else
    {
        constructArray = new UnityScript.Lang.Array();
    }
    GameObject building;
    building = (GameObject)(UnityEngine.Object.Instantiate((GameObject)(UnityEngine.Resources.Load(prefabName, typeof(GameObject)))));
    building.transform.position = transform.position;
    building.transform.rotation = transform.rotation;
    Building pepo;
    pepo = (Building)(building.GetComponent(typeof(Building)));
    noSerializable = pepo.noSerializable;
    canRotate = pepo.canRotate;
    minNumToConstruct = pepo.minNumToConstruct;
    secondsToConstruct = pepo.secondsToConstruct;
    softMoneyNeeded = pepo.softMoneyNeeded;
    hardMoneyNeeded = pepo.hardMoneyNeeded;
    requestedLevel = pepo.requestedLevel;
    expReward = pepo.expReward;
    waitTime = pepo.waitTime;
    WT_softReward = pepo.WT_softReward;
    WT_expReward = pepo.WT_expReward;
    WT_hardReward = pepo.WT_hardReward;
    isDecoration = pepo.isDecoration;
    mGuiTexture = pepo.mGuiTexture;
    popUpLevel = pepo.popUpLevel;
    mooving = pepo.mooving;
    inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
    constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;
    Transform[] childs;
    childs = new Transform[building.transform.GetChildCount()];
    int numChilds;
    numChilds = building.transform.GetChildCount();
    int i;
    i = 0;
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
    placingObject = ((Component)(transform.FindChild("SueloCollider/Placing"))).transform;
    ((Component)(placingObject)).gameObject.active = false;
    ((Component)(placingObject)).gameObject.active = false;
    constructedObject.active = true;
    originalClickSize = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size;
    gProgress = GameGlobal.GetInstance().gameProgress;
    sManager = (SceneManager)(UnityEngine.GameObject.FindGameObjectWithTag("SM")).GetComponent(typeof(SceneManager));
    yield return null;
    serialized++;
    }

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
            UnityEngine.Object.Destroy(((Component)(_childs[_i])).gameObject);
            _i++;
        }
    }
    isLoadedFromSave = true;
    while (LevelSerializer.IsDeserializing)
    {
        yield return null;
    }
    GameObject building;
    building = (GameObject)(UnityEngine.Object.Instantiate((GameObject)(UnityEngine.Resources.Load(prefabName, typeof(GameObject)))));
    building.transform.position = transform.position;
    building.transform.rotation = transform.rotation;
    Building pepo;
    pepo = (Building)(building.GetComponent(typeof(Building)));
    noSerializable = pepo.noSerializable;
    canRotate = pepo.canRotate;
    minNumToConstruct = pepo.minNumToConstruct;
    secondsToConstruct = pepo.secondsToConstruct;
    softMoneyNeeded = pepo.softMoneyNeeded;
    hardMoneyNeeded = pepo.hardMoneyNeeded;
    requestedLevel = pepo.requestedLevel;
    expReward = pepo.expReward;
    waitTime = pepo.waitTime;
    WT_softReward = pepo.WT_softReward;
    WT_expReward = pepo.WT_expReward;
    WT_hardReward = pepo.WT_hardReward;
    isDecoration = pepo.isDecoration;
    mGuiTexture = pepo.mGuiTexture;
    popUpLevel = pepo.popUpLevel;
    mooving = pepo.mooving;
    inConstrcutObject = ((Building)(building.GetComponent(typeof(Building)))).inConstrcutObject;
    constructedObject = ((Building)(building.GetComponent(typeof(Building)))).constructedObject;
    Transform[] childs;
    childs = new Transform[building.transform.GetChildCount()];
    int numChilds;
    numChilds = building.transform.GetChildCount();
    int i;
    i = 0;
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
    placingObject = ((Component)(transform.FindChild("SueloCollider/Placing"))).transform;
    ((Component)(placingObject)).gameObject.active = false;
    ((Component)(placingObject)).gameObject.active = false;
    constructedObject.active = true;
    originalClickSize = ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size;
    yield return null;
    }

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
    currentTimeToConstruct = currentTimeToConstruct + Time.deltaTime;
    if (currentTimeToConstruct >= secondsToConstruct)
    {
        inConstrcutObject.active = false;
        constructedObject.active = true;
        state = BuildingState.Ready;
        ConstructedDelegate(prefabName);
        ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size = originalClickSize;
        StartCoroutine_Auto(checkRoad());
        if (lastRoad)
        {
            StartCoroutine_Auto(lastRoad.checkRoad());
        }
        int i;
        i = 0;
        int total;
        total = constructArray.Count;
        while (i < total)
        {
            object _o;
            _o = constructArray.Pop();
            if (!(_o is GameObject))
            {
                _o = RuntimeServices.Coerce(_o, typeof(GameObject));
            }
            GameObject constructor;
            constructor = (GameObject)_o;
            sManager.setInhabitantFree(constructor);
            i++;
        }
        gProgress.WaitAndSaveData(0.5f);
    }
    }

    public override void CancelBuilding()
    {
    ((BoxCollider)(((Component)(transform.Find("click"))).GetComponent(typeof(BoxCollider)))).size = originalClickSize;
    ((BoxCollider)(((Component)(transform.Find("SueloCollider"))).GetComponent(typeof(BoxCollider)))).enabled = false;
    StartCoroutine_Auto(checkRoad());
    if (lastRoad)
    {
        StartCoroutine_Auto(lastRoad.checkRoad());
    }
    }

    public override void toPlaceBuilding()
    {
    inConstrcutObject.active = true;
    constructedObject.active = false;
    state = BuildingState.preConstruct;
    ((Component)(placingObject)).gameObject.active = false;
    if (isDecoration)
    {
        secondsToConstruct = 0;
        Construct();
    }
    else
    {
        sManager.assignInhabitantsToConstruct(minNumToConstruct, gameObject);
    }
    }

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
    if (isChecking)
    {
    }
    else
    {
        isChecking = true;
        Transform mCenter;
        mCenter = transform.Find("center");
        while (mCenter == null)
        {
            mCenter = transform.Find("center");
            yield return null;
        }
        Vector3 origin;
        origin = default(Vector3);
        Vector3 direction;
        direction = Vector3.up * (-1);
        RaycastHit hit04;
        hit04 = default(RaycastHit);
        origin = mCenter.position + (Vector3.up * 15);
        origin = origin + (transform.right * (-2));
        if (Physics.Raycast(origin, direction, out hit04, 20f, 1024) && ((Transform)(hit04.collider).transform.parent) && ((Transform)(hit04.collider).transform.parent) && ((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))))
        {
            if (Right)
            {
                ((Renderer)(Right).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Right)
            {
                ((Renderer)(Right).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        origin = origin + (transform.right * 2);
        if (Physics.Raycast(origin, direction, out hit04, 20f, 1024) && ((Transform)(hit04.collider).transform.parent) && ((Transform)(hit04.collider).transform.parent) && ((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))))
        {
            if (Left)
            {
                ((Renderer)(Left).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Left)
            {
                ((Renderer)(Left).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        origin = origin + (transform.forward * 2);
        if (Physics.Raycast(origin, direction, out hit04, 20f, 1024) && ((Transform)(hit04.collider).transform.parent) && ((Transform)(hit04.collider).transform.parent) && ((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))))
        {
            if (Up)
            {
                ((Renderer)(Up).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Up)
            {
                ((Renderer)(Up).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        origin = mCenter.position + (Vector3.up * 15);
        origin = origin + (transform.forward * (-2));
        if (Physics.Raycast(origin, direction, out hit04, 20f, 1024) && ((Transform)(hit04.collider).transform.parent) && ((Transform)(hit04.collider).transform.parent) && ((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))))
        {
            if (Down)
            {
                ((Renderer)(Down).GetComponent(typeof(Renderer))).enabled = false;
            }
            StartCoroutine_Auto(((BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)))).checkRoad());
            lastRoad = (BuildingDecor01)(((Component)(hit04.collider).transform.parent).GetComponent(typeof(BuildingDecor01)));
        }
        else
        {
            if (Down)
            {
                ((Renderer)(Down).GetComponent(typeof(Renderer))).enabled = true;
            }
        }
        yield return new WaitForSeconds(0.5f);
        isChecking = false;
    }
    }
}
