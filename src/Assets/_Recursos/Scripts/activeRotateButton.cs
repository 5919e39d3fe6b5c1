/*
 * Shows or hides rotateButton whenever this object is enabled; it is hidden only when
 * progress.lastBuilding is set and its Building component has canRotate false.
 */
using System;
using UnityEngine;

[Serializable]
public class activeRotateButton : MonoBehaviour
{
    public GameObject rotateButton;
    protected GameProgress gProgress;

    public virtual void OnEnable()
    {
        var progress = GameGlobal.GetInstance().gameProgress;
        if (progress.lastBuilding && !((Building)progress.lastBuilding.GetComponent(typeof(Building))).canRotate)
        {
            rotateButton.active = false;
        }
        else
        {
            rotateButton.active = true;
        }
    }

    public virtual void Main()
    {
    }
}
