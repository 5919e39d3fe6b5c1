using System;
using UnityEngine;
using Boo.Lang;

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
