using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The units of the running game, by instance id, team, unit type and spawn group. A unit stays in
/// the team, type and group lists after it dies; it leaves allUnitDic when it is removed.
/// </summary>
public class CharacterMgr : MonoBehaviour
{
	public Dictionary<int, Unit> allUnitDic = new Dictionary<int, Unit>();
	public Dictionary<int, List<Unit>> allTeamDic = new Dictionary<int, List<Unit>>();
	public Dictionary<UnitType, List<Unit>> allTypeDic = new Dictionary<UnitType, List<Unit>>();
	public Dictionary<int, List<Unit>> unitGroupDic = new Dictionary<int, List<Unit>>();

	// Set by the game info: a unit started dying / a unit left allUnitDic.
	public Action<Unit> onDieUnit;
	public Action<Unit> onRemoveUnit;

	public void AddUnit(Unit unit)
	{
		allUnitDic[unit.GetInstanceID()] = unit;
		AddTo(allTeamDic, (int)unit.TeamID, unit);
		AddTo(allTypeDic, unit.UnitType, unit);
		if (unit.GroupNo != -1)
			AddTo(unitGroupDic, unit.GroupNo, unit);
	}

	static void AddTo<K>(Dictionary<K, List<Unit>> dic, K key, Unit unit)
	{
		List<Unit> list;
		if (!dic.TryGetValue(key, out list))
		{
			list = new List<Unit>();
			dic.Add(key, list);
		}
		if (!list.Contains(unit))
			list.Add(unit);
	}

	public void DieUnit(Unit unit)
	{
		if (onDieUnit != null)
			onDieUnit(unit);
	}

	public void RemoveUnit(Unit unit)
	{
		if (!allUnitDic.Remove(unit.GetInstanceID()))
			return;

		if (onRemoveUnit != null)
			onRemoveUnit(unit);
	}

	public List<Unit> AliveList(eTeamType team)
	{
		List<Unit> list;
		if (!allTeamDic.TryGetValue((int)team, out list))
			return new List<Unit>();
		return list.FindAll(unit => unit != null && !unit.IsDie);
	}

	/// <summary>
	/// The nearest living unit of team teamId within range of from and inside the angle (degrees)
	/// around its facing; null when none.
	/// </summary>
	public Unit FindTargetByTeam(int teamId, Unit from, float range, float angle)
	{
		List<Unit> list;
		if (!allTeamDic.TryGetValue(teamId, out list))
			return null;

		Unit nearest = null;
		float nearestDis = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			Unit unit = list[i];
			if (unit == null || unit == from || unit.IsDie)
				continue;

			Vector3 dir = unit.cachedTransform.position - from.cachedTransform.position;
			dir.y = 0f;
			float dis = dir.magnitude;
			if (dis > range || dis >= nearestDis)
				continue;
			if (dis > 0f && Vector3.Angle(from.cachedTransform.forward, dir) > angle * 0.5f)
				continue;

			nearest = unit;
			nearestDis = dis;
		}
		return nearest;
	}
}
