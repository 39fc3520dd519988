/*
 * Rebuilds most of the client's cached account state in the shared NetData instance from one
 * main-info response. ReceiveProcess works in a fixed order: account and user records, then units,
 * items, buildings, collections, materials, stage and raid clears, quests, chat connections, daily
 * tickets, shop and event products, buffs, attack decks and the remaining optional records.
 * Collections that are cleared before their refill are fully replaced. Most null-checked fields
 * keep their previous cached value when absent. The stage and raid clear lists built here are the
 * ones StageEndModel and RaidEndModel later search and extend.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;
using System;

/// <summary>
/// 메인 갱신
/// </summary>
public class MainInfoModel : ProtocolModel
{
    /// <summary>
    /// The lists iterated below without a null check must be present in the response: units, items,
    /// builds, collections, materials, stages, build trains, raids, quests and daily tickets.
    /// </summary>
    public List<int> platforms;
    public NetData.UserBasic user_main_basic;
    public NetData.UserInfo user_main_info;
    public NetData.AccountDevice account_device;
    public NetData.AccountInfo account_info;
    public List<NetData.UnitData> user_pcs;
    public List<NetData.ItemData> user_items;
    public List<NetData.BuildInfo> user_builds;
    public List<NetData.UnitCollections> user_collections;
    public List<NetData.MaterialItemData> user_materials;
    public List<NetData.StageData> user_stages;

    public List<NetData.BuildTrainsData> user_build_trains;
    public NetData.PVPDeckInfo user_pvp;
    public NetData.ArenaDeckInfo user_arena;
    public NetData.HonorDeckInfo user_honor_battle;
    public List<NetData.StageData> user_raids;
    public int mine_count_match;
    public bool is_mine;
    public string user_introduce;
    public List<NetData.QuestData> user_quests;

    public NetData.ChatInfo chat_normal;
    public NetData.ChatInfo chat_guild;

    public List<NetData.DailyTicket> daily_ticket;

    public List<NetData.ShopData> user_product_normals;

    public List<NetData.BuffData> user_buffs;
    public NetData.GuildDeckInfo user_guild_deck;
    public List<NetData.UnitMaxLevelData> user_max_level;
    public List<NetData.TreasureData> user_treasures;
    public NetData.HotTimeMainData hot_time_ver;

    public List<ChatData.NoticeData> in_game_notice;
    
    public List<NetData.AttackDeck> attack_decks;
    public List<NetData.AttendData> attends;

    /// <summary>
    /// Both values are written unconditionally into the guild info and honor main info, unlike the
    /// null-checked reference fields.
    /// </summary>
    public int guild_position;
    public int honor_rank;

    /// <summary>
    /// When null, the cached surprise shop list is emptied rather than kept. When present, this
    /// list object itself becomes the cached list.
    /// </summary>
    public List<NetData.SurpriseShopData> package_surprise;
    public List<NetData.ProductInfo> products;
    public List<NetData.ProductData> user_product_events;
    
    public override void ReceiveProcess(string request)
    {
        var netData = Immortal<NetData>.instance;

        if (in_game_notice != null)
        {
            netData.in_game_notice = in_game_notice;
        }
        if (platforms != null)
        {
            Immortal<NetData>.instance.GearPlatforms = platforms;
        }

        //#아카운트 정보
        netData.accountinfo.Set(account_info);
        netData.accountDevice.Set(account_device);

        //#유저 메인 정보
        netData.userInfo.Set(user_main_info, true);
        netData.UserIntroduce = user_introduce;

        //#유닛 정보
        netData.ClearUnitDatas();
        // Units, items, builds and materials are emptied through NetData's clear methods before
        // the refill, so no entry from an earlier response survives the reload.
        foreach (var item in user_pcs)
        {
            netData.AddUnitData(item, true);
        }

        //#아이템 정보
        netData.ClearItemDatas();

        foreach (var item in user_items)
        {
            //첫 데이터 일때는 FTE 없이 입수하게 함
            netData.AddItemData(item);
        }

        //#건물 정보
        netData.ClearBuildDatas();

        foreach (var item in user_builds)
        {
            netData.AddBuildData(item);
        }

        //#도감에 등록된 PC 정보
        netData.unitCollectionList.Clear();
        foreach (var item in user_collections)
        {
            netData.AddUnitCollectionData(item);
        }

        //#보유하고 있는 재료 아이템 정보
        netData.ClearMaterialItemDatas();
        foreach (var item in user_materials)
        {
            netData.AddMaterialItemData(item);
        }

        // This list is replaced wholesale. StageEndModel later finds entries here by stage_id and
        // updates them in place or appends new ones.
        netData.StageClearList.Clear();
        foreach (var item in user_stages)
        {
            netData.StageClearList.Add(item);
        }

        netData.BuildTrains.Clear();
        foreach (var item in user_build_trains)
        {
            // Build-train entries with a pc_gsn of 0 are skipped, so only entries naming a unit
            // are added.
            if (item.pc_gsn != 0)
            {
                netData.AddBuildTrains(item);
            }
        }

        // The PvP and arena defence decks take the received object by reference. The honor deck
        // below is instead copied into an existing object through Set.
        if (user_pvp != null)
        {
            Immortal<NetData>.instance.pvpDeffenseDeckInfo = user_pvp;
        }

        if (user_arena != null)
        {
            Immortal<NetData>.instance.arenaDeffenseDeckInfo = user_arena;
        }

        if (user_honor_battle != null)
        {
            // The object is created on first use so that Set has something to copy into.
            if (Immortal<NetData>.instance.honorDeffenseDeckInfo == null)
            {
                Immortal<NetData>.instance.honorDeffenseDeckInfo = new NetData.HonorDeckInfo();
            }
            Immortal<NetData>.instance.honorDeffenseDeckInfo.Set(user_honor_battle);
        }

        // RaidEndModel searches this list by stage_id to tell whether a raid stage is being
        // cleared for the first time.
        netData.RaidClearList.Clear();
        foreach (var item in user_raids)
        {
            netData.RaidClearList.Add(item);
        }

        netData.QuestDic.Clear();
        foreach (var item in user_quests)
        {
            // Dictionary.Add throws on a repeated quest_id, so each quest must appear once in the
            // response.
            netData.QuestDic.Add(item.quest_id, item);
        }

        netData.is_mine = is_mine;
        netData.MineMatchCount = mine_count_match;

        // The normal chat connection is refreshed only when the response carries its info;
        // otherwise nothing about it changes here.
        if (chat_normal != null)
        {
            netData.ChatConnectionInfo.Set(chat_normal);
            Immortal<ChattingWebSocket>.instance.Connect(false, netData.ChatConnectionInfo);
        }

        // Without guild chat info, the cached guild connection info is nulled and Connect is still
        // called for the guild channel, with null.
        if (chat_guild != null)
        {
            ConnectGuildChat(chat_guild);
        }
        else
        {
            netData.GuildChatConnectionInfo = null;
            Immortal<ChattingWebSocket>.instance.Connect(true, null);
        }

        Immortal<NetData>.instance.MyGuildInfoData.guild_my_position = guild_position;
        Immortal<NetData>.instance.honorMainInfo.my_rank = honor_rank;

        // One entry is added per DailyTicketType value present in daily_ticket. A missing type is
        // left out, except Mine, which gets a new ticket with a count of 5 and a last-use time of
        // 0. For example, a response holding tickets for two other types yields three entries, the
        // Mine one being created here.
        netData.dailyTicketDic.Clear();
        foreach (DailyTicketType eEnum in Enum.GetValues(typeof(DailyTicketType)))
        {
            // Find returns the first ticket with a matching id, so a repeated id is ignored after
            // its first occurrence.
            NetData.DailyTicket ticket = daily_ticket.Find(u => u.daily_ticket_id == (int)eEnum);
            if (ticket == null)
            {
                if (eEnum == DailyTicketType.Mine)
                {
                    //마인은 다시 넣어줌
                    NetData.DailyTicket newDailyTicket = new NetData.DailyTicket();
                    newDailyTicket.daily_ticket_id = (uint)eEnum;
                    newDailyTicket.daily_ticket_cnt = 5;
                    newDailyTicket.last_ticket_use_dt = 0;

                    netData.dailyTicketDic.Add((DailyTicketType)newDailyTicket.daily_ticket_id, newDailyTicket);
                }
            }
            else
            {
                netData.dailyTicketDic.Add((DailyTicketType)ticket.daily_ticket_id, ticket);
            }
        }

        // Shop data, event products and buffs are added on top of what NetData already holds; no
        // clear precedes these loops.
        if (user_product_normals != null)
        {
            foreach (var item in user_product_normals)
            {
                netData.AddShopData(item);
            }
        }

        // The routing matches EventProductModel: store type 4 goes to surprise products and every
        // other type to event products.
        if (products != null)
        {
            foreach (var item in products)
            {
                if (item.store_type == 4)
                    netData.AddSurpriseProdcutInfo(item, true);
                else
                    netData.AddEventProductInfo(item, true);
            }
        }
        else
        {
            netData.NetSurpriseProductList.Clear();
        }
        // The surprise receive time is stamped whether or not products were present.
        netData.SurpriseLastRecvDt = NetData.GameTimeSec;

        if (user_product_events != null)
        {
            foreach (var item in user_product_events)
            {
                netData.AddProductData(item, true);
            }
        }

        if (user_buffs != null)
        {
            foreach (var item in user_buffs)
            {
                netData.AddBuffData(item);
            }
        }

        // Each entry replaces the one deck list chosen by its contents_type. A later entry of the
        // same type replaces an earlier one. A type matching no case is ignored.
        if (attack_decks != null)
        {
            for(int i = 0; i < attack_decks.Count; i++)
            {
                switch ((eAttackDeckType)attack_decks[i].contents_type)
                {
                    case eAttackDeckType.Single:
                        Immortal<NetData>.instance.StageDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.StageDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Quarray:
                        Immortal<NetData>.instance.QuarryDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.QuarryDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Raid:
                        Immortal<NetData>.instance.RaidDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.RaidDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Guild:
                        Immortal<NetData>.instance.GuildDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.GuildDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Secret:
                        Immortal<NetData>.instance.SecretDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.SecretDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Pvp:
                        Immortal<NetData>.instance.pvpDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.pvpDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Arena:
                        Immortal<NetData>.instance.arenaDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.arenaDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Infinitetop:
                        Immortal<NetData>.instance.InfinitetopDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            Immortal<NetData>.instance.InfinitetopDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                        }
                        break;
                    case eAttackDeckType.Honor:
                        Immortal<NetData>.instance.honorDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            // Only gsn values above 0 are kept for the honor and world-boss decks,
                            // so these lists can be shorter than pc_gsn_arr. The other decks copy
                            // every value, zeros included.
                            if (attack_decks[i].pc_gsn_arr[j] > 0)
                            {
                                Immortal<NetData>.instance.honorDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                            }
                        }
                        break;
                    case eAttackDeckType.WorldBoss:
                        Immortal<NetData>.instance.worldBossAttackDeckList.Clear();
                        for (int j = 0; j < attack_decks[i].pc_gsn_arr.Count; j++)
                        {
                            if (attack_decks[i].pc_gsn_arr[j] > 0)
                            {
                                Immortal<NetData>.instance.worldBossAttackDeckList.Add(attack_decks[i].pc_gsn_arr[j]);
                            }
                        }
                        break;
                }
            }
        }

        // Attendance entries replace the list only when present; a missing field keeps the
        // previous entries.
        if (attends != null)
        {
            Immortal<NetData>.instance.AttendsList.Clear();
            foreach (var item in attends)
            {
                Immortal<NetData>.instance.AttendsList.Add(item);
            }
        }
        if (package_surprise != null)
        {
            Immortal<NetData>.instance.NetSurpriseShopList = package_surprise;
        }
        else
        {
            Immortal<NetData>.instance.NetSurpriseShopList.Clear();
        }

        // This is assigned without a null check, so a response lacking the guild deck leaves
        // GuildDeckData null.
        Immortal<NetData>.instance.GuildDeckData = user_guild_deck;

        // Max-level, treasure and hot-time data are replaced only when present.
        if (user_max_level != null)
            Immortal<NetData>.instance.user_max_level = user_max_level;

        if (user_treasures != null)
            Immortal<NetData>.instance.user_treasures = user_treasures;

        if (hot_time_ver != null)
            netData.hot_time_ver = hot_time_ver;
    }

    /// <summary>
    /// Connects the guild chat the server hands a guild member: at sign-in, and when the account
    /// makes or joins a guild (GuildInfoModel, GuildDefaultModel).
    /// </summary>
    public static void ConnectGuildChat(NetData.ChatInfo chat_guild)
    {
        var netData = Immortal<NetData>.instance;
        // Each call installs a new GuildChatInfo filled from chat_guild before connecting,
        // replacing any earlier guild connection info.
        netData.GuildChatConnectionInfo = new NetData.GuildChatInfo();
        netData.GuildChatConnectionInfo.Set(chat_guild);
        Immortal<ChattingWebSocket>.instance.Connect(true, netData.GuildChatConnectionInfo);
    }
}
