/*
 * Star pickup: a layer-18 touch while the renderer is visible and the controller allows picking
 * counts the star in CarretaSM, plays sound and particles and hides the star. Unless inLoopStars
 * is set, the renderer's transform is moved under the camera target and slid away before being
 * detached. OnEnable restores the visible state for reuse.
 */
using System ;
using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class starts : MonoBehaviour {
	protected bool started;
	protected CarretaSM mManager;
	protected CarretaController mCarreta;
	public Renderer mRender;
	public ParticleSystem mParticle;
	protected CopyPosition cPosition;
	public bool inLoopStars;
	protected AudioSource sound_star_pick;
	public virtual void Start (){
		cPosition = ( ( SmoothFollow ) Camera.main.GetComponent ( typeof ( SmoothFollow )) ).target.GetComponent ( typeof ( CopyPosition )) as CopyPosition;
		mCarreta = GameObject.FindGameObjectWithTag ( "GameController" ).GetComponent ( typeof ( CarretaController )) as CarretaController;
		sound_star_pick = GameObject.Find ( "00Music2D/star_pick" ).GetComponent ( typeof ( AudioSource )) as AudioSource;
		// The guard skips only the SM lookup and collision setup; the three lookups above repeat
		// on every call.
		if ( started )
		{
			return;
		}
		mManager = GameObject.FindGameObjectWithTag ( "SM" ).GetComponent ( typeof ( CarretaSM )) as CarretaSM;
		started = true;
		// Global physics setting: colliders on layer 18 stop colliding with each other.
		Physics.IgnoreLayerCollision ( 18, 18, true );
	}
	
	public virtual void OnEnable (){
		if ( ! started )
		{
			// OnEnable can run before Start, so Start is called here to have the lookups ready.
			Start ();
		}
		mRender.enabled = true;
		( ( Collider ) GetComponent ( typeof ( Collider )) ).enabled = true;
		mParticle.Stop ();
		// Reattaches the renderer, which an earlier pickup may have moved or detached.
		mRender.transform.parent = transform;
		mRender.transform.localPosition = Vector3.zero;
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if ( ( mRender.enabled && ( other.gameObject.layer == 18 ) ) && mCarreta.canPickStars )
		{
			mManager.startsCount ++;
			sound_star_pick.Play ();
			mRender.enabled = false;
			( ( Collider ) GetComponent ( typeof ( Collider )) ).enabled = false;
			mParticle.Play ();
			mParticle.playbackSpeed = 2f;
			if ( ! inLoopStars )
			{
				mRender.transform.parent = cPosition.transform;
				Vector3 startPos = mRender.transform.localPosition;
				startPos.z = -4;
				mRender.transform.localPosition = startPos;
			}
			yield return new WaitForSeconds ( 0.1f );
			mParticle.Stop ();
			if ( ! inLoopStars )
			{
				// mTime begins at 25 frames' worth of deltaTime and the loop runs until it reaches
				// 2, so about 2 seconds minus that head start.
				float mTime = Time.deltaTime * 25;
				float fixedY = mRender.transform.position.y;
				while ( mTime < 2 )
				{
					Vector3 localPos = mRender.transform.localPosition;
					// The step grows with mTime, so the star speeds up; world y is then pinned to
					// its start height.
					localPos.x -= Time.deltaTime * mTime * 50;
					mRender.transform.localPosition = localPos;
					Vector3 worldPos = mRender.transform.position;
					worldPos.y = fixedY;
					mRender.transform.position = worldPos;
					mTime += Time.deltaTime;
					yield return null;
				}
				mRender.transform.parent = null;
			}
		}
	}
	
	public virtual void Main (){
		
		
	}
	
}
