using UnityEngine;

/// <summary>
/// The base of every unit: its group, team and type, its model and the animator that plays the
/// model's clips. Display models (collection screens) use it alone.
/// </summary>
public class GK_BaseUnit : MonoBehaviour
{
	public int GroupNo = -1;
	public byte TeamID;
	public UnitType UnitType;

	public UnitModelObject Model = new UnitModelObject();
	public UnitAnimator Animator = new UnitAnimator();

	public void Init(int groupNo, byte teamId, UnitType unitType, bool displayOnly)
	{
		GroupNo = groupNo;
		TeamID = teamId;
		UnitType = unitType;
	}
}
