using System.Linq;
using UnityEngine;
using Xunit;

// The mailbox from the town's mail button: taking one, taking all, choosing a hero; a taken mail is refused.
[Collection("engine")]
public class MailTests
{
    static NetData Net { get { return Immortal<NetData>.instance; } }

    static NetData.MailData MailOf(RewardType type, uint itemLink = uint.MaxValue)
    {
        return Net.mails.Find(m =>
        {
            MailLowData.DataInfo row = LowDataMgr.GetMailData((ushort)m.mail_id);
            return row.rewardType == (byte)type && (itemLink == uint.MaxValue || row.itemLink == itemLink);
        });
    }

    // The mailbox asks the server for the list when it opens; the rows come with the reply.
    static void OpenMailbox()
    {
        Town.Click("VillagePanel", "VillageMenu/MailBtn");
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("MailPanel").transform.Find("MailList/Grid").childCount == Net.mails.Count, 600));
    }

    static string Send(System.Action<NetCallBack> request)
    {
        string ecode = null;
        request(res => ecode = res["ecode"]);
        Assert.True(PlayerLoop.RunUntil(() => ecode != null, 600));
        return ecode;
    }

    [Fact]
    public void MailTakenReachesNetDataAndTheTownAndIsNotGivenTwice()
    {
        Town.Enter();
        OpenMailbox();
        NetData.MailData gold = MailOf(RewardType.Gold);
        Assert.NotNull(gold);
        uint before = Net.Gold;
        uint value = LowDataMgr.GetMailData((ushort)gold.mail_id).value;

        Town.Click("MailPanel", "MailList/Grid/Mail" + gold.mail_gsn + "/GetBtn");
        Assert.True(PlayerLoop.RunUntil(() => Net.Gold == before + value, 600));
        Assert.DoesNotContain(Net.mails, m => m.mail_gsn == gold.mail_gsn);
        Assert.Null(UIMgr.GetUI("MailPanel").transform.Find("MailList/Grid/Mail" + gold.mail_gsn));

        // The same mail again: the server no longer holds it.
        Assert.Equal("E_30001", Send(cb => Singleton<WebSender>.instance.P_GET_MAIL(new int[] { (int)gold.mail_gsn }, cb)));
        Assert.Equal(before + value, Net.Gold);

        // Take all: the asset mails go, the item choice stays.
        Town.Click("MailPanel", "AllGetBtn");
        Assert.True(PlayerLoop.RunUntil(() => MailOf(RewardType.Ruby) == null, 600));
        Assert.Null(MailOf(RewardType.Ruby));
        Assert.NotNull(MailOf(RewardType.SelectItem));

        Town.Click("MailPanel", "CloseBtn");
        Assert.Equal(Net.Gold.ToString("N0"), UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>().GoldLbl.text);
    }

    [Fact]
    public void AHeroMailListsTheHeroesAndGivesTheOneChosen()
    {
        Town.Enter();
        OpenMailbox();
        NetData.MailData hero = MailOf(RewardType.Character, 0);
        Assert.NotNull(hero);
        int units = Net.GetUnitDatas().Count;

        // A hero mail without a hero lists the heroes (not the companions); the one clicked is the one the account gets.
        Town.Click("MailPanel", "MailList/Grid/Mail" + hero.mail_gsn + "/GetBtn");
        Assert.Equal(LowDataMgr.UnitDataDic.Values.Count(u => u.type == 1), UIMgr.GetUI("MailPanel").transform.Find("ChoicePanel/Grid").childCount);
        Town.Click("MailPanel", "ChoicePanel/Grid/Choice620");
        Assert.True(PlayerLoop.RunUntil(() => Net.GetUnitDatas().Count == units + 1, 600));
        Assert.Equal(620u, Net.GetUnitDatas().Values.OrderBy(u => u.pc_gsn).Last().pc_id);
        // The received row names the hero chosen, not the mail's own row.
        Assert.StartsWith(LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(620, 0).stringId).title + " ",
            UIMgr.GetUI("MailPanel").transform.Find("AllGet/Grid").GetComponentInChildren<AllGetMailObject>().InfoLabel.text);
        Assert.DoesNotContain(Net.mails, m => m.mail_gsn == hero.mail_gsn);
        Town.Click("MailPanel", "CloseBtn");
    }
}
