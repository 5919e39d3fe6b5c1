/*
 * While an object on layer 18 stays in this trigger, sets changefixedY on the camera target's
 * CopyPosition every frame. When a cart with a CarretaController leaves, it starts CopyPosition's
 * waitForGround coroutine.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class alturaCam : MonoBehaviour
{
    private CopyPosition cPosition;

    public alturaCam()
    {

    }

    public virtual void Start()
    {
        this.cPosition = (CopyPosition) ((SmoothFollow) Camera.main.GetComponent(typeof(SmoothFollow))).target.GetComponent(typeof(CopyPosition));
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            // Stay has no CarretaController check, unlike exit; any layer-18 object keeps the flag
            // set.
            this.cPosition.changefixedY = true;
        }
        else
        {
            return;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            if ((CarretaController) other.gameObject.GetComponent(typeof(CarretaController)) == null) return;
            this.StartCoroutine(this.cPosition.waitForGround());
        }
        else
        {
            return;
        }
    }

    public virtual void Main()
    {
    }
}
