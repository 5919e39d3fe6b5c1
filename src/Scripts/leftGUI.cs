/*
 * Places this object at the left or right edge of an orthographic 2D camera's view, and scales
 * that offset on screens wider than 4:3.
 */
using System;

[Serializable]
public class leftGUI : UnityEngine.MonoBehaviour
{
    private float minAspect;

    public bool leftOrRight;

    public UnityEngine.Camera m2DCam;

    public float _offset;

    public leftGUI()
    {
        this._offset = 1;
    }

    public virtual void Start()
    {
        float screenHeight = UnityEngine.Screen.height;
        float screenWidth = UnityEngine.Screen.width;
        float aspect = screenWidth / screenHeight;
        int direction = -1;
        if (this.leftOrRight)
        {
            direction = 1;
        }
        // The half-width of the orthographic view is aspect × orthographicSize. For example, at
        // 16:9 with size 5, x becomes 8.89, or -8.89 when leftOrRight is false.
        float edgeX = (aspect * this.m2DCam.orthographicSize) * direction;
        UnityEngine.Vector3 edgePos = this.transform.localPosition;
        edgePos.x = edgeX;
        this.transform.localPosition = edgePos;
        this.minAspect = 1.3333334f;
        // A tolerance of 0.01 keeps 4:3 screens out of this branch. The default _offset of 1
        // leaves x unchanged.
        if (!(aspect <= this.minAspect + 0.01f))
        {
            float offsetX = this.transform.localPosition.x * this._offset;
            UnityEngine.Vector3 offsetPos = this.transform.localPosition;
            offsetPos.x = offsetX;
            this.transform.localPosition = offsetPos;
        }
    }

    public virtual void Main()
    {
    }
}
