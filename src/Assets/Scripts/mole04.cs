/*
 * A single-tap mole on a 1.5 s timer. mTime counts up from Start. Once it passes 1.5 s while still
 * untapped, the mole is hidden and made untouchable. It then fails as soon as its position drops
 * below y = -0.5. Tapping before the timer runs out scores a star as in mole01, with HIT blending
 * back to Idle.
 */
using UnityEngine;
using System.Collections;

public class mole04 : moleGeneric {

	public Animation finger01;
	
	//time to hide mole
	private float mTime;
	
	public override void Start () {
		base.Start();
		
		StartCoroutine(ShowFingers());
		
		StartCoroutine(checkTouchInput());
		
	}

	public override void Update () {
		// mTime only grows, so once it passes 1.5 the timer branch is taken on the first frame
		// state is 0.
		mTime += Time.deltaTime;
		//check for max time reached
		if(state == 0){
			// For example, at 60 fps mTime passes 1.5 after about 91 frames, and an untapped mole
			// is then hidden and moved to state -2.
			if(mTime > 1.5f){
				mRenderer.enabled = false;
				mCollider.enabled = false;
				state = -2;
			}
		
			// State is tested again because the timer branch above may just have set it to -2, and
			// the collider must not be re-enabled then.
			if(state == 0 && !mCollider.enabled){
				if(transform.position.y >= -0.5f){
					mCollider.enabled = true;
				}
			} 
		} 
		
		// A hidden mole waits in state -2 until it sinks below -0.5, then fails once and moves to
		// -1 so this branch does not repeat.
		if(state == -2) {
			if(transform.position.y < -0.5f){
				mCollider.enabled = false;
				state = -1;
				sManager.fail();
			}
		}
		
	}
	
	public override IEnumerator ShowFingers () {
		if(finger01) finger01["cameraTransitionIN"].normalizedTime = 1;
		if(finger01) finger01["cameraTransitionIN"].speed = 0.001f;
		if(finger01) finger01.Play();
		yield return new WaitForSeconds(0.6f);
		if(finger01) finger01["cameraTransitionIN"].normalizedTime = 1;
		if(finger01) finger01["cameraTransitionIN"].speed = -3;
		if(finger01) finger01.Play();
	}
	
	public override void Hit01Finger () {
		//hide fingers
		if(finger01) finger01["cameraTransitionIN"].normalizedTime = 0;
		if(finger01) finger01["cameraTransitionIN"].speed = 3;
		if(finger01) finger01.Play();
	}
	
	public override IEnumerator checkTouchInput(){
		while(sManager.totalTime > 0){
			
			if(mCollider.enabled){	
			
				if(state <= 0){
					if (!Input.GetMouseButtonUp(0) && Input.GetMouseButtonDown(0)) {
						Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit = new RaycastHit();
						RaycastHit hit2 = new RaycastHit();
						
						int layer_tier = 1 << 18;
						
						//finger has been touched before reaching its max height
						if (mCollider.Raycast (ray, out hit, 100f)) {
							
							numTouches ++;
							if(numTouches == 1) Hit01Finger();
							if(Random.value <= 0.5f){
								hit02.Play();
							} else {
								hit01.Play();
							}
							mAnim.CrossFade("HIT",0.1f);
							StartCoroutine(idlePosition());
						}
					}
				}
			}
			StartCoroutine(checkTouch());
			
			yield return null;
		}	
	}
	
	public override IEnumerator idlePosition () {
	yield return new WaitForSeconds(0.2f);
	mAnim.CrossFade("Idle",0.1f);
	}
	
		public override IEnumerator idlePosition02 () {
	yield return new WaitForSeconds(0.2f);
	// Crossfades the mAnim02 animation to Idle after 0.2 s, the same way idlePosition does for
	// mAnim.
	mAnim02.CrossFade("Idle",0.1f);
	}
	
	public override IEnumerator checkTouch () {
		if(state == 0 && numTouches >= 1){
			// Set before the yield so per-frame copies cannot score again, and so the 1.5 s timer
			// in Update no longer applies.
			state = 100; 
			mCollider.enabled = false;
			yield return new WaitForSeconds(0.2f);
			mRenderer.material = mTouchedMat;
			sManager.addStar();
			
			//move down engine
			( (molePlatform) transform.parent.parent.GetComponent(typeof(molePlatform))).canDown = true;
			
			//play particle
			mParticle.transform.parent = null;
			mParticle.Play();
			yield return new WaitForSeconds(0.1f);
			mParticle.Stop();			
		}
		yield return null;
	}
	public override void disableCollider(){
		//do nothing
		return;
	}
}
