using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A scene state of the SceneManager: a component on its GameObject, enabled only while it is the
/// current state. OnEnter/OnExit come from FSM.BaseState; the callback runs once the change is done.
/// </summary>
public class SceneStateBase : FSM.BaseState<SceneManager>
{
	// Loads the scene by name; OnLevelWasLoaded then reaches every state, and callback runs after.
	protected void LoadLevelAsync(string levelName, Action callback)
	{
		StartCoroutine(LoadLevel(levelName, callback));
	}

	IEnumerator LoadLevel(string levelName, Action callback)
	{
		yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);

		if (callback != null)
			callback();
	}

	// Settings every freshly loaded scene starts from.
	protected void SceneSetting()
	{
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Returns early when no main camera exists. In single mode the far clip equals the fog end
	/// distance, so nothing is drawn past the fog; otherwise it is fixed at 1000.
	/// </summary>
	protected void SetupMainCamera(bool isSingle, GAME_MODE mode)
	{
		if (null == Immortal<CameraManager>.instance.mainCamera)
			return;

		Immortal<CameraManager>.instance.EnableRPGCamera(isSingle);
		if (isSingle)
		{
			RtsCamera camCtr = Immortal<CameraManager>.instance.RtsCamera;
			camCtr.Distance = 16f;
			camCtr.Smoothing = true;
			camCtr.Rotation = -150f;
			camCtr.Tilt = 36f;
			camCtr.LookAtHeightOffset = 1f;
			camCtr.MoveDampening = 10f;
			camCtr.RotationDampening = 5f;

			if (mode == GAME_MODE.PVP)
			{
				camCtr.Rotation = -160f;
			}
		}

		Camera cam = Immortal<CameraManager>.instance.mainCamera;
		cam.backgroundColor = RenderSettings.fogColor;
		cam.farClipPlane = isSingle ? RenderSettings.fogEndDistance : 1000.0f;
	}
}
