/*
 * When an object on layer 18 that carries a CarretaController enters the trigger, this component
 * either starts a loop section or ends one, depending on inOut. On entry (inOut true) it calls
 * enterLoop on the cart, points the camera target's CopyPosition at loopTarget, and eases the
 * SmoothFollow camera out to a distance of 60. On exit (inOut false) it clears inLoop on the cart
 * and on CopyPosition, and eases the camera back to 40. Start must run before any trigger fires,
 * because it caches both camera components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TriggerLoop : MonoBehaviour
{
    private SmoothFollow mCamSmooth;

    public Transform loopTarget;

    private CopyPosition copyP;

    public bool inOut;

    private CarretaController carreta;

    private Transform carretaT;

    private bool once;

    private float mDistance;

    public TriggerLoop()
    {
        this.inOut = true;
    }

    public virtual void Start()
    {
        // Caches the main camera's SmoothFollow and the CopyPosition on its target; both
        // coroutines below need these references.
        this.mCamSmooth = (SmoothFollow) UnityEngine.Camera.mainCamera.GetComponent(typeof(SmoothFollow));
        this.copyP = (CopyPosition) this.mCamSmooth.target.GetComponent(typeof(CopyPosition));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            // Layer 18 alone is not enough: an object without a CarretaController is ignored.
            if ((CarretaController) other.gameObject.GetComponent(typeof(CarretaController)) == null) return;
            this.mDistance = this.mCamSmooth.distance;
            this.once = true;
            this.carreta = (CarretaController) other.gameObject.GetComponent(typeof(CarretaController));
            this.carretaT = other.transform;
            if (this.inOut)
            {
                this.carreta.enterLoop();
                this.StartCoroutine(this.smoothOut());
            }
            else
            {
                this.carreta.inLoop = false;
                this.StartCoroutine(this.smoothIn());
            }
        }
        else
        {
            return;
        }
    }

    public virtual IEnumerator smoothOut()
    {
        this.copyP.loopTarget = this.loopTarget;
        this.copyP.inLoop = true;
        // Grows the distance by 50 units per second. Starting from 40, it reaches 60 after about
        // 0.4 s. The assignment after the loop removes the last frame's overshoot.
        while (this.mCamSmooth.distance < 60)
        {
            this.mCamSmooth.distance = this.mCamSmooth.distance + Time.deltaTime * 50;
            yield return null;
        }
        this.mCamSmooth.distance = 60f;
    }

    public virtual IEnumerator smoothIn()
    {
        this.copyP.inLoop = false;
        // Shrinks the distance by 30 units per second. From 60 it reaches 40 in about 0.67 s, then
        // snaps to exactly 40.
        while (this.mCamSmooth.distance > 40)
        {
            this.mCamSmooth.distance = this.mCamSmooth.distance - Time.deltaTime * 30;
            yield return null;
        }
        this.mCamSmooth.distance = 40f;
    }

    public virtual void Main()
    {
    }
}
