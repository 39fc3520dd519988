using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's units for the guild war attack deck: a tap puts a unit in or out of the deck (three
/// units a round, three rounds), the save button sends the deck and starts the attack with it.
/// </summary>
public class GuildAtkDeckSettingList : MonoBehaviour
{
	const int DeckMax = 9;

	public GuildAtkDeckSetPanel _parentPanel;

	public UIScrollView ScrollView;
	public GameObject Grid;
	public GameObject SlotPrefab;
	public UIButton SaveBtn;
	public UILabel DeckCountLbl;

	List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();
	List<uint> deck = new List<uint>();
	ObjectPaging paging;

	private bool bEnter = false;
	private int NowIdx = -1;

	void Start()
	{
		UIEventListener.Get(SaveBtn.gameObject).onClick = OnClickSave;
	}

	public void ShowList()
	{
		deck = new List<uint>(Immortal<NetData>.instance.GuildDeckList);
		deck.RemoveAll(gsn => gsn == 0);

		UnitDatas.Clear();
		foreach (var unitInfo in Immortal<NetData>.instance.GetUnitDatas())
		{
			if (DataManager.GetInvenType(unitInfo.Value.pc_position, InvenType.Inven))
			{
				NetData.UnitSlotData unitdata = new NetData.UnitSlotData();
				unitdata.Setup(unitInfo.Value, eInvenType.DeffenseDeck, true, deck.Contains(unitInfo.Value.pc_gsn));
				UnitDatas.Add(unitdata);
			}
		}

		// The first sort keeps the tab's direction; later taps on the same tab reverse it.
		bEnter = false;
		SortUnit(Singleton<SorttingUnit>.instance.SortTabState);
		bEnter = true;
		DeckCountUpdate();
	}

	public void SortUnit(int idx)
	{
		if (idx == 0)
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Get, bEnter && NowIdx == idx);
		else if (idx == 1)
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Grade, bEnter && NowIdx == idx);
		else if (idx == 2)
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Level, bEnter && NowIdx == idx);
		else if (idx == 3)
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Element, bEnter && NowIdx == idx);

		NowIdx = idx;

		if (paging == null)
			paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid, SlotPrefab, 1, 16, UnitDatas.Count, 5.0f, PagingObject, ObjectPaging.eScrollType.Horizontal, UnitDatas.Count < 17);
		else
			paging.NowCreate(UnitDatas.Count);
	}

	void PagingObject(int idx, GameObject obj)
	{
		UnitkeepInvenContent cnt = obj.GetComponent<UnitkeepInvenContent>();
		if (idx < UnitDatas.Count)
		{
			obj.SetActive(true);
			cnt.Init(UnitDatas[idx]);
			cnt.CallBack = OnClickUnit;
		}
		else
		{
			obj.SetActive(false);
		}
	}

	void OnClickUnit(GameObject go)
	{
		UnitkeepInvenContent cnt = go.GetComponent<UnitkeepInvenContent>();
		uint gsn = cnt.SlotData.unitData.pc_gsn;

		if (cnt.SlotData.bSelected)
		{
			deck.Remove(gsn);
			cnt.Choice(false);
		}
		else
		{
			if (deck.Count >= DeckMax)
				return;
			deck.Add(gsn);
			cnt.Choice(true);
		}
		DeckCountUpdate();
	}

	void DeckCountUpdate()
	{
		DeckCountLbl.text = string.Format("{0}/{1}", deck.Count, DeckMax);
	}

	void OnClickSave(GameObject go)
	{
		// An empty deck is refused before the attack, as the ready screen refuses one.
		if (deck.Count == 0)
		{
			StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(1517).desc));
			return;
		}
		List<uint> sendDeck = new List<uint>(deck);
		Singleton<WebSender>.instance.P_GUILD_DECK(sendDeck, (res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			Immortal<NetData>.instance.GuildDeckList = sendDeck;

			// The saved deck attacks the panel's camp; the battle is the PvP state's. Past the day's free entries it is paid in ruby.
			Immortal<NetData>.instance.GuildWarTicketPaidRuby = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Guild).daily_ticket_cnt >= (int)LowDataMgr.GetConfigValue("Guild_War_EnterCount") ? NetData.GuildWarPaidType.PAID : NetData.GuildWarPaidType.FREE;
			uint terrGuildGsn = _parentPanel.Guilddata != null ? _parentPanel.Guilddata.guild_gsn : 0;
			Singleton<WebSender>.instance.P_GUILD_WAR_START(_parentPanel.LandInfo.index, _parentPanel.CampId, terrGuildGsn, sendDeck, (res2) =>
			{
				if ((string)res2["ecode"] != "0")
					return;

				// The result screen names the camper: the land's bots, or the camp's defender.
				NetData.GW_IsBot = _parentPanel.isBot;
				NetData.GW_CamperName = _parentPanel.isBot ? "NPC" : _parentPanel.CampData.user_nickname;
				NetData.GW_CamperLevel = _parentPanel.isBot ? _parentPanel.LandInfo.noSetUnitLevel : _parentPanel.CampData.user_level;
				if (!_parentPanel.isBot)
					NetData.GW_CamperData = new NetData.GuildWarAttackerCampData { user_nickname = _parentPanel.CampData.user_nickname, user_rep_id = _parentPanel.CampData.user_rep_id };
				PVPGameState.GuildMatch = true;
				Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
			});
		});
	}
}
