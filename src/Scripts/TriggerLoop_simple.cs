/*
 * Sets the cart's semiLoop flag while a CarretaController on layer 18 is inside this trigger, and
 * clears it when the cart leaves. Objects on other layers, or without the controller, are ignored.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TriggerLoop_simple : MonoBehaviour
{
    private CarretaController carreta;

    public virtual void Start()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            // The component is looked up again on every enter and exit, so the cached field always
            // holds the cart most recently seen.
            this.carreta = (CarretaController) other.gameObject.GetComponent(typeof(CarretaController));
            if (this.carreta == null) return;
            this.carreta.semiLoop = true;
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
            this.carreta = (CarretaController) other.gameObject.GetComponent(typeof(CarretaController));
            if (this.carreta == null) return;
            this.carreta.semiLoop = false;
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
