/*
 * Detects short taps on XP reward objects seen through the child camera and starts their
 * collection. Update runs showMenu every frame, which tracks press, hold time and release across
 * frames in shared fields. A press on a reward records it and parks the shared popup level at 999.
 * A quick release on the same reward then disables its collider and starts its clickOnMeNow
 * coroutine, and normalPopUpLevel restores the saved level after 0.7 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
    public class ClickObjectReward : MonoBehaviour {
	Camera mCam;
		protected GameProgress gProgress;
		MoveObject mObject;
		/// <summary>
		/// -1 idle, 0 pressed on a reward, 1 tap confirmed and awaiting collection at the end of
		/// showMenu.
		/// </summary>
		float clickState = -1;
		float mTime;

		Vector2 touchPos;

		XP_Reward mXP;

		/// <summary>
		/// Popup level saved at press time so normalPopUpLevel can restore it.
		/// </summary>
		int lastPopUpLevel;

		

		public virtual void  Start (){

			gProgress = GameGlobal.GetInstance ().gameProgress;
			mObject = GameObject.FindGameObjectWithTag ("CamMove").GetComponent (typeof(MoveObject)) as MoveObject;
			mCam = transform.GetChild (0).GetComponent (typeof(Camera)) as Camera;
			mXP = null;

		}

		
		public virtual void  Update (){

				showMenu();

		}

		public virtual	IEnumerator normalPopUpLevel(){
			yield return new WaitForSeconds(0.7f);
			// Restores only if nothing has replaced the 999 placeholder in the meantime.
			if(gProgress.currentPopUpLevel == 999)
			{
				Debug.Log ("devolver popUpLevel "+lastPopUpLevel);
				gProgress.currentPopUpLevel = lastPopUpLevel;
			}
		}

		public virtual	void  showMenu (){

			// Raycasts hit only layer 11, and the XP_Reward is looked up on the hit collider's
			// parent.
			int layer = 1 << 11;
			if(!mCam.enabled)
				return;

				
			if (mObject.inEditMode == true)
				return;
			if (mObject.inInfoMode == true)
				return;
			if(Input.touchCount > 1)
				return;

			if(Input.GetMouseButtonUp(0)){
				Ray touch = mCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hit = Physics.RaycastAll(touch, 100, layer);

				for(int i=0; i<hit.Length; i++){
					
					if(hit[i].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)) as XP_Reward && clickState == 0
					   && mTime < 0.3f && mXP == hit[i].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)) as XP_Reward){
						
						
						// Squared compare: a release 150 px away gives 22500 < 40000 and counts,
						// while 250 px (62500) does not.
						if((touchPos - (Vector2)Input.mousePosition).sqrMagnitude < 200*200
						    && lastPopUpLevel >= 0 && lastPopUpLevel <= 1 && gProgress.currentPopUpLevel == 999){
							clickState = 1;	
						}
				}
			}


				StartCoroutine(normalPopUpLevel());

			}else if(Input.GetMouseButtonDown(0)){
				
				
				Ray touch = mCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hit = Physics.RaycastAll(touch, 100, layer);
				for(int i=0; i<hit.Length; i++){
					
					if(hit[i].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)) as XP_Reward){
						mTime = 0;
						clickState = 0;
						mXP = hit[i].collider.transform.parent.gameObject.GetComponent(typeof(XP_Reward)) as XP_Reward;
						touchPos = Input.mousePosition;
						Debug.Log("currentoPopUpLevel "+gProgress.currentPopUpLevel);
				// Only a level below 999 is saved, so a second press while parked doesn't
				// overwrite the saved value with 999.
				if(gProgress.currentPopUpLevel != 999 && gProgress.currentPopUpLevel < 999)
				{
					lastPopUpLevel = gProgress.currentPopUpLevel;
					gProgress.currentPopUpLevel = 999;
					StartCoroutine(normalPopUpLevel());
				}
					}
				}
				
			}else if(Input.GetMouseButton(0)){
					mTime += Time.deltaTime;
				
			}else{
				
				clickState = -1;
				mTime = 0;
			}


			if(clickState == 1){
				clickState = -1;
				mXP.mCollider.enabled = false;
				
				StartCoroutine(mXP.clickOnMeNow());
				mXP = null;
			}

		}
		public virtual	void findOtherXP(Vector3 center){
			
			
			// Radius 10 on layer 11, and every reward found except mXP is collected.
			Collider[] hitColliders = Physics.OverlapSphere(center, 10, 1<<11);
			for(int i=0; i< hitColliders.Length; i++){
				if(hitColliders[i].transform.parent.gameObject != mXP.gameObject)
					StartCoroutine((hitColliders[i].transform.parent.gameObject.GetComponent(typeof(XP_Reward)) as XP_Reward).clickOnMeNow());
			}
		}

	public virtual	IEnumerator unShowText(Transform _mText){
		
		
		
		yield return new WaitForSeconds(1);
		
		
		float mTime = 0;
		while(mTime < 1){
			// Each frame the scale moves a fraction deltaTime*10 toward zero, for about one
			// second.
			_mText.localScale = Vector3.Lerp(_mText.localScale, Vector3.zero , Time.deltaTime*10);
			mTime += Time.deltaTime;
			
			
			yield return null;
		}
	
	}
	public virtual	IEnumerator autoDestroy(GameObject _mObject){
		yield return new WaitForSeconds(2);
		Destroy(_mObject);
		
	}
}
