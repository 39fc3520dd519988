using UnityEngine;

/// <summary>
/// Holds the scene's main camera and the RTS camera rig that battle modes drive.
/// </summary>
public class CameraManager : Immortal<CameraManager>
{
	public RtsCamera RtsCamera { get; private set; }

	private Camera _mainCamera;
	public Camera mainCamera
	{
		get
		{
			// Found again after a scene load destroyed the previous one.
			if (_mainCamera == null)
			{
				_mainCamera = Camera.main;
			}
			return _mainCamera;
		}
	}

	protected override void Init()
	{
		GameObject rig = new GameObject("RtsCamera");
		rig.transform.parent = transform;
		RtsCamera = rig.AddComponent<RtsCamera>();
	}

	public void EnableRPGCamera(bool enable)
	{
		RtsCamera.enabled = enable;
	}

	public void Follow(Transform target, bool snap)
	{
		RtsCamera.Follow(target, snap);
	}
}
