/*
 * While the left mouse button is held, checkTouchInput raycasts the cursor against mCollider and
 * moves mLineTransform to the hit point, showing bolaRender; releasing the button hides it.
 * checkSound polls every 0.1 s and uses bolaRender.enabled as the shared touch state. It plays
 * sKnife when the squared distance since the previous poll exceeds 2. It skips the first poll
 * after the renderer appears and any poll while the sound is still playing.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;
using System;

[Serializable]
public class LineRenderDrawer : MonoBehaviour
{
	public Collider mCollider;

	public Transform mLineTransform;

	public Camera mCam;

	public Renderer bolaRender;
	
	[DoNotSerialize]
	public AudioSource sKnife;
	
	private Vector3 mDistanceStart;

	private Vector3 mDistanceEnd;

	private bool firstFrame = true;

	public virtual void Start()
	{
		this.StartCoroutine_Auto(this.checkTouchInput());
		this.mDistanceStart = this.mLineTransform.transform.position;
		this.mDistanceStart = this.mDistanceEnd;
		this.StartCoroutine_Auto(this.checkSound());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator checkTouchInput()
	{
		for (;;)
		{
			if (Input.GetMouseButton(0))
			{
				Ray ray = this.mCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = default(RaycastHit);
				// Only this collider is tested, up to 100 units along the ray; a miss leaves both
				// the marker and the renderer state unchanged.
				if (this.mCollider.Raycast(ray, out hit, 100f))
				{
					this.mLineTransform.transform.position = hit.point;
					this.bolaRender.enabled = true;
				}
			}
			else
			{
				this.bolaRender.enabled = false;
			}
			yield return null;
		}
	}

	public virtual IEnumerator checkSound()
	{
		for (;;)
		{
			if (this.bolaRender.enabled)
			{
				this.mDistanceEnd = this.mLineTransform.transform.position;
				Debug.Log((this.mDistanceEnd - this.mDistanceStart).sqrMagnitude);
				// For example, a move from (0,0,0) to (1,1,0.5) gives 2.25 and plays, while
				// (1,0.5,0) gives 1.25 and stays silent.
				if (!((this.mDistanceEnd - this.mDistanceStart).sqrMagnitude <= 2f) && !this.firstFrame && !this.sKnife.isPlaying)
				{
					this.sKnife.Play();
					this.mDistanceStart = this.mLineTransform.transform.position;
					this.mDistanceStart = this.mDistanceEnd;
				}
				this.mDistanceStart = this.mDistanceEnd;
				this.firstFrame = false;
			}
			else
			{
				this.mDistanceStart = this.mLineTransform.transform.position;
				this.mDistanceStart = this.mDistanceEnd;
				this.firstFrame = true;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Main()
	{
	}
}
