/*
 * Spawns a reward pickup that bounces into place and, when collected, adds experience and two
 * kinds of money to the global game progress. Start either wires up child references directly or,
 * while a saved level is being loaded, waits for loading to end, rebuilds the visuals from a
 * prefab and takes over its children. The serialized counter is shared state: Start and clickOnMe
 * both wait until it reaches 1 before touching the cached references. Collection disables the
 * collider, credits the rewards, refreshes the GUI, shows a floating "+amount" text and a particle
 * burst, and destroys everything two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class XP_Reward : MonoBehaviour
{
	/// <summary>
	/// Downward acceleration subtracted from mJumpVelocity each second during the bounce; set to 40
	/// in the constructor.
	/// </summary>
	[DoNotSerialize]
	public float mGravity;

	[DoNotSerialize]
	protected float mJumpVelocity;

	/// <summary>
	/// Starting upward speed of the first bounce; animate scales it in place by a random factor,
	/// and later bounces use half and a quarter of it.
	/// </summary>
	[DoNotSerialize]
	public float initJump;

	/// <summary>
	/// Reward sizes; any value at or below zero is skipped for the GUI refresh and the floating
	/// text.
	/// </summary>
	[SerializeThis]
	public float amount_xp;

	[SerializeThis]
	public float amount_soft;

	[SerializeThis]
	public float amount_hard;

	[DoNotSerialize]
	public bool autoclick;

	/// <summary>
	/// Set once the bounce finishes; Start only plays the bounce while this is false.
	/// </summary>
	[SerializeThis]
	public bool isAnimated;

	/// <summary>
	/// Resources path of the prefab that StartSerialized instantiates to rebuild the visuals after
	/// loading.
	/// </summary>
	[SerializeThis]
	public string prefabName;

	/// <summary>
	/// Setup gate: both setup paths raise it to 1, and Start and clickOnMe wait on it so the cached
	/// references are assigned before use.
	/// </summary>
	[DoNotSerialize]
	protected int serialized;

	[DoNotSerialize]
	public ParticleSystem mParticle;

	[DoNotSerialize]
	public Transform mRender;

	[DoNotSerialize]
	public TextMesh mText;

	[DoNotSerialize]
	public Collider mCollider;

	[DoNotSerialize]
	protected AudioSource gClickSound;

	public XP_Reward() {
		mGravity = 40;
		initJump = 30;
	}
	/// <summary>
	/// Runs as a coroutine so it can wait for either setup path; only after that does it flatten y
	/// to 0, start the bounce and look up the sound source by its "xp_sound" tag.
	/// </summary>
	public virtual IEnumerator Start()
	{
		serialized = 0;
		if (LevelSerializer.IsDeserializing)
		{
			StartCoroutine_Auto(StartSerialized());
		}
		else
		{
			normalStart();
		}
		while (serialized < 1)
		{
			yield return null;
		}
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
		if (!isAnimated)
		{
			StartCoroutine_Auto(animate());
		}
		gClickSound = (AudioSource)GameObject.FindGameObjectWithTag("xp_sound").GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Synchronous setup, so serialized is already 1 when Start reaches its wait loop.
	/// </summary>
	public virtual void normalStart()
	{
		mParticle = (ParticleSystem)gameObject.transform.FindChild("FX_Star3").transform.GetComponent(typeof(ParticleSystem));
		mRender = gameObject.transform.FindChild("Cube").transform;
		mCollider = (Collider)gameObject.transform.FindChild("Cube").transform.GetComponent(typeof(Collider));
		mText = (TextMesh)gameObject.transform.FindChild("mText").transform.GetComponent(typeof(TextMesh));
		serialized++;
	}

	/// <summary>
	/// Runs only while loading a saved level; it yields until LevelSerializer finishes, so Start
	/// stays blocked in its wait loop until then.
	/// </summary>
	public virtual IEnumerator StartSerialized()
	{
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		GameObject building = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName, typeof(GameObject)));
		building.transform.position = gameObject.transform.position;
		building.transform.rotation = gameObject.transform.rotation;
		mParticle = (ParticleSystem)building.transform.FindChild("FX_Star3").transform.GetComponent(typeof(ParticleSystem));
		mRender = building.transform.FindChild("Cube").transform;
		mCollider = (Collider)building.transform.FindChild("Cube").transform.GetComponent(typeof(Collider));
		mText = (TextMesh)building.transform.FindChild("mText").transform.GetComponent(typeof(TextMesh));
		// Children are first copied into an array, because setting a child's parent removes it
		// from building and shifts the indices that GetChild uses.
		Transform[] childs = new Transform[building.transform.GetChildCount()];
		int numChilds = building.transform.GetChildCount();
		for (int i = 0; i < building.transform.GetChildCount(); i++)
		{
			childs[i] = building.transform.GetChild(i);
		}
		for (int i = 0; i < numChilds; i++)
		{
			childs[i].parent = (gameObject.transform);
		}
		// Only the empty prefab shell is destroyed; its children, and the references cached from
		// them, now belong to this object.
		UnityEngine.Object.Destroy(building);
		serialized++;
	}

	public virtual void Update()
	{
		// Keeps the pickup from sinking below the ground plane, for example when the last frame of
		// a fall overshoots y = 0.
		if (!(gameObject.transform.position.y >= 0))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
		}
	}

	public virtual void OnEnable()
	{
	}

	/// <summary>
	/// Horizontal drift that runs alongside the bounce: the object's right vector is turned by a
	/// random yaw of 5 to 355 degrees, and the speed starts at 7 to 10.5.
	/// </summary>
	public virtual IEnumerator animateReight()
	{
		float rightSpeed = 7;
		float side = 1;
		var mDirection = gameObject.transform.right;
		mDirection = (Quaternion.Euler(0, UnityEngine.Random.Range(5, 355), 0) * mDirection);
		rightSpeed *= UnityEngine.Random.Range(1f, 1.5f);
		while (rightSpeed > 0)
		{
			gameObject.transform.position = gameObject.transform.position + (mDirection * rightSpeed * Time.deltaTime * side);
			// Each frame the speed loses speed times deltaTime, an exponential slowdown; for
			// example 7 at deltaTime 0.02 becomes 6.86, and once it drops below 1 it is forced to
			// 0 to end the loop.
			rightSpeed -= (Time.deltaTime * rightSpeed);
			if (!(rightSpeed >= 1))
			{
				rightSpeed = 0;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Three bounces, each a rise while the velocity is positive followed by a fall while y is
	/// above 0. With initJump 30 and gravity 40 the first rise lasts 0.75 s and peaks about 11.25
	/// units up.
	/// </summary>
	public virtual IEnumerator animate()
	{
		initJump *= UnityEngine.Random.Range(1f, 1.5f);
		mJumpVelocity = initJump;
		StartCoroutine_Auto(animateReight());
		while (mJumpVelocity > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		while (gameObject.transform.position.y > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		// The next bounces start at half and then a quarter of the first bounce's speed, so each
		// one is lower.
		mJumpVelocity = initJump / 2;
		while (mJumpVelocity > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		while (gameObject.transform.position.y > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		mJumpVelocity = initJump / 4;
		while (mJumpVelocity > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		while (gameObject.transform.position.y > 0)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Time.deltaTime * mJumpVelocity, gameObject.transform.position.z) ;
			mJumpVelocity -= Time.deltaTime * mGravity;
			yield return null;
		}
		isAnimated = true;
	}

	/// <summary>
	/// Delayed collection: it waits for loading and setup to finish, then turns off the collider at
	/// once so the pickup cannot be collected twice during the one-second delay.
	/// </summary>
	public virtual IEnumerator clickOnMe()
	{
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		while (serialized < 1)
		{
			yield return null;
		}
		mCollider.enabled = false;
		yield return new WaitForSeconds(1);
		if (!gClickSound.isPlaying)
			gClickSound.Play();
		var mXP = (XP_Reward)gameObject.GetComponent(typeof(XP_Reward));
		var gProgress = GameGlobal.GetInstance().gameProgress;
		// Experience is multiplied by doubleExperience, while money amounts are added as floats
		// and then truncated to int.
		gProgress.experience += mXP.amount_xp * gProgress.doubleExperience;
		gProgress.soft_money = (int)(gProgress.soft_money + mXP.amount_soft);
		gProgress.hard_money = (int)(gProgress.hard_money + mXP.amount_hard);
		if (!(mXP.amount_xp <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_experience());
		}
		if (!(mXP.amount_soft <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_softMoney());
		}
		if (!(mXP.amount_hard <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_hardMoney());
		}
		// The text and particle are detached before this object is destroyed, so they keep their
		// world positions while the pickup itself is gone.
		ParticleSystem particleSingle = mXP.mParticle;
		mXP.mRender.gameObject.active = false;
		TextMesh textRender = mXP.mText;
		textRender.transform.parent = null;
		StartCoroutine_Auto(unShowText(textRender.transform));
		// Each positive amount overwrites the text, so only the last one is shown: hard money,
		// then soft money, then experience. For example amount_xp 10 with doubleExperience 2 alone
		// shows "+20".
		if (!(mXP.amount_xp <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", (mXP.amount_xp * gProgress.doubleExperience)));
		}
		if (!(mXP.amount_soft <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", mXP.amount_soft));
		}
		if (!(mXP.amount_hard <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", mXP.amount_hard));
		}
		particleSingle.transform.parent = null;
		particleSingle.Play();
		yield return new WaitForSeconds(0.1f);
		particleSingle.Stop();
		StartCoroutine_Auto(autoDestroy(particleSingle.gameObject));
		StartCoroutine_Auto(autoDestroy(textRender.gameObject));
		StartCoroutine_Auto(autoDestroy(gameObject));
	}

	/// <summary>
	/// Same collection as clickOnMe but with no waits, so it relies on Start having already set
	/// gClickSound and the cached references.
	/// </summary>
	public virtual IEnumerator clickOnMeNow()
	{
		if (!gClickSound.isPlaying)
			gClickSound.Play();
		mCollider.enabled = false;
		var mXP = (XP_Reward)gameObject.GetComponent(typeof(XP_Reward));
		var gProgress = GameGlobal.GetInstance().gameProgress;
		gProgress.experience += mXP.amount_xp * gProgress.doubleExperience;
		gProgress.soft_money = (int)(gProgress.soft_money + mXP.amount_soft);
		gProgress.hard_money = (int)(gProgress.hard_money + mXP.amount_hard);
		if (!(mXP.amount_xp <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_experience());
		}
		if (!(mXP.amount_soft <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_softMoney());
		}
		if (!(mXP.amount_hard <= 0))
		{
			StartCoroutine_Auto(((InGameGUI)GameObject.FindGameObjectWithTag("guiCam").GetComponent(typeof(InGameGUI))).forceUpdate_hardMoney());
		}
		ParticleSystem particleSingle = mXP.mParticle;
		mXP.mRender.gameObject.active = false;
		TextMesh textRender = mXP.mText;
		textRender.transform.parent = null;
		StartCoroutine_Auto(unShowText(textRender.transform));
		if (!(mXP.amount_xp <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", (mXP.amount_xp * gProgress.doubleExperience)));
		}
		if (!(mXP.amount_soft <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", mXP.amount_soft));
		}
		if (!(mXP.amount_hard <= 0))
		{
			textRender.text = (RuntimeServices.op_Addition("+", mXP.amount_hard));
		}
		particleSingle.transform.parent = null;
		particleSingle.Play();
		yield return new WaitForSeconds(0.1f);
		particleSingle.Stop();
		StartCoroutine_Auto(autoDestroy(particleSingle.gameObject));
		StartCoroutine_Auto(autoDestroy(textRender.gameObject));
		StartCoroutine_Auto(autoDestroy(gameObject));
	}

	/// <summary>
	/// After one second, shrinks the text for about one second, moving its scale 10 × deltaTime of
	/// the way toward zero each frame.
	/// </summary>
	public virtual IEnumerator unShowText(Transform _mText)
	{
		yield return new WaitForSeconds(1);
		float mTime = 0;
		while (mTime < 1)
		{
			_mText.localScale = Vector3.Lerp(_mText.localScale, new Vector3(0, 0, 0), Time.deltaTime * 10);
			mTime += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Removes the given object two seconds after it is called; clickOnMe and clickOnMeNow use it
	/// for the particle, the text and the pickup itself.
	/// </summary>
	public virtual IEnumerator autoDestroy(GameObject _mObject)
	{
		yield return new WaitForSeconds(2);
		UnityEngine.Object.Destroy(_mObject);
	}

	public virtual void Main()
	{
	}
}
