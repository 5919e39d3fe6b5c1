/*
 * Runs a screen fade with the "cameraTransitionIN" clip on mAnim, showing mRender and mCamera only
 * while the overlay may be visible. Normalized time 0 is the black end and 1 the clear end. Each
 * transition coroutine first sets breakCoroutine and waits two frames, so any loop already running
 * sees the flag and exits. It then clears the flag and runs its own steps, with isBlack reporting
 * the state for other code. Start holds the clip at black for one frame and, when autoPlay is set,
 * fades to normal.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TransNegro : MonoBehaviour {
		
	public Renderer mRender;
	public Animation mAnim;
	public Camera mCamera;
	public bool isBlack;
	public bool autoPlay = true;
	
	private bool breakCoroutine;
		
	public virtual IEnumerator Start () {	
		//			Para volver a transicionar de negro a normal 
		isBlack = true;
		// Speed 0 pins the clip at its first, black frame; Play applies it, and it is stopped
		// after one frame. mAnim, mRender and mCamera are used here without null checks.
		mAnim["cameraTransitionIN"].normalizedTime = 0;
		mAnim["cameraTransitionIN"].speed = 0;
		mAnim.Play();
		
		mRender.enabled = true;
		mCamera.enabled = true;
		yield return null;
		mAnim.Stop();
		if(autoPlay) StartCoroutine_Auto(BlackToNormal());
	}
	
	
	public virtual IEnumerator ForceBlack () {		
		
		// The two yields give a transition loop running in another coroutine one frame to see the
		// flag and quit before it is cleared.
		breakCoroutine = true;
		
		yield return null;
		yield return null;	
		
		breakCoroutine = false;
		
		//			Para forzar el estado a negro
		isBlack = true;
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 0;
		if(mAnim)mAnim["cameraTransitionIN"].speed = 0;
		if(mAnim)mAnim.Play();
		
		if(mRender)mRender.enabled = true;
		if(mCamera)mCamera.enabled = true;
		yield return null;
		
		if(mAnim)mAnim.Stop();
	}
	
	public virtual IEnumerator ForceWhite () {
				
		breakCoroutine = true;
		
		yield return null;
		yield return null;	
		
		breakCoroutine = false;
		
		//			Para forzar el estado a blanco
		isBlack = false;
		// Time 1 with speed 0 shows the clear end for one frame, and then the overlay renderer and
		// camera are switched off.
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 1;
		if(mAnim)mAnim["cameraTransitionIN"].speed = 0;
		if(mAnim)mAnim.Play();
		yield return null;
		
		if(mAnim)mAnim.Stop();
		if(mRender)mRender.enabled = false;
		if(mCamera)mCamera.enabled = false;
	}
	
	/// <summary>
	/// Plays forward from black and reports normal once the clip passes 0.9. It then waits 0.5 s
	/// before hiding the overlay.
	/// </summary>
	public virtual IEnumerator BlackToNormal () {		
		isBlack = true;
		
		breakCoroutine = true;
		
		yield return null;
		yield return null;	
		
		breakCoroutine = false;
		
		if(mAnim == null)yield break;
		
		//			Para volver a transicionar de negro a normal 
		isBlack = true;
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 0;
		if(mAnim)mAnim["cameraTransitionIN"].speed = 1;
		if(mAnim)mAnim.Play();
		
		mRender.enabled = true;
		mCamera.enabled = true;
		
		while(!breakCoroutine && mAnim && mAnim["cameraTransitionIN"].normalizedTime<0.9f)yield return null;
		
		if(breakCoroutine)yield break;
		
		if(mAnim == null)yield break;
		
		isBlack = false;
		float mTime = 0.5f;
		while(!breakCoroutine && mTime>0){
			mTime -= Time.deltaTime;
			yield return null;
		}
		
		// No break check after the 0.5 s wait, so an interrupted fade still hides the overlay
		// here.
		if(mRender)mRender.enabled = false;
		if(mCamera)mCamera.enabled = false;
	}
	
	/// <summary>
	/// Plays the clip backwards from clear to 0.1 and then waits 0.25 s. It then reports black,
	/// waits another 0.25 s, and leaves renderer and camera on so the screen stays covered.
	/// </summary>
	public virtual IEnumerator NormalToBlack () {	
		isBlack = false;
		
		breakCoroutine = true;
		
		yield return null;
		yield return null;	
		
		breakCoroutine = false;
		
		
		if(mAnim == null)yield break;
		
		isBlack = false;
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 1;
		if(mAnim)mAnim["cameraTransitionIN"].speed = -1;
		if(mAnim)mAnim.Play();
		
		if(mRender)mRender.enabled = true;
		if(mCamera)mCamera.enabled = true;
		
		while(!breakCoroutine && mAnim && mAnim["cameraTransitionIN"].normalizedTime>0.1f)yield return null;
		
		if(breakCoroutine)yield break;
		if(mAnim == null)yield break;	
		
		float mTime = 0.25f;
		while(!breakCoroutine && mTime>0){
			mTime -= Time.deltaTime;
			yield return null;
		}
		if(breakCoroutine)yield break;	
		
		isBlack = true;
		
		mTime = 0.25f;
		while(!breakCoroutine && mTime>0){
			mTime -= Time.deltaTime;
			yield return null;
		}
		if(breakCoroutine)yield break;	
		
		if(mRender)mRender.enabled = true;
		if(mCamera)mCamera.enabled = true;
	}
	
	/// <summary>
	/// Fades out as NormalToBlack does, pauses 0.2 s and fades back in as BlackToNormal does. After
	/// a final 0.25 s it hides the overlay and reports normal. Each stage ends early if another
	/// transition sets breakCoroutine.
	/// </summary>
	public virtual IEnumerator NormalToBlackToNormal () {	
		isBlack = false;
		
		breakCoroutine = true;
		
		yield return null;
		yield return null;	
		
		breakCoroutine = false;
		
		if(mAnim == null)yield break;
		
		isBlack = false;
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 1;
		if(mAnim)mAnim["cameraTransitionIN"].speed = -1;
		if(mAnim)mAnim.Play();
		
		if(mRender)mRender.enabled = true;
		if(mCamera)mCamera.enabled = true;
		
		while(!breakCoroutine && mAnim && mAnim["cameraTransitionIN"].normalizedTime>0.1f)yield return null;
		
		if(breakCoroutine)yield break;
		if(mAnim == null)yield break;	
		
		float mTime = 0.2f;
		while(!breakCoroutine && mTime>0){
			mTime -= Time.deltaTime;
			yield return null;
		}
		
		if(breakCoroutine)yield break;	
		
		
		isBlack = true;
		if(mAnim)mAnim["cameraTransitionIN"].normalizedTime = 0;
		if(mAnim)mAnim["cameraTransitionIN"].speed = 1;
		if(mAnim)mAnim.Play();

		while(!breakCoroutine && mAnim && mAnim["cameraTransitionIN"].normalizedTime<0.9f)yield return null;


		if(breakCoroutine)yield break;	
		
		if(mAnim == null)yield break;	
		
		mTime = 0.25f;
		while(!breakCoroutine && mTime>0){
			mTime -= Time.deltaTime;
			yield return null;
		}
		
		if(breakCoroutine)yield break;	
		
		
		
		if(mRender)mRender.enabled = false;
		if(mCamera)mCamera.enabled = false;
		isBlack = false;	
	}
	
		public virtual void Main () {
	}
}
