/*
 * Drives a small info toggle that sits on another button. A per-frame coroutine polls the mouse,
 * hit-tests this object's collider through mCam, and turns a press followed by a release on the
 * collider into a click. Each click runs a coroutine that spins the associated button half a turn
 * about Y to swap its front for its back. The next click spins it on to a full turn and returns it
 * to the front. associatedButton.invalidateButton is set when the toggle is pressed and stays set
 * while the back is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GenericButton_info : MonoBehaviour
{
    public Camera mCam;

    protected Collider mCollider;
    /// <summary>
    /// Set once Start has run, so OnEnable knows whether it may start the polling coroutine.
    /// </summary>
    protected bool started;

    public delegate void ClickAction();

    public ClickAction clickDelegate;
    /// <summary>
    /// Press/release counter: -1 idle, 0 after a press on the collider, 1 when the matching release
    /// also lands on it. Only 1 fires clickDelegate, so a press elsewhere followed by a release on
    /// the collider only reaches 0 and does not count.
    /// </summary>
    protected int clickState = -1;

    Vector3 initPos;

    protected Vector3 localScale;

    /// <summary>
    /// Only a false value allows the hover enlargement in mUpdate.
    /// </summary>
    protected bool isTouch;
    protected float yTouchPos = 0;

    protected GameProgress gProgress;

    [HideInInspector]
    public float screenH;

    public int popUpLevel = 0;

    public bool isScrollButton;

    /// <summary>
    /// Last scale mode written: -10 pressed, 10 hover, 1 rest. Any other value, such as -99, forces
    /// the next idle frame to rewrite the rest scale, and the cache keeps localScale from being
    /// assigned every frame.
    /// </summary>
    protected int onceScale = 0;

    /// <summary>
    /// 1 while the associated button shows its front, -1 while it shows its back.
    /// </summary>
    int infoState = 1;    

    public GenericButton associatedButton;

    public Renderer infoMesh;
    public Renderer closeMesh;

    public GameObject front;
    public GameObject back;

	protected AudioSource gClickSound;
	public AudioSource otherSound;

    public virtual void Awake()
    {
        gProgress = GameGlobal.GetInstance().gameProgress;

        // Clicked is the default handler, so subclasses that override it receive clicks through
        // the same delegate.
        clickDelegate += Clicked;
        isTouch = true;
    }

    public virtual void Start()
    {

        mCollider = (Collider)GetComponent(typeof(Collider));

        // Requires associatedButton to be assigned; parenting makes this toggle move and flip with
        // it.
        transform.parent = associatedButton.transform;

        localScale = transform.localScale;
        initPos = transform.localPosition;

        clickState = -1;

        StartCoroutine("mUpdate");
        started = true;

        screenH = Screen.height * 1f;
        // Ratio of screen height to a 320-pixel reference, used to scale the scroll tolerance. A
        // 640-pixel screen gives 2, so a scroll button tolerates 10 pixels of vertical drift.
        screenH /= 320f;


        infoState = 1;

        if (infoMesh) infoMesh.enabled = true;
        if (closeMesh) closeMesh.enabled = false;

        if (back) back.active = false;

        gClickSound = (AudioSource)GameObject.FindGameObjectWithTag("g_click").GetComponent(typeof(AudioSource));
    }

    public virtual void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the coroutine is left to Start then.
        // After a disable, which stops it, this restarts it.
        if (!started) return;

        gProgress = GameGlobal.GetInstance().gameProgress;
        StartCoroutine("mUpdate");

    }

    public virtual void OnDisable()
    {
        StopCoroutine("mUpdate");
    }

    // Update is called once per frame
    public virtual IEnumerator mUpdate()
    {
        while (true)
        {

            // Input is ignored while a pop-up above this button's level is open, for example
            // currentPopUpLevel 2 over popUpLevel 1.
            if (gProgress.currentPopUpLevel > popUpLevel)
            {
            }
            else
            {

                if (this.mCam.enabled)
                {

                    if (Input.GetMouseButtonUp(0))
                    {
                        Ray ray01 = mCam.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit01 = new RaycastHit();

                        if (mCollider.Raycast(ray01, out hit01, 100f))
                        {

                            // A scroll button counts the release only if the pointer moved
                            // vertically less than 5*screenH since the press, so dragging a list
                            // does not click.
                            if (!isScrollButton) clickState += 1;
                            else if (Mathf.Abs(yTouchPos - Input.mousePosition.y) < 5 * screenH) clickState += 1;

                            if (clickState == 1)
                            {
                                associatedButton.invalidateButton = true;
                                clickDelegate();
                                // The coroutine resumes next frame and then resets clickState, so
                                // the next click starts from idle.
                                yield return null;
                            }



                            clickState = -1;
                        }
                        else
                        {
                            // A release elsewhere clears the associated button's flag, but not
                            // while its back is shown.
                            if (infoState == 1) associatedButton.invalidateButton=false;
                        }

                    }
                    else if (Input.GetMouseButtonDown(0))
                    {
                        Ray ray01 = mCam.ScreenPointToRay(Input.mousePosition);

                        RaycastHit hit01 = new RaycastHit();

                        if (Input.touchCount > 0) isTouch = true;

                        if (mCollider.Raycast(ray01, out hit01, 100f))
                        {
                            // The flag is raised as soon as a press lands on the toggle. It is
                            // cleared on a release off the collider while the front shows, or when
                            // the card returns to its front.
                            associatedButton.invalidateButton = true;
                            clickState += 1;

                            yTouchPos = Input.mousePosition.y;
                            	
                            if (otherSound == null) gClickSound.Play();
                            else otherSound.Play();
                        }
                    } else if (Input.GetMouseButton(0))
                    {
                        Ray ray01 = mCam.ScreenPointToRay(Input.mousePosition);

                        RaycastHit hit01 = new RaycastHit();

                        if (mCollider.Raycast(ray01, out hit01, 100f))
                        {
                            // While held on the collider, the toggle shrinks to 95% of its start
                            // scale, written once per press.
                            if (onceScale != -10) transform.localScale = localScale * 0.95f;
                            onceScale = -10;
                        }
                    }
                    else
                    {
                        // With no button activity, the counter resets. The scale becomes 105% when
                        // hovered with isTouch false, and otherwise the start scale.
                        clickState = -1;

                        Ray ray01 = mCam.ScreenPointToRay(Input.mousePosition);

                        RaycastHit hit01 = new RaycastHit();

                        if (!isTouch && mCollider.Raycast(ray01, out hit01, 100f))
                        {
                            if (onceScale != 10) transform.localScale = localScale * 1.05f;
                            onceScale = 10;
                        }
                        else
                        {
                            if (onceScale != 1) transform.localScale = localScale;
                            onceScale = 1;
                        }


                    }
                }
            }

            yield return null;
        }
    }

    public virtual void Clicked()
    {
        Debug.Log("InfoClicked");
        StartCoroutine(showAssociatedButton());
    }

    public virtual IEnumerator showAssociatedButton()
    {
        associatedButton.UpdateScale();
        yield return null;

        if (infoState == 1)
        {
            if (infoMesh) infoMesh.enabled = false;

            // During the spin, the toggle leaves the associated button's hierarchy so it does not
            // rotate with it, and it is parented back once the spin ends.
            transform.parent = associatedButton.transform.parent;
            associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, 0, associatedButton.transform.localRotation.eulerAngles.z);
           
            if (back) back.active = true;
            if (front) front.active = false;

            if (associatedButton.transform.GetComponent(typeof(autoBreakLine))) ((autoBreakLine)associatedButton.transform.GetComponent(typeof(autoBreakLine))).BreakLines();

            // Lerping toward 185 rather than 180 lets the angle pass 180 and end the loop. With
            // deltaTime 0.016, the first step from 0 gives 0 + 185*0.16 = 29.6 degrees, and
            // afterwards the angle is snapped to exactly 180.
            while (associatedButton.transform.localRotation.eulerAngles.y < 180)
            {
                float nAng = Mathf.Lerp(associatedButton.transform.localRotation.eulerAngles.y, 185, Time.deltaTime * 10);

                associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, nAng, associatedButton.transform.localRotation.eulerAngles.z);

                associatedButton.UpdateScale();

                yield return null;
            }
            associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, 180, associatedButton.transform.localRotation.eulerAngles.z);

            infoState = -1;

            if (closeMesh) closeMesh.enabled = true;


            associatedButton.UpdateScale();

            // -99 matches no scale mode, so the next idle frame restores the rest scale.
            onceScale = -99;
            transform.parent = associatedButton.transform;
        }
        else if (infoState == -1)
        {
            if (closeMesh) closeMesh.enabled = false;
            
            transform.parent = associatedButton.transform.parent;

            associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, 180, associatedButton.transform.localRotation.eulerAngles.z);

            if (back) back.active = false;
            if (front) front.active = true;

            // The angle is tracked in a local because eulerAngles.y wraps from 360 to 0 and could
            // never reach the bound. It lerps toward 365 so it crosses 360, and the final rotation
            // is set as 0.
            float mAngle = associatedButton.transform.localRotation.eulerAngles.y;

            while (mAngle < 360)
            {
                mAngle = Mathf.Lerp(mAngle, 365, Time.deltaTime * 10);

                if (mAngle >= 360) break;

                associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, mAngle, associatedButton.transform.localRotation.eulerAngles.z);

                associatedButton.UpdateScale();

                yield return null;
                
            }
          
            if (infoMesh) infoMesh.enabled = true;


            associatedButton.transform.localRotation = Quaternion.Euler(associatedButton.transform.localRotation.eulerAngles.x, 0, associatedButton.transform.localRotation.eulerAngles.z);

            infoState = 1;
            // Back on the front, so the flag raised by the click is released.
            associatedButton.invalidateButton = false;
            associatedButton.UpdateScale();
            
            onceScale = -99;
            transform.parent = associatedButton.transform;
        }
       

    }
}
