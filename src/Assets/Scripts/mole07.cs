// mole07: one of the mole_07a/b/c trio; a hit only marks success, moleManager.showMole07 calls good() when a, b, c were hit in order.
using UnityEngine;
using System.Collections;

public class mole07 : moleGeneric {

	public bool success;
	
	public override void Start () {
		base.Start();
		
		StartCoroutine(checkTouchInput());
		
	}

	public override void Update () {
		//check for max height reached
		if(state == 0){
			if(!mCollider.enabled){
				if(transform.position.y >= -0.5f){
					mCollider.enabled = true;
				}
			} 
			
			if(mCollider.enabled == true) {
				if(transform.position.y < -0.5f){
					mCollider.enabled = false;
					state = -1;
				}
			}
		}
	}
	
	public override IEnumerator checkTouchInput(){
		while(sManager.totalTime > 0){
			
			if(mCollider.enabled){	
			
				if(state <= 0){
					if (!Input.GetMouseButtonUp(0) && Input.GetMouseButtonDown(0)) {
						Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit = new RaycastHit();
						
						if (mCollider.Raycast (ray, out hit, 100f)) {
							
							numTouches ++;
							if(Random.value <= 0.5f){
								hit02.Play();
							} else {
								hit01.Play();
							}
							mAnim.CrossFade("HIT",0.1f);
						}
					}
				}
			}
			StartCoroutine(checkTouch());
			
			yield return null;
		}	
	}
	
	public override IEnumerator checkTouch () {
		//stays up (state 0) so it still counts as gone when it goes down unrewarded
		if(state == 0 && numTouches >= 1){
			success = true;
		}
		yield return null;
	}
	
	public virtual IEnumerator good () {
		state = 100; 
		mCollider.enabled = false;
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
}
