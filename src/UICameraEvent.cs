using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the main camera to a given pose for a screen or an event and back again. StartEvent and
/// EndEvent move over MoveTime and then run their callback; SetStart and SetEnd jump at once.
/// </summary>
public class UICameraEvent : MonoBehaviour
{
	public float MoveTime = 1f;

	// The camera's target position and angle.
	Vector3 targetPos;
	Quaternion targetRot;

	// The camera's pose before the event, restored at the end.
	Vector3 startPos;
	Quaternion startRot;
	bool started = false;

	// True while the camera is moving.
	public bool UpdateActive = false;

	public Action StartCallBack;

	public void Setup(GameObject focus, Vector3 pos, Vector3 angle)
	{
		targetPos = pos;
		targetRot = Quaternion.Euler(angle);
	}

	public void StartEvent(Action callBack)
	{
		StartCallBack = callBack;
		Transform cam = SaveStart();
		StopAllCoroutines();
		StartCoroutine(Move(cam, targetPos, targetRot, StartCallBack));
	}

	public void SetStart()
	{
		Transform cam = SaveStart();
		StopAllCoroutines();
		UpdateActive = false;
		cam.position = targetPos;
		cam.rotation = targetRot;
		if (StartCallBack != null)
		{
			StartCallBack();
		}
	}

	public void EndEvent(Action callBack)
	{
		StopAllCoroutines();
		if (!started)
		{
			if (callBack != null)
				callBack();
			return;
		}
		started = false;
		StartCoroutine(Move(UIHelper.MainCameraObj.transform, startPos, startRot, callBack));
	}

	public void SetEnd()
	{
		StopAllCoroutines();
		UpdateActive = false;
		if (!started)
			return;

		started = false;
		Transform cam = UIHelper.MainCameraObj.transform;
		cam.position = startPos;
		cam.rotation = startRot;
	}

	Transform SaveStart()
	{
		Transform cam = UIHelper.MainCameraObj.transform;
		if (!started)
		{
			startPos = cam.position;
			startRot = cam.rotation;
			started = true;
		}
		return cam;
	}

	IEnumerator Move(Transform cam, Vector3 pos, Quaternion rot, Action callBack)
	{
		UpdateActive = true;
		Vector3 fromPos = cam.position;
		Quaternion fromRot = cam.rotation;
		float time = 0f;
		while (time < MoveTime)
		{
			time += Time.deltaTime;
			float t = Mathf.Clamp01(time / MoveTime);
			cam.position = Vector3.Lerp(fromPos, pos, t);
			cam.rotation = Quaternion.Slerp(fromRot, rot, t);
			yield return null;
		}
		UpdateActive = false;

		if (callBack != null)
		{
			callBack();
		}
	}
}
