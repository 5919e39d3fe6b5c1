/*
 * A reward pickup that drops to the ground, bounces three times with a random sideways drift and
 * shows a material chosen by codeName. When clicked it reports codeName to the MissionManager,
 * hides its cube, and detaches a "+1" text and a star particle; it then destroys all three after
 * delays. Start resets the serialized counter and runs either normalStart or, while a saved level
 * is loading, StartSerialized. Both paths end by incrementing serialized, which Start and
 * clickOnMe wait on before touching the cached child components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.SerializableAttribute()]
public class Obj_Reward : XP_Reward {

	[SerializeThis]
	public System.Int32 codeName = 0;
	[DoNotSerializeAttribute()]
	public Material[] matArray;
	[DoNotSerializeAttribute()]
	public Material keyMat;



public override IEnumerator Start () {

		// Reset so the loop below waits until one of the two setup paths has finished and
		// incremented the counter.
		serialized = 0;

		// StartSerialized must be a coroutine because it waits for deserialization to end;
		// normalStart finishes in the same frame.
		if(LevelSerializer.IsDeserializing)
			StartCoroutine(StartSerialized());
		else
			normalStart();
	
		while(serialized < 1)
			yield return null;
		
		// Snap to y = 0, which every bounce loop in animate treats as the floor.
		transform.position = new Vector3(transform.position.x, 0,transform.position.z);

		// animate sets isAnimated only at its end, so the bounce is skipped when the flag is
		// already true.
		if(!isAnimated)
			StartCoroutine(animate());

		gClickSound = (AudioSource)GameObject.FindGameObjectWithTag("xp_sound").GetComponent(typeof(AudioSource));
	}
	
    public virtual IEnumerator SetUpImage() {
        while(LevelSerializer.IsDeserializing)
            yield return null;
		
		if (transform.FindChild("Cube")) {
			mRender = transform.FindChild("Cube").transform;
			// Any codeName other than -100 must be a valid index into matArray, or the lookup
			// throws.
			if(codeName != -100)
                mRender.renderer.material = matArray[codeName];
            else
                mRender.renderer.material = keyMat;
        }
    }



   public override void normalStart() {
	
		mParticle = (ParticleSystem)transform.FindChild("FX_Star3").transform.GetComponent(typeof(ParticleSystem));
        mRender = transform.FindChild("Cube").transform;
        mCollider = (Collider)transform.FindChild("Cube").transform.GetComponent(typeof(Collider));
        mText = (TextMesh)transform.FindChild("mText").transform.GetComponent(typeof(TextMesh));

        StartCoroutine(SetUpImage());
        serialized ++;
   }

   public override IEnumerator StartSerialized() {
       while(LevelSerializer.IsDeserializing)
           yield return null;
		
	   // Rebuild the visual parts from the prefab named prefabName, placed at this object's
	   // position and rotation.
	   GameObject building = (GameObject)Instantiate((GameObject)Resources.Load(prefabName, typeof(GameObject)));
	   building.transform.position = transform.position;
       building.transform.rotation = transform.rotation;

	   mParticle = (ParticleSystem)building.transform.FindChild("FX_Star3").transform.GetComponent(typeof(ParticleSystem));
       mRender = building.transform.FindChild("Cube").transform;
       mCollider = (Collider)building.transform.FindChild("Cube").transform.GetComponent(typeof(Collider));
       mText = (TextMesh)building.transform.FindChild("mText").transform.GetComponent(typeof(TextMesh));

	   // Children are gathered first because reparenting removes each one from building, which
	   // would shift GetChild indices during a single loop.
	   Transform[] childs = new Transform[building.transform.GetChildCount()];
	   var numChilds = building.transform.GetChildCount();

       for(int i = 0 ; i < building.transform.GetChildCount() ; ++i) {
            childs[i] = building.transform.GetChild(i);
       }

       for(int i = 0 ; i < numChilds ; ++i) {
            childs[i].parent = this.transform;
       }

	   // Take the materials from the prefab copy's Obj_Reward before that copy is destroyed.
	   matArray = ((Obj_Reward)building.transform.GetComponent(typeof(Obj_Reward))).matArray;
       keyMat = ((Obj_Reward)building.transform.GetComponent(typeof(Obj_Reward))).keyMat;
       Destroy(building);

        StartCoroutine(SetUpImage());
       serialized ++;
    }






	// Update is called once per frame
	public override void  Update () {
        // Position Fixxer
		if(transform.position.y < 0)
			transform.position = new Vector3(transform.position.x, 0,transform.position.z);
		

	}






	public override void OnEnable() {
	}

	

public override IEnumerator animateReight() {
	float rightSpeed = 7;
	float side = 1;
	Vector3 mDirection = transform.right;
	// Random.Range with int bounds excludes the maximum, so the drift direction is the right
	// vector turned by 5 to 354 degrees of yaw.
	mDirection = Quaternion.Euler(0, Random.Range(5,355), 0) * mDirection;
	rightSpeed *= Random.Range(1f, 1.5f);

		while(rightSpeed > 0) {
		
			transform.position += mDirection * rightSpeed * Time.deltaTime * side;
			// Speed starts between 7 and 10.5 and loses its own fraction per second. At 60 fps, a
			// speed of 7 drops by about 0.117 per frame; once it falls below 1 it is zeroed, which
			// ends the loop.
			rightSpeed -= Time.deltaTime * rightSpeed;

			if(rightSpeed < 1)
				rightSpeed = 0;

		yield return null;	
		}
		
}

	public override IEnumerator animate () {

		// This scales the field itself, so each run of animate raises initJump further.
		initJump *= Random.Range(1f, 1.5f);
		mJumpVelocity = initJump;
		
		StartCoroutine(animateReight());

		// Each arc rises until the velocity reaches zero, then falls until y is no longer above
		// zero; the arcs restart at initJump, half of it and a quarter of it.
		while(mJumpVelocity > 0) {
				transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
				mJumpVelocity -= Time.deltaTime * mGravity;
				yield return null;
		}
		
		
			// The last frame can leave y slightly below zero; Update clamps it back to the floor.
			while(transform.position.y > 0) {
						transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
						mJumpVelocity -= Time.deltaTime * mGravity;
						yield return null;
						
					}
				
					mJumpVelocity = initJump/2;
					
					while(mJumpVelocity > 0) {
							transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
							mJumpVelocity -= Time.deltaTime * mGravity;
							yield return null;
					}
					
					while(transform.position.y > 0) {
							transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
							mJumpVelocity -= Time.deltaTime * mGravity;
							yield return null;
					}
						
					mJumpVelocity = initJump/4;
					
					while(mJumpVelocity > 0) {
							transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
							mJumpVelocity -= Time.deltaTime * mGravity;
							yield return null;
					}
					
					while(transform.position.y > 0) {
							transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * mJumpVelocity, transform.position.z);
							mJumpVelocity -= Time.deltaTime * mGravity;
							yield return null;
					}
						
			
			isAnimated = true;
	}

     
     
public override IEnumerator clickOnMe() {
    while(LevelSerializer.IsDeserializing)
            yield return null;
    
    // Waits until setup has assigned mCollider, mRender, mText and mParticle.
    while(serialized < 1)
            yield return null;
    
	// Disabling the collider first stops further clicks during the one-second wait.
	mCollider.enabled = false;
	yield return new WaitForSeconds(1);

	if(!gClickSound.isPlaying)
		gClickSound.Play();

	Obj_Reward mXP = (Obj_Reward)GetComponent(typeof(Obj_Reward));
	GameObject _toDestroy = mXP.gameObject;
	GameProgress gProgress = GameGlobal.GetInstance().gameProgress;

		
	((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewObject(codeName);
	
    if(codeName == -100)
         ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewSuperMission();

	ParticleSystem particleSingle = mXP.mParticle;
	mXP.mRender.gameObject.active = false;

   TextMesh textRender = mXP.mText;          
    // Unparenting lets the text and particle stay in place after the reward object is destroyed.
    textRender.transform.parent = null;
    	StartCoroutine(unShowText(textRender.transform));
	textRender.text = "+1";

	particleSingle.transform.parent = null;
	particleSingle.Play();
	yield return new WaitForSeconds(0.1f);
	particleSingle.Stop();

		// All three objects are destroyed two seconds later by autoDestroy.
		StartCoroutine(autoDestroy(particleSingle.gameObject));
		StartCoroutine(autoDestroy(textRender.gameObject));
		StartCoroutine(autoDestroy(_toDestroy));
}



/// <summary>
/// Same sequence as clickOnMe, but with no wait for setup or deserialization and no one-second
/// delay.
/// </summary>
public override IEnumerator clickOnMeNow () {

	if(!gClickSound.isPlaying)
		gClickSound.Play();

	mCollider.enabled = false;
	XP_Reward mXP = (XP_Reward)GetComponent(typeof(XP_Reward));
	GameObject _toDestroy = mXP.gameObject;
	GameProgress gProgress = GameGlobal.GetInstance().gameProgress;

		
	((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).NewObject(codeName);
	
    if(codeName == -100)
        ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewSuperMission();

	ParticleSystem particleSingle = mXP.mParticle;
	mXP.mRender.gameObject.active = false;

   TextMesh textRender = mXP.mText;          
    textRender.transform.parent = null;
    	StartCoroutine(unShowText(textRender.transform));
	textRender.text = "+1";

	particleSingle.transform.parent = null;
	particleSingle.Play();
	yield return new WaitForSeconds(0.1f);
	particleSingle.Stop();

	StartCoroutine(autoDestroy(particleSingle.gameObject));
	StartCoroutine(autoDestroy(textRender.gameObject));
	StartCoroutine(autoDestroy(_toDestroy));
	}
	
	
	
public override IEnumerator unShowText (Transform _mText) {
		yield return new WaitForSeconds(1);
		float mTime = 0;
		
		while(mTime < 1) {
			// Each frame moves the scale a deltaTime*10 fraction toward zero for about a second,
			// so it shrinks quickly but never exactly reaches zero.
			_mText.localScale = Vector3.Lerp(_mText.localScale , Vector3.zero, Time.deltaTime * 10);
		mTime += Time.deltaTime;
		yield return null;
			}
	}

	
public override IEnumerator autoDestroy (GameObject _mObject) {
		yield return new WaitForSeconds(2);
		Destroy(_mObject);
	}


}
