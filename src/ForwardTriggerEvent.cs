using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forwards a collider's trigger events for units: TriggerEnter_Unit when a unit enters,
/// TriggerStay_Unit while one stays, at most once every StayDelay seconds per unit.
/// </summary>
public class ForwardTriggerEvent : MonoBehaviour
{
	public Action<Unit, ForwardTriggerEvent> TriggerEnter_Unit;
	public Action<Unit, ForwardTriggerEvent> TriggerStay_Unit;
	public float StayDelay;

	private Dictionary<Unit, float> lastStayTime = new Dictionary<Unit, float>();

	void OnTriggerEnter(Collider other)
	{
		Unit unit = other.GetComponentInParent<Unit>();
		if (unit == null)
			return;

		if (TriggerEnter_Unit != null)
			TriggerEnter_Unit(unit, this);
	}

	void OnTriggerStay(Collider other)
	{
		Unit unit = other.GetComponentInParent<Unit>();
		if (unit == null || TriggerStay_Unit == null)
			return;

		float last;
		if (lastStayTime.TryGetValue(unit, out last) && Time.time - last < StayDelay)
			return;

		lastStayTime[unit] = Time.time;
		TriggerStay_Unit(unit, this);
	}

	void OnTriggerExit(Collider other)
	{
		Unit unit = other.GetComponentInParent<Unit>();
		if (unit != null)
			lastStayTime.Remove(unit);
	}
}
