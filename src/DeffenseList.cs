using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The deck slots and the owned-unit list of the defence deck screen. ShowList fills the slots with
/// the deck of the panel's current tab, for the player's team or the viewed opponent (the type); a tap on
/// an owned unit puts it in or out of the tab's deck (Deck), which the panel's save sends.
/// </summary>
public class DeffenseList : ListBase<DeffensePanel>
{
	public DeffensePanel parent;
	public DeffenseSlot[] DeckSlots = new DeffenseSlot[0];
	public UIGrid Grid;

	private DeffenseSlot.TeamType teamType;
	private List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();
	public List<uint> Deck = new List<uint>();

	public override void ShowList(int type, params object[] args)
	{
		teamType = (DeffenseSlot.TeamType)type;

		Deck = new List<uint>(DeckGsns());
		Deck.RemoveAll(gsn => gsn == 0);
		ShowDeck();

		UnitDatas.Clear();
		if (teamType == DeffenseSlot.TeamType.MyTeam)
		{
			foreach (NetData.UnitData data in Immortal<NetData>.instance.GetUnitDatas().Values)
			{
				NetData.UnitSlotData slot = NetData.UnitSlotData.CreateSlotData(data, false);
				slot.bSelected = Deck.Contains(data.pc_gsn);
				UnitDatas.Add(slot);
			}
		}
		SortUnit(Singleton<SorttingUnit>.instance.SortTabState);
	}

	// Sorts the owned units by the sort tab idx and rebuilds their rows.
	public void SortUnit(int idx)
	{
		Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, (SorttingUnit.SortState)idx, false);

		ClearContents();
		GameObject prefab = Resources.Load("UI/UnitkeepInvenContent") as GameObject;
		for (int i = 0; i < UnitDatas.Count; i++)
		{
			GameObject go = AddContents(prefab, Grid.transform);
			go.GetComponent<UnitkeepInvenContent>().Init(UnitDatas[i]);
			go.GetComponent<UnitkeepInvenContent>().CallBack = OnClickUnit;
		}
		Grid.Reposition();
	}

	// The slots show the deck in order; those past the tab's size stay empty.
	void ShowDeck()
	{
		int size = DeckGsns().Length;
		for (int i = 0; i < DeckSlots.Length; i++)
			DeckSlots[i].Init(i < size && i < Deck.Count ? Deck[i] : 0u, teamType);
	}

	void OnClickUnit(GameObject go)
	{
		UnitkeepInvenContent cnt = go.GetComponent<UnitkeepInvenContent>();
		uint gsn = cnt.SlotData.unitData.pc_gsn;
		if (cnt.SlotData.bSelected)
			Deck.Remove(gsn);
		else if (Deck.Count < DeckGsns().Length)
			Deck.Add(gsn);
		else
			return;
		cnt.Choice(!cnt.SlotData.bSelected);
		ShowDeck();
	}

	uint[] DeckGsns()
	{
		switch (parent.curTab)
		{
			case DeffensePanel.TabType.Arena:
				NetData.ArenaDeckInfo a = parent.DeffenseArenaData;
				return new uint[] { a.arena_pc_gsn_1, a.arena_pc_gsn_2, a.arena_pc_gsn_3, a.arena_pc_gsn_4, a.arena_pc_gsn_5 };
			case DeffensePanel.TabType.Guild:
				NetData.GuildDeckInfo g = parent.DeffenseGuildData;
				return new uint[] { g.guild_pc_gsn_1, g.guild_pc_gsn_2, g.guild_pc_gsn_3, g.guild_pc_gsn_4, g.guild_pc_gsn_5, g.guild_pc_gsn_6, g.guild_pc_gsn_7, g.guild_pc_gsn_8, g.guild_pc_gsn_9 };
			case DeffensePanel.TabType.Honor:
				NetData.HonorDeckInfo h = parent.DeffenseHonorData;
				return new uint[] { h.honor_pc_gsn_1, h.honor_pc_gsn_2, h.honor_pc_gsn_3, h.honor_pc_gsn_4, h.honor_pc_gsn_5 };
			default:
				NetData.PVPDeckInfo p = parent.DeffenseData;
				return new uint[] { p.pvp_pc_gsn_1, p.pvp_pc_gsn_2, p.pvp_pc_gsn_3 };
		}
	}
}
