/*
 * Refuels the scene manager's fuel at 50 per second while a layer 18 collider stays inside this
 * trigger, until fuel reaches 100. A filling sound starts partway through its clip to match the
 * current fuel, and a second sound plays once the tank is full.
 */
using UnityEngine;
using System;
[Serializable]
public class OilTrigger : MonoBehaviour {
	public giobattaManager mSceneManager;
	private AudioSource sound_cocos_fuel1;
	private AudioSource sound_cocos_fuel2;
	/// <summary>
	/// Makes the full sound play only once for each refill that began below 100.
	/// </summary>
	private bool isFull;
	// Use this for initialization
	public OilTrigger (){
		isFull = true;
	}
	
	public virtual void Start (){
		sound_cocos_fuel1 = (AudioSource) GameObject.Find("00Music2D/cocos_fuel1").GetComponent(typeof(AudioSource));
		sound_cocos_fuel2 = (AudioSource) GameObject.Find("00Music2D/cocos_fuel2").GetComponent(typeof(AudioSource));
	}
	
	public virtual void OnTriggerEnter ( Collider other  ){
		if (other.gameObject.layer == 18){
			if (!(this.mSceneManager.fuel >= 100)){
				isFull = false;
				Debug.Log(sound_cocos_fuel1.clip.length);
				sound_cocos_fuel1.Play();
				// For example, fuel 40 with a 5 s clip starts playback at 2 s.
				sound_cocos_fuel1.time = mSceneManager.fuel/100.0F*sound_cocos_fuel1.clip.length;
			}
		}
	}
	
	public virtual void OnTriggerExit ( Collider other  ){
		if (other.gameObject.layer == 18){
			sound_cocos_fuel1.Stop();
		}
	}
	
	public virtual void OnTriggerStay ( Collider other  ){
		if (other.gameObject.layer == 18){
			// The check comes before the addition, so the final step can leave fuel slightly above
			// 100.
			if (!(this.mSceneManager.fuel >= 100)){
				this.mSceneManager.fuel = this.mSceneManager.fuel + 100*Time.deltaTime*0.5F;
			}
			else{
				if ((!(isFull))){
					sound_cocos_fuel2.Play();
				}
				isFull = true;
			}
		}
	}
}
