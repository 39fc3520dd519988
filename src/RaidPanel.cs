using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The raid menu, opened with the raid kind (eRaidType) to show. One RaidContent row a raid area
/// (its first difficulty's row); choosing an area lists its difficulties in RaidDiffList. The tabs
/// switch between the raids and the secret dungeon, which is open only while the account has one.
/// </summary>
public class RaidPanel : UIBasePanel
{
	public GameObject RaidTabBtn;
	public GameObject SecretTabBtn;
	public UIGrid ContentGrid;
	public GameObject ContentPrefab;
	public RaidDiffList DiffList;

	byte selectArea;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(RaidTabBtn).onClick = delegate(GameObject go)
		{
			SetRaidType(eRaidType.Main);
		};
		UIEventListener.Get(SecretTabBtn).onClick = delegate(GameObject go)
		{
			if (!Immortal<NetData>.instance.GetActiveSecretDungeon())
			{
				Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nodungeon).title);
				return;
			}
			SetRaidType(eRaidType.Secret);
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other).GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5000017).title);
		if (parameters == null || parameters.Length == 0)
			return;

		SetRaidType((eRaidType)parameters[0]);
	}

	void SetRaidType(eRaidType type)
	{
		Immortal<NetData>.instance.curRaidType = type;
		selectArea = 0;
		ShowAreas();
	}

	// The first row of each area, in table order.
	List<object> AreaRows()
	{
		List<object> rows = new List<object>();
		List<byte> areas = new List<byte>();
		if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
		{
			foreach (RaidLowData.SecretDataInfo info in LowDataMgr.GetSecretRaidDataList())
			{
				if (areas.Contains(info.areaType))
					continue;
				areas.Add(info.areaType);
				rows.Add(info);
			}
		}
		else
		{
			foreach (RaidLowData.DataInfo info in LowDataMgr.GetRaidDataList())
			{
				if (areas.Contains(info.areaType))
					continue;
				areas.Add(info.areaType);
				rows.Add(info);
			}
		}
		return rows;
	}

	void ShowAreas()
	{
		for (int i = ContentGrid.transform.childCount - 1; i >= 0; i--)
			Destroy(ContentGrid.transform.GetChild(i).gameObject);

		List<object> rows = AreaRows();
		if (selectArea == 0 && rows.Count > 0)
			selectArea = AreaOf(rows[0]);

		for (int i = 0; i < rows.Count; i++)
		{
			byte area = AreaOf(rows[i]);
			GameObject go = Instantiate(ContentPrefab) as GameObject;
			go.name = "Area" + area;
			go.transform.parent = ContentGrid.transform;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			go.GetComponent<RaidContent>().Init(rows[i], area == selectArea);
			UIEventListener.Get(go).onClick = delegate(GameObject sender)
			{
				selectArea = area;
				ShowAreas();
			};
		}
		ContentGrid.repositionNow = true;

		DiffList.ShowList(selectArea);
	}

	static byte AreaOf(object row)
	{
		RaidLowData.DataInfo info = row as RaidLowData.DataInfo;
		return info != null ? info.areaType : (row as RaidLowData.SecretDataInfo).areaType;
	}

	// The difficulty chosen in the list: the ready screen of that raid.
	public void OnSelectDiff(uint raidId)
	{
		RaidDiffList.SelectRaidID = raidId;
		UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, raidId);
	}
}
