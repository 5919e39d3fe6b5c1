/*
 * Plays its particle system for one second the first time a CarretaController on layer 18 enters
 * the trigger. Re-enabling the object stops the particles and re-arms the trigger.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class activeLoopParticle : MonoBehaviour
{
    private ParticleSystem mParticle;

    private bool once;

    public activeLoopParticle()
    {

    }

    public virtual void Start()
    {
        this.mParticle = (ParticleSystem) this.GetComponent(typeof(ParticleSystem));
        this.once = false;
        this.mParticle.Stop();
    }

    public virtual void OnEnable()
    {
        this.once = false;
        // On the first activation, OnEnable runs before Start, so mParticle is still unassigned
        // and is skipped here.
        if (this.mParticle)
        {
            this.mParticle.Stop();
        }
    }

    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        if (!this.once)
        {
            if (other.gameObject.layer == 18)
            {
                if ((CarretaController) other.gameObject.GetComponent(typeof(CarretaController)) == null) yield break;
                // once is set before the wait, so a second entry during the one-second burst does
                // nothing.
                this.once = true;
                this.mParticle.Play();
                yield return new WaitForSeconds(1);
                this.mParticle.Stop();
            }
        }
    }

    public virtual void Main()
    {

    }
}
