/*
 * Half a second after being enabled, widens the camera's field of view by deltaTime*10 degrees per
 * frame, about 10 degrees per second, until mCollider's bounds intersect the view frustum. The
 * frame that finds it visible still adds one last step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class cameraFOVAdjust : MonoBehaviour{

	public Collider mCollider;public Camera cam;
	
	private Plane[] planes;
	
	public void OnEnable()
	{
		cam = GetComponent(typeof(Camera)) as Camera;
		StartCoroutine(mUpdate());
	}


	public IEnumerator mUpdate()
	{		
		yield return new WaitForSeconds(.5f);
									
			planes = GeometryUtility.CalculateFrustumPlanes(cam);
 
				// Check Fustum
                bool visible = false;
                while (!visible)
				{                    
                    planes = GeometryUtility.CalculateFrustumPlanes(cam);
                    if (GeometryUtility.TestPlanesAABB(planes, mCollider.bounds))  visible = true;
					else visible = false;
					
					cam.fieldOfView += Time.deltaTime * 10;
					yield return null;
				}

	}
	
}
