using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild war map: one tab per territory grade; the chosen grade shows its territories in pages of
/// three, and the top shows the player's guild and its territories.
/// </summary>
public class GuildWarPanel : UIBasePanel
{
	public class GradeData
	{
		public byte grade;
		public GameObject GradeObj;
	}

	public class LandData
	{
		public GuildLowData.LandDataInfo landInfo;
		public GameObject LandObj;
	}

	// Tab i shows grade i + 1.
	public GameObject[] GradeBtns;
	public AreasContent[] AreaPages;

	public UILabel GuildNameLbl;
	public UILabel LandCountLbl;
	public UILabel SapphireLbl;

	public GameObject WarInfoBtn;
	public GameObject MyLandBtn;
	public GameObject CloseBtn;

	public List<GradeData> GradeList = new List<GradeData>();
	public List<LandData> LandList = new List<LandData>();

	// Run once, after the next grade's territories are shown.
	public Action callback;

	GradeData curGrade;

	public override void Init()
	{
		base.Init();

		for (int i = 0; i < GradeBtns.Length; i++)
		{
			GradeData data = new GradeData();
			data.grade = (byte)(i + 1);
			data.GradeObj = GradeBtns[i];
			GradeList.Add(data);
			UIEventListener.Get(GradeBtns[i]).onClick = OnClickGrade;
		}

		UIEventListener.Get(WarInfoBtn).onClick = (go) => { UIMgr.Open("Guild/GuildWarLandInfosPopup", true); };
		UIEventListener.Get(MyLandBtn).onClick = (go) => { UIMgr.Open("Guild/GuildWarLandInfosPopup", false); };
		UIEventListener.Get(CloseBtn).onClick = (go) => { Close(); };
	}

	public override void LateInit()
	{
		base.LateInit();

		Singleton<WebSender>.instance.P_GUILD_WAR_INFO((res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			MyGuildInfoUpdate();
			OnClickGrade((curGrade != null ? curGrade : GradeList[0]).GradeObj);
		});
	}

	public void MyGuildInfoUpdate()
	{
		NetData netData = Immortal<NetData>.instance;
		netData.GuildWarMyLandList = netData.GetOccupiedTerritoryData(int.MaxValue);

		uint sapphire = 0;
		for (int i = 0; i < netData.GuildWarMyLandList.Count; i++)
		{
			GuildLowData.LandDataInfo info = LowDataMgr.GetGuildLandData(netData.GuildWarMyLandList[i].territory_id);
			if (info != null)
				sapphire += info.gSapphire;
		}

		GuildNameLbl.text = netData.MyGuildInfoData.guildData.guild_name;
		LandCountLbl.text = netData.GuildWarMyLandList.Count.ToString();
		SapphireLbl.text = string.Format("+{0}", sapphire);
	}

	public void OnClickGrade(GameObject obj)
	{
		GradeData grade = GradeList.Find(g => g.GradeObj == obj);
		if (grade == null)
			return;
		curGrade = grade;

		List<GuildLowData.LandDataInfo> lands = LowDataMgr.GetGuildLandList(grade.grade);
		LandList.Clear();
		for (int i = 0; i < AreaPages.Length; i++)
		{
			// A page is shown only when the grade has a territory for each of its slots.
			bool show = i * 3 + AreaPages[i].Areas.Length <= lands.Count;
			AreaPages[i].gameObject.SetActive(show);
			if (!show)
				continue;

			AreaPages[i].SettingAreas(i, grade.grade, this);
			for (int j = 0; j < AreaPages[i].Areas.Length; j++)
			{
				LandData land = new LandData();
				land.landInfo = AreaPages[i].Areas[j].LandInfo;
				land.LandObj = AreaPages[i].Areas[j].gameObject;
				LandList.Add(land);
			}
		}

		if (callback != null)
		{
			Action cb = callback;
			callback = null;
			cb();
		}
	}

	// Goes to the camps of the territory, as a tap on it does.
	public void OnClickLand(GameObject obj)
	{
		obj.GetComponent<AreaBaseContent>().GuildWarResultGoCampCallClickIn();
	}
}
