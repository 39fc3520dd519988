using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unit summon screen of the summon building: one hero (summon type 1) or ten (type 2) for rubies, at the
/// Summon_Ruby_Cost / Summon_Ruby_Ten_Cost config prices. The summoned heroes' names are listed after a summon.
/// SetValueComma formats amounts for the price and reward labels.
/// </summary>
public class UnitSummonPanel : UIBasePanel
{
	public GameObject OneBtn;
	public GameObject TenBtn;
	public GameObject CloseBtn;
	public UILabel OnePriceLbl;
	public UILabel TenPriceLbl;
	public UILabel ResultLbl;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OneBtn).onClick = (sender) => Summon(1, "Summon_Ruby_Cost");
		UIEventListener.Get(TenBtn).onClick = (sender) => Summon(2, "Summon_Ruby_Ten_Cost");
		UIEventListener.Get(CloseBtn).onClick = (sender) => Immortal<UIMgr>.instance.Prev();
	}

	public override void LateInit()
	{
		base.LateInit();

		OnePriceLbl.text = SetValueComma((long)LowDataMgr.GetConfigValue("Summon_Ruby_Cost"));
		TenPriceLbl.text = SetValueComma((long)LowDataMgr.GetConfigValue("Summon_Ruby_Ten_Cost"));
		ResultLbl.text = string.Empty;
	}

	// A summon the rubies don't cover shows the shortfall and sends nothing.
	void Summon(byte summonType, string costName)
	{
		uint cost = (uint)LowDataMgr.GetConfigValue(costName);
		if (Immortal<NetData>.instance.Cash < cost)
		{
			Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(50052).desc, cost - Immortal<NetData>.instance.Cash));
			return;
		}

		Immortal<NetData>.instance.UnitSummonRuby = true;
		NetCallBack done = (TinyJSON.Variant json) =>
		{
			if ((bool)json["success"] == false)
				return;

			List<string> names = new List<string>();
			foreach (NetData.GachaDataGroup group in Immortal<NetData>.instance.NewGachaDataList)
			{
				foreach (NetData.GachaData gacha in group.listGacha)
				{
					if (gacha.userPc != null)
						names.Add(LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(gacha.userPc.pc_id, 0).stringId).title);
				}
			}
			ResultLbl.text = string.Join(", ", names.ToArray());
			Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
		};

		if (summonType == 2)
			Singleton<WebSender>.instance.P_BUILD_SUMMON_TEN(summonType, done);
		else
			Singleton<WebSender>.instance.P_BUILD_SUMMON(summonType, done);
	}

	// 1234567 -> "1,234,567"
	public static string SetValueComma(long value)
	{
		return value.ToString("#,##0");
	}
}
