using UnityEngine;

/// <summary>
/// The small shop opened over other screens when rubies run short. Opened with a bool: true lists
/// the guild shop (its sapphire goods and the guild buffs), false the goods paid through the
/// market. Its items call the *CountUpdate methods after a purchase, so the asset labels show the
/// new amounts.
/// </summary>
public class MiniShopPanel : UIBasePanel
{
	public UILabel GuildGoldLbl;
	public UILabel SapphireLbl;
	public UILabel CashLbl;

	public UIGrid Grid;
	public GameObject ItemPrefab;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(CloseBtn).onClick = (sender) => Close();
	}

	public override void LateInit()
	{
		base.LateInit();
		bool guild = parameters.Length > 0 && (bool)parameters[0];

		for (int i = Grid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(Grid.transform.GetChild(i).gameObject);
		}

		foreach (StoreLowData.DataInfo data in LowDataMgr.GetStoreDic().Values)
		{
			if (guild ? data.category == (uint)eShopCategory.GUILD_SHOP : data.buyCostType == 4)
				AddItem(data);
		}
		if (guild)
		{
			foreach (StoreLowData.GuildInfo data in LowDataMgr.GetGuildShopDic().Values)
			{
				AddItem(data);
			}
		}
		Grid.repositionNow = true;

		CashCountUpdate();
		SapphierCountUpdate();
		GuildGoldCountUpdate();
	}

	void AddItem(object data)
	{
		GameObject go = Instantiate(ItemPrefab) as GameObject;
		go.name = "Item" + Grid.transform.childCount;
		go.transform.parent = Grid.transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		go.GetComponent<MiniShopItem>().Init(data, this);
	}

	public void CashCountUpdate()
	{
		CashLbl.text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.userInfo.cash);
	}

	public void SapphierCountUpdate()
	{
		SapphireLbl.text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.userInfo.sapphire);
	}

	public void GuildGoldCountUpdate()
	{
		GuildGoldLbl.text = UnitSummonPanel.SetValueComma((long)Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gold);
	}
}
