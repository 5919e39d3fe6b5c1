/*
 * When an object on layer 18 that has a CarretaController enters this trigger, it runs a timed
 * fall: it starts the controller's obstacle fall, turns off collisions between layers 8 and 18,
 * and after two seconds resets gravity and moves the object to mSafePoint. It then restores
 * collisions and starts the hole fall. While falling, changefixedY on the camera target's
 * CopyPosition is cleared, and caerObstacle stays true for three seconds afterwards.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CaidaHuecoTrigger : MonoBehaviour
{
    public Transform mSafePoint;

    bool once = false;

    CopyPosition cPosition;

    void Start()
    {
        // Start must run before any trigger, because OnTriggerEnter uses cPosition without a null
        // check.
        cPosition = (CopyPosition)((SmoothFollow)Camera.main.GetComponent(typeof(SmoothFollow))).target.GetComponent(typeof(CopyPosition));
    }

    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 18)
        {
            CarretaController mCarreta = (CarretaController)other.gameObject.GetComponent(typeof(CarretaController));

            if (mCarreta == null)
                yield break;

            cPosition.changefixedY = false;
            
            StartCoroutine(mCarreta.doCaerObstacle());

            // Layer 18 objects pass through layer 8 colliders until collision is turned back on
            // after the move to mSafePoint.
            Physics.IgnoreLayerCollision(8, 18, true);
          
            yield return new WaitForSeconds(2);

            mCarreta.resetGravity();

            other.transform.position = mSafePoint.position;

            Physics.IgnoreLayerCollision(8, 18, false);

            StartCoroutine(((CarretaController)other.gameObject.GetComponent(typeof(CarretaController))).caerHueco());

            cPosition.changefixedY = true;
            
            StartCoroutine(cPosition.waitForGround());

            ((CarretaController)other.gameObject.GetComponent(typeof(CarretaController))).caerObstacle = true;

            yield return new WaitForSeconds(3);

            ((CarretaController)other.gameObject.GetComponent(typeof(CarretaController))).caerObstacle = false;
            
        }

        

    }

}
