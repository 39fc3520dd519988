/*
 * Applies the result of collecting a raid clear reward. Entries from all card groups are collected
 * into RaidRewards, but only the group at index card_own_order is granted. Its units and items are
 * added to the cache and quest-checked, and its rewards are tallied in the auto-stage data before
 * auto-sell runs. Material updates are then merged. In raid mode, a stage missing from
 * RaidClearList triggers an event-product condition save.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;


/// <summary>
/// 레이드 클리어 보상 받기 이후 리턴 데이터
/// </summary>
public class RaidEndModel : ProtocolModel
{
    List<NetData.MaterialItemData> user_materials;
    NetData.UserInfo user_main_info;
    public List<NetData.GachaDataGroup> card_gacha;
    public int card_own_order;

    public override void ReceiveProcess(string request)
    {
        var netData = Immortal<NetData>.instance;
        // User info is optional here, unlike the stage models, which set it unconditionally.
        if (user_main_info != null)
            netData.userInfo.Set(user_main_info, false);

        // RaidRewards is cleared even when no gacha arrives, so it never keeps entries from an
        // earlier raid.
        netData.RaidRewards.Clear();
        if (card_gacha != null)
        {
            for (int i = 0; i < card_gacha.Count; i++)
            {
                for (int j = 0; j < card_gacha[i].listGacha.Count; j++)
                    netData.RaidRewards.Add(card_gacha[i].listGacha[j]);
            }
        }

        // card_gacha is stored as is, so a null replaces the previous card reward and skips the
        // grant block.
        netData.RaidRewardCardGacha = card_gacha;

        //여기서 보상
        if (netData.RaidRewardCardGacha != null)
        {
            // card_own_order selects one group by index. For example, with three groups and
            // card_own_order 1, all three groups fill RaidRewards but only the second group's
            // entries are granted.
            for (int j = 0; j < netData.RaidRewardCardGacha[card_own_order].listGacha.Count; j++)
            {
                // Each entry counts as exactly one reward kind, tested in the order unit, item,
                // material, gold. Materials are only tallied here; stock changes come through
                // user_materials below.
                if (netData.RaidRewardCardGacha[card_own_order].listGacha[j].userPc != null)
                {
                    netData.AddUnitData(netData.RaidRewardCardGacha[card_own_order].listGacha[j].userPc, true, true, false);
                    netData._AutoStageData.GetStageReward_Units.Add(netData.RaidRewardCardGacha[card_own_order].listGacha[j]);


                    MissionManager.UnitQuestCheck(netData.RaidRewardCardGacha[card_own_order].listGacha[j].userPc);

                }
                else if (netData.RaidRewardCardGacha[card_own_order].listGacha[j].userItem != null)
                {
                    netData.AddItemData(netData.RaidRewardCardGacha[card_own_order].listGacha[j].userItem, true, true);


                    netData._AutoStageData.GetStageReward_Items.Add(netData.RaidRewardCardGacha[card_own_order].listGacha[j]);


                    MissionManager.GetItemQuestCheck(netData.RaidRewardCardGacha[card_own_order].listGacha[j].userItem);
                }
                else if (netData.RaidRewardCardGacha[card_own_order].listGacha[j].userMaterial != null)
                {
                    netData._AutoStageData.GetStageReward_Materials.Add(netData.RaidRewardCardGacha[card_own_order].listGacha[j]);
                }
                else if (netData.RaidRewardCardGacha[card_own_order].listGacha[j].gold != 0)
                {
                    netData._AutoStageData.GetStageGold += netData.RaidRewardCardGacha[card_own_order].listGacha[j].gold;
                }
            }

            // Auto-sell runs once, after every entry of the chosen group has been tallied.
            netData._AutoStageData.AutoSellItemUpdate();
        }

        //재료 아이템 처리
        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; i++)
            {
                netData.AddMaterialItemData(user_materials[i]);
            }
        }

        uint stageid = 0;
        NetData.StageData stageInfo = null;

        if (G_GameInfo.GameMode == GAME_MODE.RAID)
        {
            RaidGameInfo info = G_GameInfo.GameInfo as RaidGameInfo;
            stageid = info.StageID;

            NetData.StageData data = Immortal<NetData>.instance.RaidClearList.Find(u => u.stage_id == stageid);
            // A stage absent from RaidClearList counts as a first clear. The condition key is the
            // raid level added to the secret or normal clear-count condition type, so level 3 adds
            // 3 to that type's value. The level itself is passed as the second argument.
            if (data == null)
            {
                stageInfo = new NetData.StageData();
                stageInfo.stage_id = stageid;
                data = stageInfo;

                if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
                {
                    RaidLowData.SecretDataInfo low_info = LowDataMgr.GetSecretRaidData(stageInfo.stage_id);
                    if (low_info != null)
                    {
                        EventProductMgr.ConditionCheckSave(low_info.level + (uint)EventProductConditionType.SecretRantCompliteCount,
                                                   (int)low_info.level);
                    }
                }
                else
                {
                    RaidLowData.DataInfo low_info = LowDataMgr.GetRaidData(stageInfo.stage_id);
                    if (low_info != null)
                    {
                        EventProductMgr.ConditionCheckSave(low_info.level + (uint)EventProductConditionType.RantCompliteCount,
                                                        (int)low_info.level);
                    }
                }
            }
        }
    }
}
