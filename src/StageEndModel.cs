/*
 * Applies a single-stage end result. It records the secret-dungeon flag, clears the helper units,
 * and stores user info, hot-time data and returned units. It then grants every entry of every
 * card-gacha group, sending items through mail or auto-sell checks and tallying all rewards in the
 * auto-stage data. In single mode the stage record in StageClearList is updated or appended. Quest
 * checks and the secret-dungeon vibration run only when the request's clear_rank is non-zero.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;


/// <summary>
/// 스테이지 종료
/// </summary>
public class StageEndModel : ProtocolModel
{
    public NetData.StageData user_stage;
    public NetData.UserInfo user_main_info;
    public List<NetData.MaterialItemData> user_materials;
    public List<NetData.UnitData> user_pcs;
    public List<NetData.GachaDataGroup> card_gacha;

    public NetData.HotTimeMainData hot_time_ver;

    public bool is_open_secret_dungeon;
    
    public override void ReceiveProcess(string request)
    {
        var netData = Immortal<NetData>.instance;

        Immortal<NetData>.instance.bSecretDungeon = is_open_secret_dungeon;
        // This undoes the helper that StageStartModel set through the same SetHelperUnitData call.
        netData.SetHelperUnitData(null, null, null);//지원부대 초기화
        netData.userInfo.Set(user_main_info, false);

        if (hot_time_ver != null)
        {
            Immortal<NetData>.instance.hot_time_ver = hot_time_ver;
        }

        // user_pcs is iterated without a null check, so the response must carry it.
        foreach (var item in user_pcs)
        {
            netData.AddUnitData(item);
        }



        // A null here leaves stageReward_CardGacha null and skips the whole grant block.
        netData.stageReward_CardGacha = card_gacha;
        
        if (netData.stageReward_CardGacha != null)
        {
            for (int i = 0; i < netData.stageReward_CardGacha.Count; i++)
            {
                for (int j = 0; j < netData.stageReward_CardGacha[i].listGacha.Count; j++)
                {
                    // As in RaidEndModel, each entry is one reward kind checked in the order unit,
                    // item, material, gold. Here, though, every group is granted, not only one.
                    if (netData.stageReward_CardGacha[i].listGacha[j].userPc != null)
                    {
                        netData.AddUnitData(netData.stageReward_CardGacha[i].listGacha[j].userPc, true, true, false);
                        netData._AutoStageData.GetStageReward_Units.Add(netData.stageReward_CardGacha[i].listGacha[j]);
                        MissionManager.UnitQuestCheck(netData.stageReward_CardGacha[i].listGacha[j].userPc);
                    }
                    else if (netData.stageReward_CardGacha[i].listGacha[j].userItem != null)
                    {
                        if (netData.stageReward_CardGacha[i].listGacha[j].send_mail || netData.stageReward_CardGacha[i].listGacha[j].is_mail)//우편 수송 건은 자동 판매랑 상관없이 추가시켜준다. 추후 우편에서 획득 가능하도록.(아이템 수가 가득 찰 경우 우편지급)
                        {
                            netData.AddItemData(netData.stageReward_CardGacha[i].listGacha[j].userItem, true, true);
                        }
                        else if (!netData._AutoStageData.AutoSellItemCheck(netData.stageReward_CardGacha[i].listGacha[j].userItem, DropListPanel.DropListType.SingleGame))//일반 지급건은 자동판매 예외 체크.
                        {
                            netData.AddItemData(netData.stageReward_CardGacha[i].listGacha[j].userItem, true, true);
                        }
                        // When AutoSellItemCheck returns true for a non-mail item, the item skips
                        // AddItemData. It is still listed here and still counted for item quests.
                        netData._AutoStageData.GetStageReward_Items.Add(netData.stageReward_CardGacha[i].listGacha[j]);
                        MissionManager.GetItemQuestCheck(netData.stageReward_CardGacha[i].listGacha[j].userItem);
                    }
                    else if (netData.stageReward_CardGacha[i].listGacha[j].userMaterial != null)
                    {
                        netData._AutoStageData.GetStageReward_Materials.Add(netData.stageReward_CardGacha[i].listGacha[j]);
                    }
                    else if (netData.stageReward_CardGacha[i].listGacha[j].gold != 0)
                    {
                        netData._AutoStageData.GetStageGold += netData.stageReward_CardGacha[i].listGacha[j].gold;
                    }
                }
            }

            netData._AutoStageData.AutoSellItemUpdate();
        }

        //재료 아이템
        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; i++)
            {
                netData.AddMaterialItemData(user_materials[i]);
            }
        }

        //클리어 등급은 20160525 기획서 기준 3,2,1,0 로 온다.
        uint stageid = 0;
        NetData.StageData stageInfo = null;
        // Only single mode resolves the stage. An existing record is updated in place through
        // SetData; otherwise the received user_stage object itself is appended. In other modes
        // stageInfo stays null.
        if (G_GameInfo.GameMode == GAME_MODE.SINGLE)
        {
            SingleGameInfo info = G_GameInfo.GameInfo as SingleGameInfo;
            stageid = info.StageID;

            NetData.StageData data = Immortal<NetData>.instance.StageClearList.Find(u => u.stage_id == stageid);
            if (data != null)
            {
                data.SetData(user_stage);
                stageInfo = data;
            }
            else
            {
                stageInfo = user_stage;
                Immortal<NetData>.instance.StageClearList.Add(stageInfo);
            }
        }

        TinyJSON.Variant json;

        json = JSON.Load(request);

        // clear_rank is read from the request text rather than from a declared field.
        uint nClearRank = (uint)json["clear_rank"];



        if (nClearRank == 0) // Clear_rank 가 0 이하일때 괜히 돌리는 로직들 제거 (승리한 경우만 퀘스트체크 등이 들어감)
        {
            return;
        }

        if (G_GameInfo.GameMode == GAME_MODE.SINGLE)
        {
            //퀘스트 체크
            MissionManager.StageClearQuestCheck(stageInfo);
            MissionManager.AccountLevelQuestCheck((ushort)Immortal<NetData>.instance.UserLevel);

            // Only rank 3 triggers the max-rank check; for example, rank 2 skips it.
            if (nClearRank >= 3)
            {
                MissionManager.StageClearMaxRank(stageInfo.stage_id);
            }

            if (G_GameInfo._GameInfo is SingleGameInfo)
            {
                // This passes the stored record's clear_rank, not nClearRank, together with the
                // current stage's property.
                MissionManager.StageClearRankProperty(stageInfo.clear_rank, (G_GameInfo._GameInfo as SingleGameInfo).StageInfo.property);
                
            }

            if (is_open_secret_dungeon)
            {
                // GameTimeSec is scaled by 1000 before it is stored and compared as a string; 1000
                // seconds becomes 1000000.
                Immortal<NetData>.instance.userInfo.last_ancient_open_dt = NetData.GameTimeSec * 1000;

                //이전에 획득한 시간과 다른 경우에만 햅틱(진동)을 재생함.
                if (PlayerPrefs.GetString("LastOpenSecretDungeonTime") != Immortal<NetData>.instance.userInfo.last_ancient_open_dt.ToString())
                {
                    // The value is saved before vibrating, so the same open time does not vibrate
                    // a second time.
                    PlayerPrefs.SetString("LastOpenSecretDungeonTime", Immortal<NetData>.instance.userInfo.last_ancient_open_dt.ToString());
                    PlayerPrefs.Save();
                    Handheld.Vibrate();
                }
            }
        }

        // This point is reached in any mode when clear_rank is non-zero, but stageInfo is set only
        // in single mode, so other modes skip the monster-kill check.
        if (stageInfo != null)
        {
            StageLowData.DataInfo lowInfo = LowDataMgr.GetStage(stageInfo.stage_id);
            MissionManager.MonsterKillQuestCheck(lowInfo.regenMonster01);
        }
    }
}
