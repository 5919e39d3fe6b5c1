// Stand-in for Unity's Standard Assets camera script "SmoothFollow" (not engine API). Written from the
// game's uses: the mine-cart camera carries it, scripts read its `target` (the object the camera
// follows, which carries CopyPosition) and read/write its `distance` (TriggerLoop zooms out to 60 and
// back to 40); the scene sets the `height` it keeps above the target and the damping it follows with.
// Every LateUpdate the camera's height and heading ease toward the target's (heightDamping and
// rotationDamping per second), and it stands `distance` behind the target along that heading, looking at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	/// <summary>The transform the camera follows.</summary>
	public Transform target;

	/// <summary>How far behind the target the camera stays, in world units.</summary>
	public float distance = 10f;

	/// <summary>How high above the target the camera stays, in world units.</summary>
	public float height = 5f;

	/// <summary>How fast the camera's height and heading catch up with the target's (per second).</summary>
	public float heightDamping = 2f, rotationDamping = 3f;

	void LateUpdate()
	{
		if (!target) return;
		float heading = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 at = target.position - Quaternion.Euler(0f, heading, 0f) * Vector3.forward * distance;
		transform.position = new Vector3(at.x, y, at.z);
		transform.LookAt(target);
	}
}
