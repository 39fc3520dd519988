/*
 * Fills one slot with a stage's star mission: its progress through the current round of star
 * clears and the reward that round gives. FillSlot looks up the stage's clear record and static
 * stage data. It splits the total star count into finished rounds and progress within the round.
 * The number of finished rounds picks the reward shown, except for stages whose id ends in 16,
 * which always show the item reward.
 */
using UnityEngine;

public class StageMissionContent : SlotBase
{
    uint stageId;

    public UILabel RewardCountLbl;
    public UILabel ProgressLbl;
    public UILabel FixLbl;
    public UISprite Icon;
    public UISprite starSprite;

    public UIProgressBar stageMission;

    public override void Init(params object[] _baseData)
    {
        // The first argument must be a boxed uint; unboxing any other type throws. It is stored
        // before base.Init, so it is already set for anything base initialization triggers.
        stageId = (uint)_baseData[0];
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();
    }

    public override void FillSlot()
    {
        base.FillSlot();

        var stageClearInfo = Immortal<NetData>.instance.StageClearList.Find(u => u.stage_id == stageId);
        StageLowData.DataInfo info = LowDataMgr.GetStage(stageId);

        uint startStars = 0;

        if(stageClearInfo != null) {
            // Whole rounds finished; for example 7 stars with clearCount 3 gives 2 rounds, leaving
            // progress (1/3) and a bar at about 0.33.
            startStars = (uint)(stageClearInfo.total_star_cnt / info.clearCount);

            var total = stageClearInfo.total_star_cnt % info.clearCount;
            ProgressLbl.text = string.Concat("(", total , "/", info.clearCount, ")");

            if(stageMission != null)
                stageMission.value = (float)total / info.clearCount;

            // The locale 3013 text is formatted with the number of clears needed per round, the
            // same in both branches.
            FixLbl.text = string.Format(LowDataMgr.GetLocale(3013).title, info.clearCount);
        }
        else {
            ProgressLbl.text = string.Concat("(", 0 , "/", info.clearCount, ")");
            if(stageMission != null)
                stageMission.value = 0;

            FixLbl.text = string.Format(LowDataMgr.GetLocale(3013).title, info.clearCount);
        }

        // Stages whose id ends in 16 ignore the round count and always show the mail item reward.
        if (info.stageId % 100 == 16)
        {
            var data = LowDataMgr.GetMailData((ushort)info.rewardItem);

            var itemData = LowDataMgr.GetItemLowdata(data.itemLink);

            Icon.spriteName = itemData.icon;
            // N0 formats the amount with group separators and no decimals.
            RewardCountLbl.text = string.Format(LowDataMgr.GetLocale(3014).title, data.value.ToString("N0"));

            Icon.MakePixelPerfect();
            Icon.transform.localScale = Vector3.one * 0.5f;
        }
        else
        {
            // No round finished yet shows energy, after one round the item, after two ruby, and
            // after three or more gold.
            if (startStars == 0u)
            {
                var data = LowDataMgr.GetMailData((ushort)info.rewardEnergy);
                Icon.spriteName = "n_energy";
                RewardCountLbl.text = string.Format(LowDataMgr.GetLocale(3014).title, data.value.ToString("N0"));

                Icon.MakePixelPerfect();
                Icon.transform.localScale = Vector3.one * 0.5f;
            }
            else if (startStars == 1u)
            {
                var data = LowDataMgr.GetMailData((ushort)info.rewardItem);

                var itemData = LowDataMgr.GetItemLowdata(data.itemLink);

                Icon.spriteName = itemData.icon;
                RewardCountLbl.text = string.Format(LowDataMgr.GetLocale(3014).title, data.value.ToString("N0"));

                Icon.MakePixelPerfect();
                Icon.transform.localScale = Vector3.one * 0.5f;
            }
            else if (startStars == 2u)
            {
                var data = LowDataMgr.GetMailData((ushort)info.rewardRuby);
                Icon.spriteName = "n_icon_ruby";
                RewardCountLbl.text = string.Format(LowDataMgr.GetLocale(3014).title, data.value.ToString("N0"));

                Icon.MakePixelPerfect();
                // The ruby icon is scaled to 0.4 after MakePixelPerfect, while the other icons use
                // 0.5.
                Icon.transform.localScale = Vector3.one * 0.4f;
            }
            else
            {
                var data = LowDataMgr.GetMailData((ushort)info.rewardGold);
                Icon.spriteName = "n_icon_gold";
                RewardCountLbl.text = string.Format(LowDataMgr.GetLocale(3014).title, data.value.ToString("N0"));

                Icon.MakePixelPerfect();
                Icon.transform.localScale = Vector3.one * 0.5f;
            }
        }
    }
}
