/*
 * Each LateUpdate moves the current values (curr fields) toward the public target fields, or
 * copies them straight across when Smoothing is off, then places the camera from them. Snap copies
 * targets into the current values with no easing. Start records the starting targets for
 * ResetToInitialValues. While a follow target is set, its position overwrites LookAt every frame.
 */
using UnityEngine;

/// <summary>
/// Orbit camera rig: looks at LookAt (or the followed target) from Distance, turned by Rotation
/// around the up axis and tilted down by Tilt. With Smoothing on it eases toward those values.
/// </summary>
public class RtsCamera : MonoBehaviour
{
	public Vector3 LookAt;
	public float Distance = 16f;
	public float MaxDistance = 64f;
	public float Rotation;
	public float Tilt = 45f;
	public float LookAtHeightOffset;
	public bool Smoothing = true;
	public float MoveDampening = 5f;
	public float RotationDampening = 5f;

	public Transform _followTarget;

	private Vector3 currLookAt;
	private float currDistance;
	private float currRotation;
	private float currTilt;

	private Vector3 initialLookAt;
	private float initialDistance;
	private float initialRotation;
	private float initialTilt;

	void Start()
	{
		initialLookAt = LookAt;
		initialDistance = Distance;
		initialRotation = Rotation;
		initialTilt = Tilt;
		Snap();
	}

	void LateUpdate()
	{
		if (_followTarget != null)
		{
			LookAt = _followTarget.position;
		}
		// Out-of-range distances are pulled back each frame, e.g. 80 becomes 64.
		Distance = Mathf.Clamp(Distance, 0f, MaxDistance);

		if (Smoothing)
		{
			// The fraction of the remaining gap closed this frame: 0.02 s × 5 closes 10%. Clamping
			// keeps it at most 1 on long frames, so the values never overshoot.
			float move = Mathf.Clamp01(Time.deltaTime * MoveDampening);
			float turn = Mathf.Clamp01(Time.deltaTime * RotationDampening);
			currLookAt = Vector3.Lerp(currLookAt, TargetPoint(), move);
			currDistance += (Distance - currDistance) * move;
			currRotation += (Rotation - currRotation) * turn;
			currTilt += (Tilt - currTilt) * turn;
		}
		else
		{
			Snap();
		}

		Quaternion rot = Quaternion.Euler(currTilt, currRotation, 0f);
		transform.rotation = rot;
		// The camera sits currDistance back along its own forward axis, so it faces the look-at
		// point. With tilt 45, rotation 0 and distance 16, it sits about 11.3 above and 11.3
		// behind the point on z.
		transform.position = currLookAt - rot * Vector3.forward * currDistance;
	}

	Vector3 TargetPoint()
	{
		return LookAt + Vector3.up * LookAtHeightOffset;
	}

	void Snap()
	{
		currLookAt = TargetPoint();
		currDistance = Distance;
		currRotation = Rotation;
		currTilt = Tilt;
	}

	public void Follow(GameObject target, bool snap)
	{
		Follow(target.transform, snap);
	}

	public void Follow(Transform target, bool snap)
	{
		_followTarget = target;
		if (snap)
		{
			JumpTo(target.position);
		}
	}

	public void EndFollow()
	{
		_followTarget = null;
	}

	/// <summary>
	/// Moves the look-at point at once, without easing.
	/// </summary>
	public void JumpTo(Vector3 position)
	{
		LookAt = position;
		// Only the point snaps; distance and angles keep easing.
		currLookAt = TargetPoint();
	}

	public void ResetToInitialValues()
	{
		LookAt = initialLookAt;
		Distance = initialDistance;
		Rotation = initialRotation;
		Tilt = initialTilt;
		Snap();
	}
}
