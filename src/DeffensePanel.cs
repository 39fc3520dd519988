/*
 * Edits and saves the player's defensive decks for four modes (PVP, arena, guild, honor) on one
 * tabbed panel, or shows an opponent's PVP deck when one is passed in as a parameter. Init wires
 * the buttons and the sorting tab. LateInit pulls the four current decks from NetData, picks own
 * or enemy view and records each deck as a baseline in the First* fields. Tab changes are gated by
 * account level and redraw the list through SetTab and ShowList. Saving sends the list's deck for
 * the current tab, and on success the matching Set*UnitPosition compares baseline and new deck,
 * adjusts pc_position of each changed unit, moves the baseline forward and steps the UI back.
 */
using UnityEngine;
using System.Collections.Generic;
public class DeffensePanel : UIBasePanel
{
	/// <summary>
	/// Tab order must match the TabGroup order, since SetTab compares each tab's index with
	/// (int)curTab and OnClickTab parses the clicked object's name into this enum.
	/// </summary>
	public enum TabType
    {
        Pvp,
        Arena,
        Guild,
        Honor,
    }
    public TabType curTab;
    public GameObject[] TabGroup;
    public DeffenseList deffenselist;
    public GameObject CloseBtn;
    public GameObject QuestionBtn;    
    public GameObject SaveBtn;
    /// <summary>
    /// Baselines of the four decks as last loaded or saved; the Set*UnitPosition methods diff the
    /// edited deck against these to find units that joined or left.
    /// </summary>
    public NetData.PVPDeckInfo FirstPvpDeck = new NetData.PVPDeckInfo();
    public NetData.ArenaDeckInfo FirstArenaDeck = new NetData.ArenaDeckInfo();
    public NetData.GuildDeckInfo FirstGuildDeck = new NetData.GuildDeckInfo();
    public NetData.HonorDeckInfo FirstHonorDeck = new NetData.HonorDeckInfo();

    /// <summary>
    /// Working decks shown and edited through the list; LateInit fills them from NetData, and
    /// DeffenseData may instead hold an opponent's deck passed in as a parameter.
    /// </summary>
    public NetData.PVPDeckInfo DeffenseData;
    public NetData.ArenaDeckInfo DeffenseArenaData;
    public NetData.GuildDeckInfo DeffenseGuildData;
    public NetData.HonorDeckInfo DeffenseHonorData;

    SorttingTab sSorttingTab;
    
    //VS panel에서 덱띄워서 볼 때는 Target유닛만 보여야 한다.
    public DeffenseSlot.TeamType _TeamType;

