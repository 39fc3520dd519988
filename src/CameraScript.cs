using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: moves it to a given spot and rotation over a set time.
/// </summary>
public class CameraScript : MonoBehaviour
{
	public void InitCamSet(GameObject target, Quaternion rot, float time)
	{
		StartCoroutine(MoveCo(target.transform.position, rot, time));
	}

	IEnumerator MoveCo(Vector3 pos, Quaternion rot, float time)
	{
		Vector3 startPos = transform.position;
		Quaternion startRot = transform.rotation;
		float elapsed = 0f;

		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / time);
			transform.position = Vector3.Lerp(startPos, pos, t);
			transform.rotation = Quaternion.Slerp(startRot, rot, t);
			yield return null;
		}
		transform.position = pos;
		transform.rotation = rot;
	}
}
