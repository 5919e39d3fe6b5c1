/*
 * Turns touch and mouse input into two public values, zoom and move. Update drives zoom: a
 * two-finger pinch changes it, or the scroll wheel when nothing touches the screen, and resetZoom
 * then decays it toward zero. MoveTouch and MoveMouse follow one pointer at a time through
 * mTouchID, where 250 means the mouse and -1 means none. They report its per-frame pixel delta in
 * move.
 */
using UnityEngine;
        
[System.Serializable]
public class touchGesture : MonoBehaviour
{
    public float zoom;
    
    public Vector2 move;
    
    float absDist;
    
    float prevDist;
    
    float relDist;
    
    int mTouchID;
    
    int skip;
    
    Vector2 absMove;
    
    Vector2 prevMove;
    
    Vector2 relMove;
    
    bool isTouch;
    
    Camera mCam;
    
    void  Awake (){
    }
    
    // Use this for initialization
    void  Start (){
        mCam = Camera.mainCamera;
    }
    
    // Update is called once per frame
    void  Update (){
        // check the mobile
        if(Input.touchCount > 0)
            isTouch = true;
        else isTouch = false;
        
        Zoom();
        ZoomMouse();
        // resetZoom runs after both setters, so a zoom value begins to decay in the same frame it
        // is set.
        resetZoom();
    }
    
    void  Zoom (){
        if(Input.GetAxis("Mouse ScrollWheel") != 0)
            return;
        
        if(Input.touchCount == 2)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                // This is a squared distance. Fingers moving from 100 to 110 px apart give 12100 −
                // 10000 = 2100, so zoom is 210.
                absDist = (Input.GetTouch(0).position - Input.GetTouch(1).position).sqrMagnitude;
            
                relDist = absDist - prevDist;
                
                // On the first moved frame of a pinch prevDist is 0. That frame only records the
                // distance, so zoom does not jump by the whole finger spread.
                if(absDist != 0 && prevDist != 0)
                    zoom = relDist * 0.1f;
                else
                    resetZoom();
                
                prevDist = absDist;                             
            }
        }
        else
        {  
            // Clearing these makes the next two-finger pinch start fresh.
            prevDist = 0;
            absDist = 0;
            relDist = 0;    
        }
    }
    
    void  ZoomMouse (){
        if(Input.touchCount != 0)
            return;
        
        float mAxis = Input.GetAxis("Mouse ScrollWheel");
        
        if(mAxis != 0)
            zoom = mAxis * 10000;   
    }
    
    public void  resetZoom (){
        // Above 10, zoom is lerped toward 0 by deltaTime×10. At 60 fps the factor is about 0.167,
        // so 300 becomes about 250. At 10 or below it snaps to 0.
        if(Mathf.Abs(zoom) > 10)
            zoom = Mathf.Lerp(zoom, 0, Time.deltaTime * 10);
        else
            zoom = 0;
    }
    
    void  MoveTouch (){
        // Mouse dragging without touches is left to MoveMouse.
        if(Input.GetMouseButton(0) && Input.touchCount == 0)
            return;
            
        if(Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Later frames report movement only while the same finger stays down. Any other
                // finger id clears mTouchID and move.
                mTouchID = Input.GetTouch(0).fingerId;
                
                zoom = 0;
                
                absMove = Input.GetTouch(0).position;
                
                prevMove = absMove;
            }
            else if(Input.GetTouch(0).fingerId == mTouchID)
            {
                absMove = Input.GetTouch(0).position;
                
                relMove = absMove - prevMove;
                
                if(relMove.sqrMagnitude > 0)
                {
                    move = relMove;
                    skip = 0;
                }
                else
                {
                    // move keeps the last nonzero delta through short pauses and is zeroed only
                    // after more than 10 still frames in a row.
                    skip++;
                    if(skip > 10)
                        move = Vector2.zero;
                }
                
                prevMove = absMove;
            }
            else
            {
                mTouchID = -1;
                
                move = new Vector2(0, 0);
            }
        }
        else
        {
            mTouchID = -1;
            
            move = new Vector2(0, 0);
        }
    }
    
    void  MoveMouse (){
        if(Input.touchCount > 0)
            return;
            
        if(Input.GetMouseButtonDown(0))
        {
            // 250 marks the mouse as the tracked pointer, so holding the button only counts after
            // a press seen here.
            mTouchID = 250;
                
            zoom = 0;
            
            absMove = Input.mousePosition;
            
            prevMove = absMove;
            
        }
        else if(Input.GetMouseButton(0) && mTouchID == 250)
        {
            absMove = Input.mousePosition;
                
            relMove = absMove - prevMove;
            
            if(relMove.sqrMagnitude > 0)
            {
                move = relMove;
                skip = 0;
            }
            else
            {
                skip++;
                if(skip > 10)
                    move = Vector2.zero;
            }
            
            prevMove = absMove;
        }
        else
        {
            mTouchID = -1;
            
            move = new Vector2(0, 0);
        }
    }
    
    void  resetMove (){
        // This only advances the still-frame counter, which brings the zeroing of move in
        // MoveTouch and MoveMouse closer.
        skip++;
    }
}
