/*
 * Plays a particle effect when enabled, and when something enters its trigger plays the HayEnd
 * animation and fires the particles again a quarter second later.
 */
using UnityEngine;
using System.Collections;

public class hayEnd : MonoBehaviour {

	public Animator mAnim;
	public ParticleSystem mParticle;
	
	public void OnEnable(){
		
		mParticle.Play();
		
	}
	
	public void OnTriggerEnter(Collider other){
		
		Debug.Log("ENTRO EN EL FINAL");

		StartCoroutine(StartEffect());

	}
	
	public IEnumerator StartEffect(){
		
		mAnim.Play("HayEnd");
		
		yield return new WaitForSeconds(0.25f);
		
		mParticle.Play();
		
	}
	
}
