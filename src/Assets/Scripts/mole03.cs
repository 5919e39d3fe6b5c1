/*
 * A mole the player should not tap. Letting it sink untouched only marks it missed. A tap plays a
 * fail sound, swaps its material, lets the platform lower it and asks the in-game GUI to reduce
 * the remaining time; no star is added.
 */
using UnityEngine;
using System.Collections;

public class mole03 : moleGeneric {

	public AudioSource hitFail;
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
				// Unlike the other moles, there is no sManager.fail() here, so missing this mole
				// is harmless.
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
						RaycastHit hit2 = new RaycastHit();
						
						int layer_tier = 1 << 18;
						
						//finger has been touched before reaching its max height
						if (mCollider.Raycast (ray, out hit, 100f)) {
							
							numTouches ++;
							// Each tap while live plays hitFail; a single tap is enough to trigger
							// checkTouch's penalty.
							hitFail.Play();
						}
					}
				}
			}
			StartCoroutine(checkTouch());
			
			yield return null;
		}	
	}
	
	public override IEnumerator checkTouch () {
		if(state == 0 && numTouches >= 1){
			state = 100; 
			mCollider.enabled = false;
			mRenderer.material = mTouchedMat;
			
			//move down engine
			( (molePlatform) transform.parent.parent.GetComponent(typeof(molePlatform))).canDown = true;
			
			//play particle
			mParticle.transform.parent = null;
			mParticle.Play();
			
			( (GUIMoleIngame) GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(GUIMoleIngame))).ReduceTime();
		}
		yield return null;
	}
	public override void disableCollider(){
		//do nothing
		return;
	}
}
