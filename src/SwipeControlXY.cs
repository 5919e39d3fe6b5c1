/*
 * Turns a held left mouse button into per-frame drag steps along one axis, measured as fractions
 * of the screen size captured in Start; xVel100 and yVel100 repeat them times 100. After ReadSwip,
 * steps stay zero until the next press.
 */
using UnityEngine;

[System.Serializable]
public class SwipeControlXY : MonoBehaviour {
	public float xVel;
	public float yVel;
	public float xVel100;
	public float yVel100;
	public bool shouldUpdate = true;
	private float lastX; 
	private float lastY; 
	private float width;
	private float height;
	
	
	// Use this for initialization
	public void Start () {
		width = Screen.width;
		height = Screen.height;
		lastX = xVel = 0;
		lastY = yVel = 0;
	}
	
	// Update is called once per frame
	public void Update () {
		if(Input.GetMouseButtonDown(0))
		{			
			lastX = Input.mousePosition.x/width;
			lastY = Input.mousePosition.y/height;			
			xVel = yVel = 0;
			shouldUpdate = true;
		}
		else if(Input.GetMouseButton(0) && shouldUpdate)
		{
			xVel = Input.mousePosition.x/width-lastX;
			yVel = Input.mousePosition.y/height-lastY;
			
			// Only the larger axis survives; on a tie xVel is zeroed, so a drag of 0.02 both ways
			// keeps only yVel.
			if(Mathf.Abs(xVel) <= Mathf.Abs(yVel))
				xVel = 0;
			else
				yVel = 0;
			
			lastX = Input.mousePosition.x/width;
			lastY = Input.mousePosition.y/height;
			
			if(Mathf.Abs(xVel*100) <= 5){;}
			else
				Debug.Log(xVel*100);
		}
		else {
			xVel = yVel = lastX = lastY = 0;
		}
		xVel100 = xVel*100;
		yVel100 = yVel*100;
	}
	
	// Click complete; don't check for swipes until next click.
	public void ReadSwip() {
		shouldUpdate = false;
		xVel = yVel = 0;
	}
}
