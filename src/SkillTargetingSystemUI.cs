using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the units a skill button acts for; allUnits are the player's units.
/// </summary>
public class SkillTargetingSystemUI : MonoBehaviour
{
	public List<Pc> allUnits = new List<Pc>();
}
