using UnityEngine;

/// <summary>
/// Sparring's result, opened by PVPGameInfo.EndGame with the outcome and, per side, the unit's gsn
/// and damage meter: the win flag and the damage each unit dealt. Town leaves the PvP state.
/// </summary>
public class SparringResultPanel : UIBasePanel
{
	public UILabel ResultLbl;
	public UILabel MyDamageLbl;
	public UILabel TargetDamageLbl;
	public GameObject TownBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(TownBtn).onClick = (go) =>
		{
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		ResultLbl.text = (bool)parameters[0] ? "WIN" : "LOSE";
		MyDamageLbl.text = Dealt((DamageMeter)parameters[2]).ToString("0");
		TargetDamageLbl.text = Dealt((DamageMeter)parameters[4]).ToString("0");
	}

	static float Dealt(DamageMeter meter)
	{
		float total = 0f;
		foreach (DamageMeter.DamageInfo hit in meter.HitList)
			total += hit.Damage;
		return total;
	}
}
