/*
 * Fills the mill's info panel from a SuperMission. FillInfo writes the title, the subtitle and the
 * translated description, copies the titles into two child text meshes of each subtitle, and fits
 * the description to a width of 25. A mission whose state is 10 or more shows its fixed material
 * and the completed-reward block, with every requirement row hidden. Otherwise the panel shows the
 * broken material and the soft, hard and experience rewards. It also shows one row for buildings
 * and one for each of up to three object types whose required count is above zero.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class infoModeMill : MonoBehaviour
{
    public TextMesh descriptionText;
    public TextMesh titleText;
    public TextMesh subTitleText;
    public TextMesh subSubTitleText;
    public Renderer itemRender;
    public TextMesh softRewardText;
    public TextMesh hardRewardText;
    public TextMesh expRewardText;
    public GameObject buildingObject;
    public GameObject ObjectObject;
    public GameObject ObjectObject02;
    public GameObject ObjectObject03;
    public TextMesh buildText;
    public TextMesh objectText;
    public TextMesh objectText02;
    public TextMesh objectText03;
    public TextMesh buildText_name;
    public TextMesh objectText_name;
    public TextMesh objectText02_name;
    public TextMesh objectText03_name;
    public Renderer object_mat;
    public Renderer object_mat02;
    public Renderer object_mat03;
    public Renderer object_mat04;
    public GameObject infoRewardComplete;
    public GameObject infoRewardToComplete;

    public virtual void Start()
    {
    }

    public virtual void FillInfo(SuperMission mMission)
    {
        descriptionText.text = mMission.description;
        titleText.text = mMission.title;
        subTitleText.text = mMission.title;
        subSubTitleText.text = mMission.subTitle;
        ((TextMesh)subTitleText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = mMission.title;
        ((TextMesh)subSubTitleText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = mMission.subTitle;
        ((TextMesh)subTitleText.transform.GetChild(1).GetComponent(typeof(TextMesh))).text = mMission.title;
        ((TextMesh)subSubTitleText.transform.GetChild(1).GetComponent(typeof(TextMesh))).text = mMission.subTitle;
        // The untranslated description set above is replaced here by its translation before the
        // text size is measured.
        descriptionText.text = GameGlobal.GetInstance().mTranslate.translate(mMission.description);
        TextSize textSize = new TextSize(descriptionText);
        Debug.Log(textSize.width);
        textSize.FitToWidth(25f);
        infoRewardComplete.active = false;
        infoRewardToComplete.active = false;
        // Completed missions return early, so the reward numbers and progress counters below are
        // not updated for them.
        if (mMission.state >= 10)
        {
            itemRender.material = mMission.objectMatFixed;
            infoRewardComplete.active = true;
            buildingObject.active = false;
            ObjectObject.active = false;
            ObjectObject02.active = false;
            ObjectObject03.active = false;
            return;
        }
        infoRewardToComplete.active = true;
        itemRender.material = mMission.objectMatBroken;
        softRewardText.text = mMission.softReward.ToString();
        hardRewardText.text = mMission.hardReward.ToString();
        expRewardText.text = mMission.expReward.ToString();
        // All four rows are hidden first; only the rows whose required count is above zero are
        // shown again below.
        buildingObject.active = false;
        ObjectObject.active = false;
        ObjectObject02.active = false;
        ObjectObject03.active = false;
        if (mMission.numBuildings > 0)
        {
            buildingObject.active = true;
            // Progress reads as constructed over required, e.g. 2 and 5 give "2/5"; only the first
            // entry of buildings is displayed.
            buildText.text = mMission.numBuildingsConstructed + "/" + mMission.numBuildings;
            buildText_name.text = GameGlobal.GetInstance().mTranslate.translate(mMission.buildings[0]);
            // The building is loaded from Resources by its name and instantiated only long enough
            // to read Building.mGuiTexture, then destroyed.
            var mItem = (GameObject)Instantiate((GameObject)Resources.Load(mMission.buildings[0], typeof(GameObject)));
            Building mBuilding = (Building)mItem.GetComponent(typeof(Building));
            // If that texture is missing, object_mat04 keeps whatever texture it had before.
            if (mBuilding.mGuiTexture)
            {
                object_mat04.material.SetTexture("_MainTex", mBuilding.mGuiTexture);
            }
            Destroy(mItem);
        }
        var mManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager));
        if (mMission.numObjects > 0)
        {
            ObjectObject.active = true;
            objectText.text = mMission.numCollectedObject + "/" + mMission.numObjects;
            // codeName indexes MissionManager.objectArray; the object's name is shown first and
            // then replaced by its translation.
            objectText_name.text = string.Empty + mManager.objectArray[mMission.codeName].name;
            object_mat.material = mManager.objectArray[mMission.codeName].mMaterial;
            objectText_name.text = GameGlobal.GetInstance().mTranslate.translate(objectText_name.text);
        }
        if (mMission.numObjects02 > 0)
        {
            ObjectObject02.active = true;
            objectText02.text = mMission.numCollectedObject02 + "/" + mMission.numObjects02;
            objectText02_name.text = string.Empty + mManager.objectArray[mMission.codeName02].name;
            object_mat02.material = mManager.objectArray[mMission.codeName02].mMaterial;
            objectText02_name.text = GameGlobal.GetInstance().mTranslate.translate(objectText02_name.text);
        }
        if (mMission.numObjects03 > 0)
        {
            ObjectObject03.active = true;
            objectText03.text = mMission.numCollectedObject03 + "/" + mMission.numObjects03;
            objectText03_name.text = string.Empty + mManager.objectArray[mMission.codeName03].name;
            object_mat03.material = mManager.objectArray[mMission.codeName03].mMaterial;
            objectText03_name.text = GameGlobal.GetInstance().mTranslate.translate(objectText03_name.text);
        }
    }

    public virtual void Main()
    {
    }
}
