/*
 * Uses a trigger to change the speed of a CarretaController on layer 18 as it rides a loop. When
 * inOut is true it runs speedDown, which bleeds speed while the cart's forward axis climbs and
 * over the top, and starts the cart's CaerLoop coroutine if the speed runs out. When inOut is
 * false it runs speedUp, which restores speed to 40. The camera references cached in Start are not
 * read by the shown speed logic.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TriggerLoop_speedChange : MonoBehaviour
{
    private SmoothFollow mCamSmooth;

    public Transform loopTarget;

    private CopyPosition copyP;

    public bool inOut;

    private CarretaController carreta;

    private Transform carretaT;

    private bool once;

    private float mDistance;

    public TriggerLoop_speedChange()
    {
        this.inOut = true;
    }

    public virtual void Start()
    {
        this.mCamSmooth = (SmoothFollow) UnityEngine.Camera.mainCamera.GetComponent(typeof(SmoothFollow));
        this.copyP = (CopyPosition) this.mCamSmooth.target.GetComponent(typeof(CopyPosition));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            if ((CarretaController) other.gameObject.GetComponent(typeof(CarretaController)) == null) return;
            this.carreta = (CarretaController) other.gameObject.GetComponent(typeof(CarretaController));
            this.carretaT = other.transform;
            // carretaT must be set before either coroutine starts, because speedDown reads its
            // forward axis every frame.
            if (this.inOut) this.StartCoroutine(this.speedDown());
            else this.StartCoroutine(this.speedUp());
        }
        else
        {
            return;
        }
    }

    public virtual IEnumerator speedDown()
    {
        // Any speed below 34 is first set to 30. For example, 25 becomes 30, while 36 is kept.
        if (!(this.carreta.speed >= 34))
        {
            this.carreta.speed = 30f;
        }
        // The dot product of up with the unit forward vector stays below 0.5 while forward is more
        // than 60° from straight up. Speed drops by 17 per second in this phase. From 30, it
        // reaches zero after about 1.8 s.
        while (Vector3.Dot(Vector3.up, this.carretaT.forward) < 0.5f)
        {
            this.carreta.speed = this.carreta.speed - Time.deltaTime * 17;
            if (!(this.carreta.speed > 0))
            {
                this.StartCoroutine(this.carreta.CaerLoop());
                Debug.Log("caer de la carreta");
                yield break;
            }
            yield return null;
        }
        // Second phase: the cart keeps losing speed for as long as its forward axis still points
        // upward at all. Once the dot product reaches 0 or below, the coroutine ends.
        while (Vector3.Dot(Vector3.up, this.carretaT.forward) > 0)
        {
            this.carreta.speed = this.carreta.speed - Time.deltaTime * 17;
            if (!(this.carreta.speed > 0))
            {
                this.StartCoroutine(this.carreta.CaerLoop());
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Speed rises by 16 per second until it reaches 39, then is set to 40. From 30, this takes
    /// about 0.56 s.
    /// </summary>
    public virtual IEnumerator speedUp()
    {
        while (this.carreta.speed < 39)
        {
            this.carreta.speed = this.carreta.speed + Time.deltaTime * 16;
            yield return null;
        }
        this.carreta.speed = 40f;
        yield break;
    }

    /// <summary>
    /// Applies the same sub-35 rule as speedDown, then waits until the forward axis tilts upward.
    /// After that, speed falls by 13 per second while climbing and rises by 13 per second
    /// otherwise. The loop ends once speed exceeds its starting value, or when it reaches zero,
    /// which starts CaerLoop.
    /// </summary>
    public virtual IEnumerator slowDown()
    {
        if (!(this.carreta.speed >= 35))
        {
            this.carreta.speed = 30f;
        }
        float currentSpeed = this.carreta.speed;
        while (Vector3.Dot(Vector3.up, this.carretaT.forward) <= 0)
        {
            yield return null;
        }
        while (this.carreta.speed <= currentSpeed)
        {
            if (!(Vector3.Dot(Vector3.up, this.carretaT.forward) <= 0))
            {
                this.carreta.speed = this.carreta.speed - Time.deltaTime * 13;
            }
            else
            {
                this.carreta.speed = this.carreta.speed + Time.deltaTime * 13;
            }
            if (!(this.carreta.speed > 0))
            {
                this.StartCoroutine(this.carreta.CaerLoop());
                Debug.Log("caer de la carreta");
                break;
            }
            yield return null;
        }
    }

    public virtual void smoothIn()
    {
    }

    public virtual void Main()
    {
    }
}
