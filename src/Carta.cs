/*
 * A card that turns between Y angle 180 (state 0) and 0 (state 1); state 2 marks a matched card
 * held at 0. rotateCarta animates each turn and holds rotating true meanwhile, which the manager
 * uses to block clicks and to time its pair check.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]

public class Carta : MonoBehaviour {
public int mId=0;
public int pairId=0;
/// <summary>
/// 0 and 1 swap on each rotateCarta; 2 comes from finishCarta and makes rotateCarta skip both
/// branches.
/// </summary>
public int state=0;
public int x=0;
public int y=0;
public float posX=0;
public float posY=0;

	
	public bool rotating = false;
	
	public Renderer imageRenderer;
	public ParticleSystem particle;
	public ParticleSystem particleSingle;
	// Use this for initialization
	
	public virtual void Start () {
          Vector3 angles = this.transform.localEulerAngles;
          angles.y = 180;
          this.transform.localEulerAngles = angles;
          state = 0;
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	
	}
	
	/// <summary>
	/// Eases toward the target for half a second, then snaps to it. At 60 fps, 10*deltaTime closes
	/// about a sixth of the gap per frame, so after 30 frames under one degree remains.
	/// </summary>
	public virtual IEnumerator rotateCarta (){
		rotating = true;
		if (state==0){
			float mTime = 0;
			while (mTime<0.5f){
				
				Vector3 rot = this.transform.localEulerAngles;
				rot.y = Mathf.LerpAngle(this.transform.localEulerAngles.y , 0 , 10*Time.deltaTime) ; 
				this.transform.localEulerAngles = rot;
				mTime+=Time.deltaTime;
				yield return null;
			}
			Vector3 angles = this.transform.localEulerAngles;
			angles.y = 0 ; 
			this.transform.localEulerAngles = angles;
			state = 1;
		}else if (state==1){
			float mTime = 0;
			while (mTime<0.5f){
				Vector3 rot = this.transform.localEulerAngles;
				rot.y = Mathf.LerpAngle(this.transform.localEulerAngles.y , 180 , 10*Time.deltaTime) ; 
				this.transform.localEulerAngles = rot;
			
				mTime+=Time.deltaTime;
				yield return null;
			}
			Vector3 angles = this.transform.localEulerAngles;
			angles.y = 180 ; 
			this.transform.localEulerAngles = angles;
			state = 0;
		}
		rotating = false;
	}
	
	public virtual void finishCarta(){
		state = 2;
		Vector3 angles = this.transform.localEulerAngles;
		angles.y = 0 ; 
		this.transform.localEulerAngles = angles;
	}
	
	public virtual void loadImage(Texture2D mImage){
		imageRenderer.material.SetTexture ("_MainTex" , mImage);
	}
	

	public virtual IEnumerator startParticleSingle()
	{
		particleSingle.gameObject.active = true;
		particleSingle.Play();
		yield return new WaitForSeconds(0.1f);
		particleSingle.Stop();
	
	}
	public virtual IEnumerator startParticle()
	{
		// Unparented first, so the burst no longer follows the card's transform.
		particle.transform.parent = null;
		particle.gameObject.active = true;
		particle.Play();
		yield return new WaitForSeconds(0.1f);
		particle.Stop();
	}
	

}