	public override void Init ()
	{
		base.Init ();
        // The close button does nothing while a tutorial runs; otherwise it steps the UI back one
        // level and closes this panel.
        UIEventListener.Get(CloseBtn).onClick = (GameObject sender) =>
        {
            if(TutorialMgr.TutorialActive == false)
            {
                Immortal<UIMgr>.instance.Prev(1);
                Close();
            }
        };

        // Only the first three tab labels are set here, so TabGroup needs at least three entries.
        TabGroup[0].transform.FindChild("Label").GetComponent<UILabel>().text = "PVP";
        TabGroup[1].transform.FindChild("Label").GetComponent<UILabel>().text = "ARENA";
        TabGroup[2].transform.FindChild("Label").GetComponent<UILabel>().text = "GUILD";

        for( int i = 0; i < TabGroup.Length ; i ++ )
        {
            // Every tab shares one handler, which tells them apart by the clicked object's name.
            UIEventListener.Get(TabGroup[i]).onClick = OnClickTab;
        }

        UIEventListener.Get(SaveBtn).onClick = OnClickSave;

        UIEventListener.Get(QuestionBtn).onClick = (GameObject sender) => {

            UIMgr.GoToGameOption( 3, 0 );
        };

		// The sorting tab is created under this panel at a fixed offset, drawn at depth 42, and
		// handed the list's SortUnit.
		sSorttingTab = Immortal<UIMgr>.instance.CreateSortTap( transform , new Vector3(-510,-270,-500));
		sSorttingTab.GetComponent<UIPanel>().depth = 42;
		sSorttingTab.Init (deffenselist.SortUnit);
	}   


	
	public override void LateInit ()
	{
		base.LateInit ();

        // Hides the town's building board and light while this panel is open; Prev turns the light
        // back on.
        if(BuildingBoardPanel.Instance != null)
            BuildingBoardPanel.Instance.AllActive(false, true);

		if(TownState.TownLight != null)
			TownState.TownLight.SetActive(false);

        deffenselist.parent = this;

        // The decks are read from NetData on every open, so earlier edits that were not saved are
        // dropped.
        DeffenseData = Immortal<NetData>.instance.pvpDeffenseDeckInfo;
        DeffenseArenaData = Immortal<NetData>.instance.arenaDeffenseDeckInfo;
        DeffenseGuildData = Immortal<NetData>.instance.GuildDeckData;
        DeffenseHonorData = Immortal<NetData>.instance.honorDeffenseDeckInfo;

        
        SetTab();

        // A parameter means an opponent's PVP deck is viewed: it replaces DeffenseData and the
        // list is drawn for the enemy team (value 1); with none, the player's own decks are drawn
        // (value 0).
        if (parameters.Length > 0)
        {
            DeffenseData = parameters[0] as NetData.PVPDeckInfo;

            _TeamType = DeffenseSlot.TeamType.EnermyTeam;
            deffenselist.ShowList((int)_TeamType);
        }
        else
        {
            _TeamType = DeffenseSlot.TeamType.MyTeam;
            deffenselist.ShowList((int)_TeamType);
        }

        // Baselines are taken after DeffenseData may have been replaced, so in enemy view the PVP
        // baseline is the opponent's deck.
        FirstPvpDeck.Set(DeffenseData);
        FirstArenaDeck.Set(DeffenseArenaData);
        FirstGuildDeck.Set(DeffenseGuildData);
        FirstHonorDeck.Set(DeffenseHonorData);
		sSorttingTab.LateInit();
		GameObject pvpPanel = UIMgr.GetUI("Pvp/PvpPanel");

		if(pvpPanel != null && pvpPanel.activeSelf == true)
		{
			// While the PVP panel is open, this panel's z is the PVP panel's z minus this panel's
			// Depth plus the PVP panel's ZThickness; for example z -100, Depth 10 and ZThickness
			// 50 give -160.
			this.transform.localPosition = new Vector3(0,0,pvpPanel.transform.localPosition.z - (Depth + pvpPanel.GetComponent<UIBasePanel>().ZThickness));
		}
	}	

    public override PrevReturnType Prev()
    {    
		// Undoes the town light hiding from LateInit before the normal back step.
		if(TownState.TownLight != null)
			TownState.TownLight.SetActive(true);

        return base.Prev();
    }

