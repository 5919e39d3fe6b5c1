/*
 * Keeps the particles stopped until the mesh is visible to a camera, then plays them and, half a
 * second later, one of two sounds at even odds.
 */
using UnityEngine;
using System.Collections;

public class soundParticle : MonoBehaviour {
	
	public AudioSource mSound01;
	public AudioSource mSound02;
	
	public ParticleSystem mParticle;
	
	
	
	public Renderer mMesh;
	
	public  void Start(){
		
		mParticle.Stop();
		
	}
	
	public void Update(){
		
		// This runs again whenever the particles have stopped while the mesh is still visible.
		if(mMesh.isVisible && !mParticle.isPlaying){
		
			StartCoroutine( playSound() );
			mParticle.Play();
		
		}
		
	}
	
	public IEnumerator playSound(){
		
		yield return new WaitForSeconds(0.5f);
		
		if(Random.value > 0.5f)
			mSound01.Play();
		else
			mSound02.Play();
		
	}
	
}
