/*
 * Runs a ground-contact particle emitter that follows the cart's grounded state. state 1 means the
 * emitter is attached to its original parent and emitting. state -1 means it is detached from the
 * hierarchy with emission off, which lets existing particles stay behind. Every frame, emission
 * speed is rescaled to the cart's speed.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class activeParticleOnGround : MonoBehaviour
{
    private CarretaController mCarreta;

    private int state;

    public ParticleEmitter mParticle;

    private Transform mParent;

    private Vector3 mLocalPosition;

    private Quaternion mLocalRotation;

    private Vector3 mLocalVelocity;

    public activeParticleOnGround()
    {

    }

    public virtual void Start()
    {
        this.mCarreta = (CarretaController) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(CarretaController));
        this.mParticle.emit = false;
        this.mParent = this.transform.parent;
        this.mLocalPosition = this.transform.localPosition;
        this.mLocalRotation = this.transform.localRotation;
        // The stored velocity is the editor value × 0.025. Update multiplies it by speed × 4, so
        // the net effect is the editor value × 0.1 × speed. For example, at speed 30 it is 3 times
        // the editor value.
        this.mLocalVelocity = this.mParticle.localVelocity * 0.025f;
    }

    public virtual void Update()
    {
        if (this.state != 1)
        {
            if (this.mCarreta.isGrounded)
            {
                this.state = 1;
                this.activeParticle();
            }
        }
        // Both checks run every frame. If the cart is grounded but postGrounded is false, or jump
        // is pressed, the emitter can attach and detach again within the same frame.
        if (this.state != -1)
        {
            if (!this.mCarreta.postGrounded || this.mCarreta.mJumpButton)
            {
                this.state = -1;
                this.mParticle.emit = false;
                this.transform.parent = null;
            }
        }
        this.mParticle.localVelocity = this.mLocalVelocity * this.mCarreta.speed * 4;
    }

    public virtual void activeParticle()
    {
        // The emitter is re-parented and its saved local pose restored, because detaching left it
        // wherever it was in world space.
        this.transform.parent = this.mParent;
        this.transform.localPosition = this.mLocalPosition;
        this.transform.localRotation = this.mLocalRotation;
        this.mParticle.emit = true;
    }

    public virtual void Main()
    {

    }
}
