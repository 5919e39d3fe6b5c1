// moleGeneric: base of the whack-a-mole moles (mole01..mole04, mole07); finds the manager, camera and collider the moles are hit through.
using UnityEngine;
using System.Collections;

[System.Serializable]
public class moleGeneric : MonoBehaviour {

	//0 up, 100 hit, -1 gone down, -2 hidden
	public int state;
	
	public int numTouches;
	
	public moleManager sManager;
	public Camera mCam;
	public Collider mCollider;
	public Renderer mRenderer;
	
	public Material mTouchedMat;
	public ParticleSystem mParticle;
	public Animation mAnim;
	public Animation mAnim02;
	public AudioSource hit01;
	public AudioSource hit02;
	
	public virtual void Start () {
		sManager = (moleManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(moleManager));
		mCam = Camera.mainCamera;
		mRenderer = renderer;
		
		//enabled again once the mole is up
		mCollider = collider;
		mCollider.enabled = false;
	}

	public virtual void Update () {
	}
	
	public virtual IEnumerator ShowFingers () {
		yield break;
	}
	
	public virtual void Hit01Finger () {
	}
	
	public virtual void Hit02Finger () {
	}
	
	public virtual IEnumerator checkTouchInput () {
		yield break;
	}
	
	public virtual IEnumerator idlePosition () {
		yield break;
	}
	
	public virtual IEnumerator idlePosition02 () {
		yield break;
	}
	
	public virtual IEnumerator checkTouch () {
		yield break;
	}
	
	public virtual void disableCollider () {
		mCollider.enabled = false;
	}
}
