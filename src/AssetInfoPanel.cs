using UnityEngine;

/// <summary>
/// Top bar over the screens: the account's assets, the screen title with its back button, and the
/// new-mail mark. Opened with the asset set to show and, optionally, whether the back button shows.
/// </summary>
public class AssetInfoPanel : UIBasePanel
{
	public enum eAssetInfo
	{
		None,
		Village,
		Other,
		Guild,
		WorldBoss,
	}

	public eAssetInfo curAssetInfo = eAssetInfo.Village;

	public GameObject TitleGroup;
	public GameObject TitleBackPanel;
	public GameObject BackBtn;
	public UILabel TitleLbl;

	public GameObject AssetGroup;
	public UILabel GoldLbl;
	public UILabel CashLbl;
	public UILabel EnergyLbl;
	public UILabel HonorLbl;
	public UILabel RaidTicketLbl;

	public GameObject MailNewMark;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(BackBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};

		Singleton<EventListner>.instance.RegisterListner("OnUpdateAssets", OnUpdateAssets);
		Singleton<EventListner>.instance.RegisterListner("OnNewMailCheck", OnNewMailCheck);
	}

	public override void LateInit()
	{
		base.LateInit();

		if (parameters != null && parameters.Length > 0)
		{
			curAssetInfo = (eAssetInfo)parameters[0];
		}

		// The second parameter hides the title's back button when false.
		bool backActive = true;
		if (parameters != null && parameters.Length > 1)
		{
			backActive = (bool)parameters[1];
		}

		// The village has no screen title; every other screen shows one.
		TitleGroup.SetActive(curAssetInfo != eAssetInfo.Village);
		TitleBackPanel.SetActive(backActive);
		AssetGroup.SetActive(curAssetInfo != eAssetInfo.None);

		// Guild and world boss screens show their own point instead of the energy.
		HonorLbl.gameObject.SetActive(curAssetInfo == eAssetInfo.Guild);
		RaidTicketLbl.gameObject.SetActive(curAssetInfo == eAssetInfo.WorldBoss);
		EnergyLbl.gameObject.SetActive(curAssetInfo == eAssetInfo.Village || curAssetInfo == eAssetInfo.Other);

		SetAssets();
		OnNewMailCheck();
	}

	public void SetTitleName(string title)
	{
		TitleLbl.text = title;
	}

	void SetAssets()
	{
		NetData netData = Immortal<NetData>.instance;
		GoldLbl.text = netData.Gold.ToString("N0");
		CashLbl.text = netData.Cash.ToString("N0");
		EnergyLbl.text = string.Format("{0}/{1}", (int)netData.Energy, netData.EnergyMax);
		HonorLbl.text = netData.Honor.ToString("N0");
		RaidTicketLbl.text = string.Format("{0}/{1}", netData.RaidTicket, netData.RaidMax);
	}

	void OnUpdateAssets(object obj)
	{
		SetAssets();
	}

	void OnNewMailCheck(object obj)
	{
		OnNewMailCheck();
	}

	public void OnNewMailCheck()
	{
		MailNewMark.SetActive(Immortal<NetData>.instance.NewMail);
	}

	// An essence is an item; its sprite is the item's icon.
	public static void SetEssenceSprite(UISprite sprite, uint essenceId)
	{
		ItemLowData.DataInfo info = LowDataMgr.GetItemLowdata(essenceId);
		sprite.spriteName = info != null ? info.icon : string.Empty;
	}

	public override void OnDestroy()
	{
		Singleton<EventListner>.instance.RemoveEvent("OnUpdateAssets", OnUpdateAssets);
		Singleton<EventListner>.instance.RemoveEvent("OnNewMailCheck", OnNewMailCheck);
		base.OnDestroy();
	}
}
