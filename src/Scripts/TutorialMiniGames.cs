/*
 * Drives a swipeable tutorial made of stacked screens shown through a 2D camera. Start pushes
 * every screen back to z = 99 and adds a 6×3 box collider for touch raycasts. _Update slides in
 * screen 1, then polls getInput each frame to move between screens. Update tracks one finger on
 * the collider and raises isReady when the touch ends. getInput turns the horizontal drag
 * direction, or an arrow or A/D key, into a step. A click in the top quarter of the screen fades
 * to black and loads the given level.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TutorialMiniGames : MonoBehaviour
{
    private TransNegro mTrans;

    public Transform[] screens;

    public int currentScreen;

    private AudioSource clickSound;

    public Collider mCollider;

    /// <summary>
    /// A value of -1 means no finger is tracked. Otherwise it holds the fingerId of the touch that
    /// began on the collider.
    /// </summary>
    private int mFinger;

    public Camera cam2d;

    public float firstXPos;

    public float lastXPos;

    public float firstYPos;

    public float lastYPos;

    /// <summary>
    /// Seconds the tracked finger has stayed on the collider. It is accumulated only by
    /// normalTouch. Once it passes 0.5 s, the gesture is released.
    /// </summary>
    public float totalTime;

    /// <summary>
    /// Set by Update when the tracked touch ends. Consumed and cleared by getInput, so each gesture
    /// yields a single step.
    /// </summary>
    public bool isReady;

    private float x;

    private float y;

    private bool firstTime;

    public TutorialMiniGames()
    {
        this.mFinger = -1;
        this.firstTime = true;
    }

    public virtual void Start()
    {
        this.mTrans = (TransNegro) GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro));
        this.clickSound = (AudioSource) GameObject.FindGameObjectWithTag("g_click").GetComponent(typeof(AudioSource));
        Transform[] screenList = this.screens;
        for (int i = 0; i < screenList.Length; i++)
        {
            Vector3 vector = screenList[i].transform.localPosition;
            vector.z = 99f;
            screenList[i].transform.localPosition = vector;
        }
        this.cam2d = (Camera) this.transform.GetComponent(typeof(Camera));
        // The box spans x from -3 to 3 in local space. Hit points are doubled later, so drag
        // positions range from -6 to 6.
        BoxCollider boxCollider = (BoxCollider) this.gameObject.AddComponent(typeof(BoxCollider));
        boxCollider.size = new Vector3(6f, 3f, 1f);
        boxCollider.center = new Vector3(0f, 0f, 2f);
        this.mCollider = (Collider) boxCollider.GetComponent(typeof(Collider));
    }

    /// <summary>
    /// Screen index 0 is never shown by this coroutine: navigation starts at 1 and never goes below
    /// it.
    /// </summary>
    public virtual IEnumerator _Update(string mLevelName)
    {
        Debug.Log("_UpdatE");
        this.currentScreen = 1;
        if (this.currentScreen < this.screens.Length)
        {
            this.StartCoroutine(this.showScreen(this.screens[1], 1));
        }
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // mousePosition.y counts from the bottom, so this branch fires only for clicks
                // above 75% of the screen height.
                if (!((Input.mousePosition.y <= Screen.height * 0.75f)))
                {
                    this.StartCoroutine(this.playScene(mLevelName));
                    yield break;
                }
            }
            int swipe = this.getInput();
            // On the first pass, any swipe is discarded. The coroutine then waits 0.1 s and
            // disables the camera tagged guiCam.
            if (this.firstTime)
            {
                swipe = 0;
                yield return new WaitForSeconds(0.1f);
                ((Camera) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(Camera))).enabled = false;
                this.firstTime = false;
            }
            if (swipe != 0)
            {
                Debug.Log(swipe);
            }
            if (swipe == 1)
            {
                this.currentScreen += 1;
                // Stepping past the last screen clamps currentScreen to Length - 1 and plays no
                // animation. Stepping below 1 is clamped the same way further down.
                if (this.currentScreen < this.screens.Length)
                {
                    this.StartCoroutine(this.showScreen(this.screens[this.currentScreen], 1));
                }
                else
                {
                    this.currentScreen = this.screens.Length - 1;
                }
            }
            if (swipe == -1)
            {
                this.currentScreen -= 1;
                if (this.currentScreen >= 1)
                {
                    this.StartCoroutine(this.showScreen(this.screens[this.currentScreen], -1));
                }
                else
                {
                    this.currentScreen = 1;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Waits one frame, then plays the click unless it is already playing. Next, it finds the
    /// smallest z among all screens, starting from 100, and places mScreen 0.1 below that. The
    /// newest screen therefore always has the lowest z. For example, if all screens are at 99, this
    /// one goes to 98.9 and the next to 98.8.
    /// </summary>
    public virtual IEnumerator showScreen(Transform mScreen, int side)
    {
        yield return null;

        if (!this.clickSound.isPlaying)
        {
            this.clickSound.Play();
        }

        float mTime = 0;
        float minZ = 100;
        Transform[] screenList = this.screens;
        for (int i = 0; i < screenList.Length; i++)
        {
            if (!(screenList[i].transform.localPosition.z >= minZ))
            {
                minZ = screenList[i].transform.localPosition.z;
            }
        }
        Vector3 position = mScreen.transform.localPosition;
        position.z = minZ - 0.1f;
        mScreen.transform.localPosition = position;
        if (side == 1)
        {
            position = mScreen.localPosition;
            position.x = 6f;
            mScreen.localPosition = position;
            // Slides in from x = 6 toward -0.01 by lerping with a factor of deltaTime × 10. The
            // slide stops after 1 s or once x reaches 0.01, then snaps to exactly 0. The left-side
            // branch below mirrors this from -6.
            while (!(mTime >= 1) && mScreen.localPosition.x > 0.01f)
            {
                float newX = Mathf.Lerp(mScreen.localPosition.x, -0.01f, Time.deltaTime * 10);
                position = mScreen.localPosition;
                position.x = newX;
                mScreen.localPosition = position;
                mTime += Time.deltaTime;
                yield return null;
            }
            position = mScreen.localPosition;
            position.x = 0f;
            mScreen.localPosition = position;
        }
        if (side == -1)
        {
            position = mScreen.localPosition;
            position.x = -6f;
            mScreen.localPosition = position;
            while (!(mTime >= 1) && mScreen.localPosition.x < -0.01f)
            {
                float newX = Mathf.Lerp(mScreen.localPosition.x, 0.01f, Time.deltaTime * 10);
                position = mScreen.localPosition;
                position.x = newX;
                mScreen.localPosition = position;
                mTime += Time.deltaTime;
                yield return null;
            }
            position = mScreen.localPosition;
            position.x = 0f;
            mScreen.localPosition = position;
        }
    }

    /// <summary>
    /// Sets timeScale to 1, starts the fade to black and the music stop, and waits until the fade
    /// reports isBlack before loading the level.
    /// </summary>
    public virtual IEnumerator playScene(string mLevelName)
    {
        Time.timeScale = 1;
        this.StartCoroutine(this.mTrans.NormalToBlack());
        this.StartCoroutine(GameGlobal.GetInstance().mMusic.Stop());
        while (!this.mTrans.isBlack)
        {
            yield return null;
        }
        Application.LoadLevel(mLevelName);
    }

    public virtual void Update()
    {
        int touchCount = Input.touchCount;
        // With no touches, tracking is dropped, so the next touch on the collider can be captured.
        if (touchCount == 0)
        {
            this.resetJoy();
            this.mFinger = -1;
        }
        else
        {
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Ray ray = this.cam2d.ScreenPointToRay(touch.position);
                RaycastHit hit;
                if (this.mFinger == touch.fingerId)
                {
                    // A tracked touch is released when held longer than 0.5 s or when it ends or
                    // is cancelled. isReady then hands the drag to getInput.
                    if ((this.totalTime > 0.5f || touch.phase == TouchPhase.Ended) || touch.phase == TouchPhase.Canceled)
                    {
                        this.mFinger = -1;
                        this.resetJoy();
                        this.isReady = true;
                        break;
                    }
                }
                // Only a touch that hits the collider is captured. Its doubled local hit point
                // becomes both the start and the last position, and its drag time restarts.
                if (this.mFinger == -1 && this.mCollider.Raycast(ray, out hit, 100f))
                {
                    this.firstXPos = this.lastXPos = this.transform.InverseTransformPoint(hit.point).x * 2;
                    this.firstYPos = this.lastYPos = this.transform.InverseTransformPoint(hit.point).y * 2;
                    this.totalTime = 0;
                    this.isReady = false;
                    this.mFinger = touch.fingerId;
                    break;
                }
                if (this.mFinger == touch.fingerId && this.mCollider.Raycast(ray, out hit, 100f))
                {
                    this.normalTouch(hit);
                }
            }
        }
    }

    /// <summary>
    /// Records the latest doubled local hit point as lastXPos and lastYPos, and adds this frame's
    /// time to totalTime.
    /// </summary>
    public virtual void normalTouch(RaycastHit hit)
    {
        this.x = this.transform.InverseTransformPoint(hit.point).x * 2;
        this.y = this.transform.InverseTransformPoint(hit.point).y * 2;
        this.lastXPos = this.x;
        this.lastYPos = this.y;
        this.totalTime += Time.deltaTime;
    }

    public virtual void resetJoy()
    {

    }

    /// <summary>
    /// A drag that ends left of where it began, or does not move at all, returns 1 (next screen). A
    /// drag to the right returns -1. For example, first 2 and last -1 gives delta -3, so the result
    /// is 1. Keys are checked afterwards and override the touch result; A and D also override the
    /// arrow keys.
    /// </summary>
    public virtual int getInput()
    {
        int result = 0;
        if (this.isReady)
        {
            this.isReady = false;
            float delta = this.lastXPos - this.firstXPos;
            if (!(delta <= 0))
            {
                result = -1;
            }
            else
            {
                result = 1;
            }
        }

        if (Input.GetKeyDown("left"))
            result = -1;
        else if (Input.GetKeyDown("right"))
            result = 1;

        if (Input.GetKeyDown("a"))
            result = -1;
        else if (Input.GetKeyDown("d"))
            result = 1;

        return result;
    }

    public virtual void Main()
    {

    }
}
