/*
 * Turns a touch on this object's collider into stick values x and y, each from -1 to 1, and moves
 * the knob transform movableTrans to match. A touch that starts on the collider is claimed by its
 * finger id, and later frames read that finger's hit point. Lifting the finger, or having no
 * touches at all, lets x and y fall back toward zero through resetJoy.
 */
using UnityEngine;
using System;
[Serializable]
public class JoyInput : MonoBehaviour{
	public Camera cam2d;
	public float x;
	public float y;
	public Transform movableTrans;
	private Collider mCollider;
	private int mFinger;
	public float increaseValue;
	private float initRendx;
	private float initRendy;

	public JoyInput (){
		// -1 means no finger owns the stick.
		mFinger = -1;
		increaseValue = 10;
	}

	public virtual void Start() {
		mCollider = collider;
		initRendx = 0;
		initRendy = 0;
	}
	
	public virtual void Update() {
		int tCount = Input.touchCount;
		if (tCount == 0){
			resetJoy();
			movableTrans.renderer.enabled = false;
			mFinger = -1;
		}
		else{
			for (int i = 0; i < tCount; i++){
				Touch mTouch = Input.GetTouch(i);
				// When the owning finger lifts off, the stick resets and scanning stops for this
				// frame.
				if ((mFinger == mTouch.fingerId)){
					if (mTouch.phase == TouchPhase.Ended || mTouch.phase == TouchPhase.Canceled){
						mFinger = -1;
						resetJoy();
						break;
					}
				}
				if (((mFinger == -1)||(mFinger == mTouch.fingerId))){
					Ray r = cam2d.ScreenPointToRay(mTouch.position);
					RaycastHit hit;
					if (mCollider.Raycast(r, out hit, 100.0F)){
						// The frame a finger is claimed only records its id; values change from
						// the next frame.
						if ((mFinger == -1)){
							mFinger = mTouch.fingerId;
							break;
						}
						// Local x is mirrored, and both axes are scaled by 3, so a hit a third of
						// a unit from the centre already gives full deflection. For example, local
						// x of -0.2 gives x = 0.6.
						Vector3 mytouch = (gameObject.transform.InverseTransformPoint(hit.point));
						float xTmp = mytouch.x*-1;
						float yTmp = mytouch.y;
						if ((((xTmp > 0)&&(x < 0))||((xTmp < 0)&&(x > 0)))){
							x = 0;
						}
						if ((((yTmp > 0)&&(y < 0))||((yTmp < 0)&&(y > 0)))){
							y = 0;
						}
						x = xTmp*3;
						y = yTmp*3;
						if ((x > 1)){
							x = 1;
						}
						if ((x < -1)){
							x = -1;
						}
						if ((y > 1)){
							y = 1;
						}
						if ((y < -1)){
							y = -1;
						}
						movableTrans.renderer.enabled = true;
						// The knob sits at 0.4 times the stick value, with x mirrored. Beyond 0.4
						// from the centre (squared 0.16), it is pulled onto a circle of radius
						// 0.44. For example, x = y = 1 gives (-0.4, 0.4) with squared length 0.32,
						// so the knob ends near (-0.31, 0.31).
						float xTmpChanged = (float) (x*-0.4);
						float yTmpChanged = (float) (y*0.4);
						Vector2 pos = new Vector2();
						pos.x = xTmpChanged;
						pos.y = yTmpChanged;
						Vector3 localPos = movableTrans.localPosition;
						localPos.x = xTmpChanged;
						movableTrans.localPosition = localPos;
						localPos = movableTrans.localPosition;
						localPos.y = yTmpChanged;
						movableTrans.localPosition = localPos;
						if ((pos.sqrMagnitude > 0.16F)){
							pos.Normalize();
							pos *= 0.44F;
							localPos = movableTrans.localPosition;
							localPos.x = pos.x;
							movableTrans.localPosition = localPos;
							localPos = movableTrans.localPosition;
							localPos.y = pos.y;
							movableTrans.localPosition = localPos;
						}
					}
					else{
						// The owning finger sliding off the collider keeps its last value; only an
						// unclaimed stick is reset and hidden.
						if (mFinger == mTouch.fingerId){
							continue;
						}
						resetJoy();
						movableTrans.renderer.enabled = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each call moves x and y toward zero by deltaTime times twice increaseValue, without crossing
	/// zero. With the default of 10 and a 0.02 s frame, x = 1 becomes 0.6.
	/// </summary>
	public virtual void  resetJoy (){
		if ((x > 0)){
			x -= Time.deltaTime*increaseValue*2;
			if ((x < 0)){
				x = 0;
			}
		}
		else{
			if ((x < 0)){
				x += Time.deltaTime*increaseValue*2;
				if ((x > 0)){
					x = 0;
				}
			}
		}
		if ((y > 0)){
			y -= Time.deltaTime*increaseValue*2;
			if ((y < 0)){
				y = 0;
			}
		}
		else{
			if ((y < 0)){
				y += Time.deltaTime*increaseValue*2;
				if ((y > 0)){
					y = 0;
				}
			}
		}
	}
}
