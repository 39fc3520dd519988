/*
 * Raises a one-time start event when a Unit enters this trigger. Live blocks later entries, and
 * _StartType chooses whether "InGameStart" or "CallGameStart" is sent to the event listener.
 */
using UnityEngine;

public class GameStartEvent : MonoBehaviour
{

	public enum StartType
	{
		CutSceneStart,
		GameStart
	}


	public bool Live = false;
	public StartType _StartType = StartType.CutSceneStart;

	void OnTriggerEnter(Collider col)
	{
		if (Live) return;

		// 캐릭터가 아니면 처리하지 않습니다
		Unit unit = col.gameObject.GetComponent<Unit>();
		if (null == unit) return;

		Live = true;

		if (_StartType == StartType.CutSceneStart)
		{
			Singleton<EventListner>.instance.TriggerEvent("InGameStart", true);
		}
		else if (_StartType == StartType.GameStart)
		{
			Singleton<EventListner>.instance.TriggerEvent("CallGameStart", true);
		}
	}
}
