/*
 * On Awake, letterboxes this object's camera when the screen is narrower than the target aspect,
 * and turns the optional black_camera on or off to match unless force_active is set.
 */
using UnityEngine;
  
public class ForceAspectRatio : MonoBehaviour {
 
    public float targetAspectWidth = 16f;
	public float targetAspectHeight = 9f;
	public Camera black_camera;
	public bool force_active = false;
 
    void Awake() {
        float targetaspect = targetAspectWidth / targetAspectHeight;
		float actual_width = (float) Screen.width;
		float actual_height = (float) Screen.height;
		float windowAspect = actual_width/ actual_height;
		// The 0.01 slack treats a near match as wide enough; 16:9 is about 1.778.
		if (windowAspect + 0.01f >= targetaspect)
		{
			if (black_camera && !force_active)
				black_camera.enabled = false;
		} else {
	        // Example: a 4:3 screen (1.333) against 16:9 gives a viewport height of 0.75, and y =
	        // 0.125 centres it.
	        float scaleheight = windowAspect / targetaspect;
			
	        Rect rect = camera.rect;
	        rect.height =  scaleheight;
	        camera.rect = rect;
	        
	        float y2   = (1f - camera.rect.height)/2f;
	        Rect rect2   = camera.rect;
	        rect2.y      = y2;
	        camera.rect = rect2;
		
			if (black_camera && !force_active)
				black_camera.enabled = true;
		}
    }
}
