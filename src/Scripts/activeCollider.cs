/*
 * Remembers the parent's local position and rotation, and restores them each time this object is
 * re-enabled, also re-enabling mColldier.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class activeCollider : MonoBehaviour
{
    public Collider mColldier;

    private Vector3 originalPos;

    private Quaternion originalRot;

    private bool ready;

    public activeCollider()
    {
    }

    public virtual void Start()
    {
        this.originalPos = this.transform.parent.localPosition;
        this.originalRot = this.transform.parent.localRotation;
        this.ready = true;
    }

    public virtual void restorePos()
    {
        this.transform.parent.localPosition = this.originalPos;
        this.transform.parent.localRotation = this.originalRot;
    }

    /// <summary>
    /// On the first activation, OnEnable runs before Start. At that point ready is still false, so
    /// the current parent pose is captured rather than restored. On every later enable, ready is
    /// true and the saved pose is reapplied.
    /// </summary>
    public virtual void OnEnable()
    {
        this.mColldier.enabled = true;
        if (this.ready)
        {
            this.transform.parent.localPosition = this.originalPos;
            this.transform.parent.localRotation = this.originalRot;
        }
        else
        {
            this.originalPos = this.transform.parent.localPosition;
            this.originalRot = this.transform.parent.localRotation;
            this.ready = true;
        }
    }

    public virtual void Main()
    {

    }
}
