using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The quarry screen: the floors of the own mine (MY: take a free floor by an expedition, harvest a held one) or
/// of the matched player's mine (TARGET, Revenge: raid a floor). PlayRefreshDirection plays the refresh tweens
/// of the target list.
/// </summary>
public class QuarryPanel : UIBasePanel
{
	public UITweener[] RefreshTweens = new UITweener[0];
	// One per floor (floor n at n-1): its Label, StartBtn and HarvestBtn.
	public GameObject[] Floors = new GameObject[0];
	public GameObject HistoryBtn;
	public GameObject RaidBtn;
	public GameObject CloseBtn;

	private eQuarryType quarryType;

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < Floors.Length; i++)
		{
			int floor = i + 1;
			UIEventListener.Get(Floors[i].transform.FindChild("StartBtn").gameObject).onClick = (go) => StartFloor(floor);
			UIEventListener.Get(Floors[i].transform.FindChild("HarvestBtn").gameObject).onClick = (go) =>
			{
				Singleton<WebSender>.instance.BUILD_MINE_GETITEM(floor, (json) =>
				{
					if ((bool)json["success"]) SetFloors();
				});
			};
		}
		UIEventListener.Get(HistoryBtn).onClick = (go) => UIMgr.Open("QuarryHistoryPanel", 0);
		UIEventListener.Get(RaidBtn).onClick = (go) => UIMgr.Open("MineStartPanel", false);
		UIEventListener.Get(CloseBtn).onClick = (go) => Immortal<UIMgr>.instance.Prev(1);
	}

	public override void LateInit()
	{
		base.LateInit();
		if (parameters != null && parameters.Length > 0)
			quarryType = (eQuarryType)parameters[0];
		// The own floors and the guards of the free ones come fresh from the server.
		if (quarryType == eQuarryType.MY)
			Singleton<WebSender>.instance.BUILD_GET_MINEINFO((json) => SetFloors());
		SetFloors();
	}

	// MY lists the own floors, the other types the matched player's.
	private Dictionary<int, NetData.MineInfo> FloorInfos()
	{
		return quarryType == eQuarryType.MY ? Immortal<NetData>.instance.MineInfoDic : Immortal<NetData>.instance.MatchMineInfoDic;
	}

	private void SetFloors()
	{
		Dictionary<int, NetData.MineInfo> infos = FloorInfos();
		for (int i = 0; i < Floors.Length; i++)
		{
			bool held = infos.ContainsKey(i + 1);
			Floors[i].transform.FindChild("Label").GetComponent<UILabel>().text = (i + 1) + "F";
			// An expedition takes a free own floor; a raid attacks a floor the target holds.
			Floors[i].transform.FindChild("StartBtn").gameObject.SetActive(quarryType == eQuarryType.MY ? !held : held);
			Floors[i].transform.FindChild("HarvestBtn").gameObject.SetActive(quarryType == eQuarryType.MY && held);
		}
		HistoryBtn.SetActive(quarryType == eQuarryType.MY);
		RaidBtn.SetActive(quarryType == eQuarryType.MY);
	}

	// Opens the team setting of the floor: an expedition meets the floor's guards, a raid the target's units.
	private void StartFloor(int floor)
	{
		List<NetData.UnitData> enemy = new List<NetData.UnitData>();
		NetData.MineInfo info;
		if (quarryType == eQuarryType.MY)
		{
			info = new NetData.MineInfo();
			info.mine_id = (uint)floor;
			info.floor_number = floor;
		}
		else
			info = FloorInfos()[floor];
		enemy.AddRange(Immortal<NetData>.instance.MatchMineUnitInfoDic.Values);
		UIMgr.Open("QuarrySettingPanel", enemy, info, (int)quarryType);
	}

	public void PlayRefreshDirection()
	{
		for (int i = 0; i < RefreshTweens.Length; i++)
		{
			RefreshTweens[i].ResetToBeginning();
			RefreshTweens[i].PlayForward();
		}
	}
}
