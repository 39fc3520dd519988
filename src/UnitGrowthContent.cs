using UnityEngine;

/// <summary>
/// One slot of the auto-growth queue. Init takes { locked, unit gsn }: a locked slot shows the
/// lock, an open one the unit's icon and level or nothing; null leaves the slot blank.
/// </summary>
public class UnitGrowthContent : MonoBehaviour
{
	public UISprite Icon;
	public UILabel LvLbl;
	public GameObject LockObj;
	public UISprite MaxLevelMedal;

	public bool bLock;
	public uint UnitGsn;

	public void Init(params object[] args)
	{
		bLock = args != null && (bool)args[0];
		UnitGsn = args != null && args.Length > 1 ? (uint)args[1] : 0u;

		LockObj.SetActive(bLock);
		NetData.UnitData unit = UnitGsn != 0 ? Immortal<NetData>.instance.GetUnitData(UnitGsn) : null;
		Icon.gameObject.SetActive(unit != null);
		LvLbl.gameObject.SetActive(unit != null);
		MaxLevelMedal.gameObject.SetActive(false);
		if (unit == null)
			return;

		NetData.UnitSlotData slot = NetData.UnitSlotData.CreateSlotData(unit, false);
		Immortal<AtlasMgr>.instance.SetUnitTex(Icon, slot.UnitIcon);
		LvLbl.text = slot.Level.ToString();
	}
}
