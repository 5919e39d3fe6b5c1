/*
 * A star pickup for the flappy level, built on starts. Start finds the player controller and the
 * pickup sound, and the CarretaSM manager only once per instance through started. OnEnable makes
 * the star visible and collectable again at this object's origin. When the cart (layer 18) touches
 * a visible star while pickups are allowed, the count rises, the sound and a short fast particle
 * burst play, and unless inLoopStars is set the star graphic slides left at a fixed height for a
 * moment and is then unparented.
 */
using UnityEngine;
using System.Collections;

public class starts_flappy : starts {
	
	private flappyController mFlappy;
	
	public starts_flappy(){
	
	}
	
	public override void Start () {
		
		mFlappy = (flappyController) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(flappyController));
		
		sound_star_pick = (AudioSource)GameObject.Find("00Music2D/star_pick").GetComponent(typeof(AudioSource));
		
		if(started)
			return;
		
		mManager = (CarretaSM) GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(CarretaSM));
		started = true;
		Physics.IgnoreLayerCollision(18,18, true);
		
	}
	
	public override void OnEnable(){
		
		if(!started)
			Start();
		
		mRender.enabled = true;
		((Collider)GetComponent(typeof(Collider))).enabled = true;
		mParticle.Stop();
		
		// Reparents the graphic, which an earlier pickup may have detached.
		mRender.transform.parent = transform;
		mRender.transform.localPosition = Vector3.zero;
	}
	
	public override IEnumerator OnTriggerEnter(Collider other){
		
		if(mRender.enabled && other.gameObject.layer == 18 && mFlappy.canPickStars){
			
			mManager.startsCount++;
			
			sound_star_pick.Play();
			
			mRender.enabled = false;
			((Collider)GetComponent(typeof(Collider))).enabled = false;
			
			
			mParticle.Play();
			mParticle.playbackSpeed = 2;
			yield return new WaitForSeconds(0.1f);
			
			mParticle.Stop();
			
			if(!inLoopStars){
				
				// mTime starts at 25 frames' worth of deltaTime and grows by elapsed time until it
				// reaches 2, so the slide speeds up as it goes.
				float mTime = Time.deltaTime *25;
				float fixedY = mRender.transform.position.y;
				
				while(mTime < 2){
					
					Vector3 starLocal = mRender.transform.localPosition;
					starLocal.x  = mRender.transform.localPosition.x - Time.deltaTime * mTime * 50;
					mRender.transform.localPosition = starLocal;
					
					Vector3 starPosition = mRender.transform.position;
					starPosition.y  = fixedY;
					mRender.transform.position = starPosition;
					
					mTime += Time.deltaTime;
					yield return null;
				}
				
				mRender.transform.parent = null;
			}
		
		}
		
	}
}