    /// <summary>
    /// Switches tabs by index (0 PVP, 1 arena, 2 guild, 3 honor), like OnClickTab, but a tab the
    /// account level does not allow falls back to PVP with a toast instead of restoring the
    /// previous tab.
    /// </summary>
    public void SetTabIdx( int tab ) 
    {
        curTab = (TabType)tab;

        // Each check compares UserLevel with a config level; the toast formats that required level
        // into a localized text.
        if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("PvpArena_Penetrate_AccountLevel") && curTab == TabType.Arena )
        {
            curTab = TabType.Pvp;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale( 1731 ).desc, LowDataMgr.GetConfigValue("PvpArena_Penetrate_AccountLevel")));
            return;
        }

        if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("Guild_Make_Level") && curTab == TabType.Guild)
        {
            curTab = TabType.Pvp;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1539).desc, LowDataMgr.GetConfigValue("Guild_Make_Level")));
            return;
        }
        if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("PvpHonor_Penetrate_AccountLevel") && curTab == TabType.Honor)
        {
            curTab = TabType.Pvp;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1539).desc, LowDataMgr.GetConfigValue("PvpHonor_Penetrate_AccountLevel")));
            return;
        }

        SetTab();
        // The list is redrawn as the player's own team (0) whatever _TeamType holds.
        deffenselist.ShowList(0);
    }

    /// <summary>
    /// Applies a saved PVP deck: collects the non-zero unit ids of the baseline and of the new
    /// deck, subtracts 8 from pc_position of each unit that left and adds 8 to each unit that
    /// joined, leaving units in both untouched. For example baseline {11, 12, 0} and new deck {12,
    /// 13, 0} lower unit 11 by 8 and raise unit 13 by 8.
    /// </summary>
    public void SetUnitPosition()
    {
        List<uint> firstUnitList = new List<uint>();
        if (FirstPvpDeck.pvp_pc_gsn_1 != 0)
            firstUnitList.Add(FirstPvpDeck.pvp_pc_gsn_1);
        if (FirstPvpDeck.pvp_pc_gsn_2 != 0)
            firstUnitList.Add(FirstPvpDeck.pvp_pc_gsn_2);
        if (FirstPvpDeck.pvp_pc_gsn_3 != 0)
            firstUnitList.Add(FirstPvpDeck.pvp_pc_gsn_3);

        List<uint> unitlist = new List<uint>();
        if (DeffenseData.pvp_pc_gsn_1 != 0)
            unitlist.Add(DeffenseData.pvp_pc_gsn_1);
        if (DeffenseData.pvp_pc_gsn_2 != 0)
            unitlist.Add(DeffenseData.pvp_pc_gsn_2);
        if (DeffenseData.pvp_pc_gsn_3 != 0)
            unitlist.Add(DeffenseData.pvp_pc_gsn_3);

        for (int i = 0; i < firstUnitList.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(firstUnitList[i]);

            if (unitlist.Contains(firstUnitList[i]) == false)
            {
                data.pc_position -= 8u;
            }
        }

        for (int i = 0; i < unitlist.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(unitlist[i]);
            if (firstUnitList.Contains(unitlist[i]) == false)
            {
                data.pc_position += 8u;
            }
        }           

        // The new deck becomes the baseline so a later save only diffs changes made since this
        // one; doing this before the loops would make both lists equal and change nothing.
        FirstPvpDeck.Set(DeffenseData);

        // Shows a saved toast, reports tutorial event 505 and steps the UI back one level.
        Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(90502).desc);
        TutorialMgr.SendEvent(505);
		Immortal<UIMgr>.instance.Prev(1);
    }

    /// <summary>
    /// Same diff as SetUnitPosition over the five arena slots, with a step of 64 on pc_position.
    /// </summary>
    public void SetArenaUnitPosition()
    {
        List<uint> firstUnitList = new List<uint>();
        if (FirstArenaDeck.arena_pc_gsn_1 != 0)
            firstUnitList.Add(FirstArenaDeck.arena_pc_gsn_1);
        if (FirstArenaDeck.arena_pc_gsn_2 != 0)
            firstUnitList.Add(FirstArenaDeck.arena_pc_gsn_2);
        if (FirstArenaDeck.arena_pc_gsn_3 != 0)
            firstUnitList.Add(FirstArenaDeck.arena_pc_gsn_3);
        if (FirstArenaDeck.arena_pc_gsn_4 != 0)
            firstUnitList.Add(FirstArenaDeck.arena_pc_gsn_4);
        if (FirstArenaDeck.arena_pc_gsn_5 != 0)
            firstUnitList.Add(FirstArenaDeck.arena_pc_gsn_5);

        List<uint> unitlist = new List<uint>();
        if (DeffenseArenaData.arena_pc_gsn_1 != 0)
            unitlist.Add(DeffenseArenaData.arena_pc_gsn_1);
        if (DeffenseArenaData.arena_pc_gsn_2 != 0)
            unitlist.Add(DeffenseArenaData.arena_pc_gsn_2);
        if (DeffenseArenaData.arena_pc_gsn_3 != 0)
            unitlist.Add(DeffenseArenaData.arena_pc_gsn_3);
        if (DeffenseArenaData.arena_pc_gsn_4 != 0)
            unitlist.Add(DeffenseArenaData.arena_pc_gsn_4);
        if (DeffenseArenaData.arena_pc_gsn_5 != 0)
            unitlist.Add(DeffenseArenaData.arena_pc_gsn_5);

        for (int i = 0; i < firstUnitList.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(firstUnitList[i]);

            if (unitlist.Contains(firstUnitList[i]) == false)
            {
                data.pc_position -= 64u;
            }
        }

        for (int i = 0; i < unitlist.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(unitlist[i]);
            if (firstUnitList.Contains(unitlist[i]) == false)
            {
                data.pc_position += 64u;
            }
        }

        FirstArenaDeck.Set(DeffenseArenaData);

        Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(90502).desc);
        TutorialMgr.SendEvent(505);
        Immortal<UIMgr>.instance.Prev(1);
    }

    /// <summary>
    /// Same diff over the nine guild slots with a step of 32; unlike PVP and arena it sends no
    /// tutorial event.
    /// </summary>
    public void SetGuildUnitPosition()
    {
        List<uint> firstUnitList = new List<uint>();
        if (FirstGuildDeck.guild_pc_gsn_1 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_1);
        if (FirstGuildDeck.guild_pc_gsn_2 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_2);
        if (FirstGuildDeck.guild_pc_gsn_3 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_3);
        if (FirstGuildDeck.guild_pc_gsn_4 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_4);
        if (FirstGuildDeck.guild_pc_gsn_5 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_5);
        if (FirstGuildDeck.guild_pc_gsn_6 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_6);
        if (FirstGuildDeck.guild_pc_gsn_7 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_7);
        if (FirstGuildDeck.guild_pc_gsn_8 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_8);
        if (FirstGuildDeck.guild_pc_gsn_9 != 0)
            firstUnitList.Add(FirstGuildDeck.guild_pc_gsn_9);

        List<uint> unitlist = new List<uint>();
        if (DeffenseGuildData.guild_pc_gsn_1 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_1);
        if (DeffenseGuildData.guild_pc_gsn_2 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_2);
        if (DeffenseGuildData.guild_pc_gsn_3 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_3);
        if (DeffenseGuildData.guild_pc_gsn_4 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_4);
        if (DeffenseGuildData.guild_pc_gsn_5 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_5);
        if (DeffenseGuildData.guild_pc_gsn_6 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_6);
        if (DeffenseGuildData.guild_pc_gsn_7 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_7);
        if (DeffenseGuildData.guild_pc_gsn_8 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_8);
        if (DeffenseGuildData.guild_pc_gsn_9 != 0)
            unitlist.Add(DeffenseGuildData.guild_pc_gsn_9);

        for (int i = 0; i < firstUnitList.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(firstUnitList[i]);

            if (unitlist.Contains(firstUnitList[i]) == false)
            {
                data.pc_position -= 32u;
            }
        }

        for (int i = 0; i < unitlist.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(unitlist[i]);
            if (firstUnitList.Contains(unitlist[i]) == false)
            {
                data.pc_position += 32u;
            }
        }

        FirstGuildDeck.Set(DeffenseGuildData);

        Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(90502).desc);
        Immortal<UIMgr>.instance.Prev(1);
    }

    /// <summary>
    /// Same diff over the five honor slots with a step of 128, also without the tutorial event.
    /// </summary>
    public void SetHonorUnitPosition()
    {
        List<uint> firstUnitList = new List<uint>();
        if (FirstHonorDeck.honor_pc_gsn_1 != 0)
            firstUnitList.Add(FirstHonorDeck.honor_pc_gsn_1);
        if (FirstHonorDeck.honor_pc_gsn_2 != 0)
            firstUnitList.Add(FirstHonorDeck.honor_pc_gsn_2);
        if (FirstHonorDeck.honor_pc_gsn_3 != 0)
            firstUnitList.Add(FirstHonorDeck.honor_pc_gsn_3);
        if (FirstHonorDeck.honor_pc_gsn_4 != 0)
            firstUnitList.Add(FirstHonorDeck.honor_pc_gsn_4);
        if (FirstHonorDeck.honor_pc_gsn_5 != 0)
            firstUnitList.Add(FirstHonorDeck.honor_pc_gsn_5);

        List<uint> unitlist = new List<uint>();
        if (DeffenseHonorData.honor_pc_gsn_1 != 0)
            unitlist.Add(DeffenseHonorData.honor_pc_gsn_1);
        if (DeffenseHonorData.honor_pc_gsn_2 != 0)
            unitlist.Add(DeffenseHonorData.honor_pc_gsn_2);
        if (DeffenseHonorData.honor_pc_gsn_3 != 0)
            unitlist.Add(DeffenseHonorData.honor_pc_gsn_3);
        if (DeffenseHonorData.honor_pc_gsn_4 != 0)
            unitlist.Add(DeffenseHonorData.honor_pc_gsn_4);
        if (DeffenseHonorData.honor_pc_gsn_5 != 0)
            unitlist.Add(DeffenseHonorData.honor_pc_gsn_5);

        for (int i = 0; i < firstUnitList.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(firstUnitList[i]);

            if (unitlist.Contains(firstUnitList[i]) == false)
            {
                data.pc_position -= 128u;
            }
        }

        for (int i = 0; i < unitlist.Count; i++)
        {
            NetData.UnitData data = Immortal<NetData>.instance.GetUnitData(unitlist[i]);
            if (firstUnitList.Contains(unitlist[i]) == false)
            {
                data.pc_position += 128u;
            }
        }

        FirstHonorDeck.Set(DeffenseHonorData);

        Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(90502).desc);
        Immortal<UIMgr>.instance.Prev(1);
    }

    /// <summary>
    /// Sends the current tab's deck from the list; once the server keeps it, the tab's deck is the
    /// saved one and its Set*UnitPosition moves the units' bits.
    /// </summary>
    void OnClickSave(GameObject sender)
    {
        // The list's deck is copied so the guild callback can pad its own list without touching
        // the list's deck.
        List<uint> deck = new List<uint>(deffenselist.Deck);
        NetData netData = Immortal<NetData>.instance;
        switch (curTab)
        {
            case TabType.Arena:
                // Each callback applies the deck only on ecode "0"; any other code leaves decks
                // and baselines unchanged, so the next save still diffs against the old baseline.
                Singleton<WebSender>.instance.P_ARENA_DECK_SETTING(deck, (res) => { if ((string)res["ecode"] == "0") SetArenaUnitPosition(); });
                break;
            case TabType.Guild:
                Singleton<WebSender>.instance.P_GUILD_DECK(deck, (res) =>
                {
                    if ((string)res["ecode"] != "0")
                        return;
                    // Pads with zero ids to exactly nine entries, e.g. four units gain five zeros,
                    // so deck[0] to deck[8] below are in range; the list must hold at most nine
                    // entries.
                    deck.AddRange(new uint[9 - deck.Count]);
                    // The padded deck is stored both on this panel and in NetData before the diff
                    // reads DeffenseGuildData.
                    DeffenseGuildData = netData.GuildDeckData = new NetData.GuildDeckInfo { guild_pc_gsn_1 = deck[0], guild_pc_gsn_2 = deck[1], guild_pc_gsn_3 = deck[2], guild_pc_gsn_4 = deck[3], guild_pc_gsn_5 = deck[4], guild_pc_gsn_6 = deck[5], guild_pc_gsn_7 = deck[6], guild_pc_gsn_8 = deck[7], guild_pc_gsn_9 = deck[8] };
                    SetGuildUnitPosition();
                });
                break;
            case TabType.Honor:
                Singleton<WebSender>.instance.P_HONOR_DECK_SETTING(deck, (res) =>
                {
                    if ((string)res["ecode"] != "0")
                        return;
                    // Unlike guild, the honor deck is read back from NetData rather than built
                    // from the sent list.
                    DeffenseHonorData = netData.honorDeffenseDeckInfo;
                    SetHonorUnitPosition();
                });
                break;
            default:
                // PVP, and any tab value not listed above, uses the PVP request.
                Singleton<WebSender>.instance.P_PVP_DECK_SETTING(deck, (res) => { if ((string)res["ecode"] == "0") SetUnitPosition(); });
                break;
        }
    }

    /// <summary>
    /// Last tab that passed the level checks; a refused click restores it. It starts as Pvp, the
    /// enum's default value.
    /// </summary>
    TabType oldtab;
    void OnClickTab(GameObject sender)
    {
        if( TutorialMgr.TutorialActive == true)  return;

        // The clicked object's name must equal a TabType name exactly, or Enum.Parse throws.
        curTab = (TabType)System.Enum.Parse(typeof(TabType), sender.name);

        if (curTab == TabType.Guild && Immortal<NetData>.instance.UserLevel < (int)LowDataMgr.GetConfigValue("Guild_Make_Level"))
        {
            curTab = oldtab;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1539).desc, LowDataMgr.GetConfigValue("Guild_Make_Level")));
            return;
        }

        if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("PvpArena_Penetrate_AccountLevel") && curTab == TabType.Arena)
        {
            curTab = oldtab;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1731).desc, LowDataMgr.GetConfigValue("PvpArena_Penetrate_AccountLevel")));
            return;
        }

        if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("PvpHonor_Penetrate_AccountLevel") && curTab == TabType.Honor)
        {
            curTab = oldtab;
            Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1539).desc, LowDataMgr.GetConfigValue("PvpHonor_Penetrate_AccountLevel")));
            return;
        }

        // Only an accepted tab is remembered, then highlighted, and the list redrawn for the own
        // team.
        oldtab = curTab;
        SetTab();
        deffenselist.ShowList(0);
    }
    /// <summary>
    /// Turns on the BackGround child only on the tab whose index equals curTab and turns it off on
    /// every other tab.
    /// </summary>
    void SetTab()
    {
        for (int i = 0; i < TabGroup.Length; i++)
        {
            if ((int)curTab == i)
            {
                TabGroup[i].transform.FindChild("BackGround").gameObject.SetActive(true);
            }
            else
            {
                TabGroup[i].transform.FindChild("BackGround").gameObject.SetActive(false);
            }
        }        
    }
}
