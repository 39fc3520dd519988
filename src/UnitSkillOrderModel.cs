using UnityEngine;

/// <summary>
/// 영웅 스킬순서변경: the client keeps no skill order, so nothing is stored.
/// </summary>
public class UnitSkillOrderModel : ProtocolModel
{
}
