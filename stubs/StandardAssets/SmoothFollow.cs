// Stand-in for Unity's Standard Assets camera script "SmoothFollow" (not engine API). Written from the
// game's uses: the mine-cart camera carries it, scripts read its `target` (the object the camera
// follows, which carries CopyPosition) and read/write its `distance` (TriggerLoop zooms out to 60 and
// back to 40). No caller uses a height or damping, so this stand-in has none: every LateUpdate it puts
// the camera `distance` behind the target along the target's horizontal facing, looking at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	/// <summary>The transform the camera follows.</summary>
	public Transform target;

	/// <summary>How far behind the target the camera stays, in world units.</summary>
	public float distance = 10f;

	void LateUpdate()
	{
		if (!target) return;
		// The target's horizontal facing: its heading (rotation about the world up axis) only.
		Vector3 facing = Quaternion.Euler(0f, target.eulerAngles.y, 0f) * Vector3.forward;
		transform.position = target.position - facing * distance;
		transform.LookAt(target);
	}
}
