/*
 * Pans and zooms the game camera by steering a separate target transform that this object follows
 * each frame. Update calls moveCam while shouldMove is set. moveCam eases the position toward
 * target and applies touchGesture's zoom value to zoomChild. It then lets translateCam (mouse) or
 * translateCamTouch (single finger) move the target by dragging over groundCollider, and finally
 * clamps the target to a rectangle that grows as the view zooms in. Drag state lives in lastX,
 * lastZ, dontMove and mTouchID, while acumulatedZoom both limits zoom and scales pan speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MoveCamera : MonoBehaviour
{
    private Vector3 dirMove;
    private touchGesture touchG;
    private Vector3 forward;
    private Vector3 right;
    protected GameProgress gProgress;
    public Transform zoomChild;
    private Vector3 desired;
    /// <summary>
    /// Reference zoom of 100; acumulatedZoom divided by this scales pan and zoom steps.
    /// </summary>
    private float initAcumulatedZoom;
    /// <summary>
    /// Current zoom amount, kept strictly between 60 and 110; it drops as zoomChild moves further
    /// along its forward axis.
    /// </summary>
    public float acumulatedZoom;
    private int disabled;
    public Camera myCam;
    public bool shouldMove;
    private float mTime;
    private Camera mCam;
    public Collider groundCollider;
    private float lastX;
    private float lastZ;
    private float lastXmove;
    private float lastZmove;
    private int mTouchID;
    /// <summary>
    /// Private and only ever set to true, so after the first touch all panning goes through
    /// translateCamTouch.
    /// </summary>
    private bool isTouch;
    private float touchTime;
    private float unTouchTime;
    public Transform target;
    private bool dontMove;
    /// <summary>
    /// Pan speed factor applied to every drag step.
    /// </summary>
    public float multipler;
    
    // Constructor
    public MoveCamera()
    {
        this.initAcumulatedZoom = 100f;
        this.acumulatedZoom = 100f;
        this.disabled = 1;
        this.shouldMove = true;
        this.multipler = 1f;
    }
    
    // Start method
    public virtual void Start()
    {
        this.acumulatedZoom = this.initAcumulatedZoom;
        this.touchG = (touchGesture)this.GetComponent(typeof(touchGesture));
        this.forward = this.transform.forward;
        this.right = this.transform.right;
        this.gProgress = GameGlobal.GetInstance().gameProgress;
        // Detaching the target keeps its world position fixed when this object moves, so the
        // follow lerp in moveCam has a still goal.
        this.target.parent = null;
        this.mCam = this.myCam;
    }
    
    // Update method
    public virtual void Update()
    {
        if (Input.touchCount > 0) isTouch = true;
        
        if (shouldMove)
        {
            moveCam();
        }
    }
    
    // ZoomMax coroutine
    public virtual IEnumerator ZoomMax()
    {
        // Forces touchGesture's zoom to 1000 every frame until acumulatedZoom is 80 or less; at 60
        // fps each step is about 1.67, so from 100 this takes about 12 frames.
        while (this.acumulatedZoom > 80f)
        {
            this.touchG.zoom = 1000;
            yield return null;
        }
    }
    
    // moveCam method
    public virtual void moveCam()
    {
        // At 60 fps this covers about a sixth of the remaining distance to the target each frame.
        this.transform.position = Vector3.Lerp(this.transform.position, this.target.position, 10f * Time.deltaTime);
        
        // During a pop-up, the target is pinned to the current position, and dontMove forces a new
        // press before dragging resumes.
        if (this.gProgress.currentPopUpLevel > 1)
        {
            this.target.position = this.transform.position;
            this.dontMove = true;
            return;
        }
        
        if (!this.myCam.enabled) return;
        this.disabled = 1;
        
        // Zoom handling
        if (this.touchG.zoom != 0)
        {
            // The step is 0.1 of touchG.zoom per second, capped at 2 either way per frame; zoom
            // 500 at a deltaTime of 0.02 gives 1.
            float _zoom = Time.deltaTime * 0.1f * this.touchG.zoom;
            if (_zoom > 2f) _zoom = 2f;
            if (_zoom < -2f) _zoom = -2f;
            
            // The whole step is skipped if it would take acumulatedZoom to 110 or more, or to 60
            // or less.
            if ((!(this.acumulatedZoom - _zoom >= 110f)) &&
                (!(this.acumulatedZoom - _zoom <= 60f)))
            {
                // The step is scaled by acumulatedZoom/100, so steps shrink as acumulatedZoom
                // falls.
                this.zoomChild.position = this.zoomChild.position + this.zoomChild.forward * _zoom * (this.acumulatedZoom / this.initAcumulatedZoom);
                this.acumulatedZoom -= _zoom;
                this.dirMove = Vector2.zero;
            }
        }
        
        // Translation handling
        if (!this.isTouch)
            translateCam();
        else
            translateCamTouch();
        
        // Camera positioning
        float pl = 110f;
        // height runs from 0 at acumulatedZoom 110 to 50 at 60 and widens every bound; at 100 it
        // is 10, giving x within -105 to 65 and z within -84 to 5.
        float height = pl - this.acumulatedZoom;
        
        // Boundary clamping
        if ((target.position.x >= -95 - height) == false)
        {
            // Clamping edits the target rather than the camera, so the camera eases back inside
            // instead of snapping.
            Vector3 _pos = target.position;
            _pos.x = -95 - height;
            this.target.position = _pos;
        }
        if ((target.position.x <= 55 + height) == false)
        {
            Vector3 _pos = target.position;
            _pos.x = 55 + height;
            this.target.position = _pos;
        }
        if ((target.position.z >= -74 - height) == false)
        {
            Vector3 _pos = target.position;
            _pos.z = -74 - height;
            this.target.position = _pos;
        }
        if ((target.position.z <= -5 + height) == false)
        {
            Vector3 _pos = target.position;
            _pos.z = -5 + height;
            this.target.position = _pos;
        }
    }
    
    // translateCam method
    public virtual void translateCam()
    {
        // A press records the ground point under the cursor as the drag origin; ground local
        // coordinates are scaled by 100, so the thresholds below are in those units.
        if (Input.GetMouseButtonDown(0) && Input.touchCount < 2)
        {
            var ray = this.mCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit = default(RaycastHit);
            
            if (groundCollider.Raycast(ray, out _hit, 200f))
            {
                float _myDesiredX = groundCollider.transform.InverseTransformPoint(_hit.point).x * 100f;
                float _myDesiredZ = groundCollider.transform.InverseTransformPoint(_hit.point).z * 100f;
                
                this.lastX = _myDesiredX;
                this.lastZ = _myDesiredZ;
                this.dontMove = false;
            }
        }
        else if (Input.GetMouseButton(0) && Input.touchCount < 2)
        {
            var ray = this.mCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit = default(RaycastHit);
            
            if (!this.dontMove)
            {
                if (groundCollider.Raycast(ray, out _hit, 200f))
                {
                    float _myDesiredX = groundCollider.transform.InverseTransformPoint(_hit.point).x * 100f;
                    float _myDesiredZ = groundCollider.transform.InverseTransformPoint(_hit.point).z * 100f;
                    
                    // Changes of 0.2 or less are ignored on each axis. Larger ones move the target
                    // against the drag along the camera's right or forward, scaled by multipler
                    // and zoom; local x going from 0.10 to 0.13 gives 3, which moves the target 3
                    // units along -right at zoom 100.
                    if (!(Mathf.Abs(_myDesiredX - this.lastX) <= 0.2f))
                    {
                        this.target.position = this.target.position + this.transform.right * (_myDesiredX - this.lastX) * this.multipler * (this.acumulatedZoom / this.initAcumulatedZoom) * -1;
                    }
                    if (!(Mathf.Abs(_myDesiredZ - this.lastZ) <= 0.2f))
                    {
                        this.target.position = this.target.position + this.transform.forward * (_myDesiredZ - this.lastZ) * this.multipler * (this.acumulatedZoom / this.initAcumulatedZoom) * -1;
                    }
                    
                    // The origin updates every frame even when a step was ignored, so slow motion
                    // under the threshold never adds up.
                    this.lastX = _myDesiredX;
                    this.lastZ = _myDesiredZ;
                }
            }
        }
        else
        {
            // With the button up, dontMove is set only while a zoom value is present, so zooming
            // cancels the drag until a new press.
            if (this.touchG.zoom == 0) return;
            this.dontMove = true;
        }
    }
    
    // translateCamTouch method
    public virtual void translateCamTouch()
    {
        // A new single touch sets the drag origin and remembers its finger, then returns without
        // moving the target that frame; a miss on the ground leaves dontMove as it was.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                var ray = this.mCam.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit _hit = default(RaycastHit);
                
                this.mTouchID = Input.GetTouch(0).fingerId;
                this.touchTime = 0f;
                
                if (groundCollider.Raycast(ray, out _hit, 200f))
                {
                    float _myDesiredX = groundCollider.transform.InverseTransformPoint(_hit.point).x * 100f;
                    float _myDesiredZ = groundCollider.transform.InverseTransformPoint(_hit.point).z * 100f;
                    
                    this.lastX = _myDesiredX;
                    this.lastZ = _myDesiredZ;
                    this.dontMove = false;
                }
                return;
            }
        }
        
        if (!this.dontMove)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).fingerId == this.mTouchID)
                {
                    var ray = this.mCam.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit _hit = default(RaycastHit);
                    
                    if (groundCollider.Raycast(ray, out _hit, 200f))
                    {
                        float _myDesiredX = groundCollider.transform.InverseTransformPoint(_hit.point).x * 100f;
                        float _myDesiredZ = groundCollider.transform.InverseTransformPoint(_hit.point).z * 100f;
                        
                        // Same drag step as translateCam, but with a 0.5 threshold.
                        if (!(Mathf.Abs(_myDesiredX - this.lastX) <= 0.5f))
                        {
                            this.target.position = this.target.position + this.transform.right * (_myDesiredX - this.lastX) * this.multipler * (this.acumulatedZoom / this.initAcumulatedZoom) * -1;
                        }
                        if (!(Mathf.Abs(_myDesiredZ - this.lastZ) <= 0.5f))
                        {
                            this.target.position = this.target.position + this.transform.forward * (_myDesiredZ - this.lastZ) * this.multipler * (this.acumulatedZoom / this.initAcumulatedZoom) * -1;
                        }
                        
                        this.lastX = _myDesiredX;
                        this.lastZ = _myDesiredZ;
                    }
                    // Returns for the tracked finger whether or not the ground was hit.
                    return;
                }
            }
        }
        
        // Reached with no touch, two or more touches, another finger, or dragging blocked; the
        // drag ends until a fresh single touch begins.
        this.mTouchID = -1;
        this.dontMove = true;
    }
}
