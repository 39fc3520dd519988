using UnityEngine;

/// <summary>
/// Unit skill order change: the client keeps no skill order, so nothing is stored.
/// </summary>
public class UnitSkillOrderModel : ProtocolModel
{
}
