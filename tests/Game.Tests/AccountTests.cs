using UnityEngine;
using Xunit;

// The account: AccountBuffPanel from the town's account info (greeting against the ban-word list) and the options
// screen's account tab (leave, back to the login, the guest joining anew with a nickname it picks).
[Collection("engine")]
public class AccountTests
{
    // The popup that comes with a server's reply.
    static Popupbase Popup()
    {
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Popup/PopupBase") != null, 600));
        return UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>();
    }

    [Fact]
    public void TheGreetingIsCheckedAgainstTheBanWordsThenSaved()
    {
        Town.Enter();
        Town.Click("VillagePanel", "AccountGroup");
        AccountBuffPanel panel = UIMgr.GetUI("AccountBuffPanel").GetComponent<AccountBuffPanel>();
        Assert.Equal("Lv." + Immortal<NetData>.instance.UserLevel, panel.AccountLvLbl.text);
        string before = Immortal<NetData>.instance.UserIntroduce;

        Town.Click("AccountBuffPanel", "GreetingBtn");
        panel.GreetingInput.value = "admin";
        Town.Click("AccountBuffPanel", "GreetingMenu/ChangeGreetingBtn");
        Assert.Equal("사용 할 수 없는 단어입니다.", UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
        Town.Click("Popup/PopupBase", "OkBtn");
        Assert.Equal(before, Immortal<NetData>.instance.UserIntroduce);

        panel.GreetingInput.value = "Hi all";
        Town.Click("AccountBuffPanel", "GreetingMenu/ChangeGreetingBtn");
        Assert.True(PlayerLoop.RunUntil(() => Immortal<NetData>.instance.UserIntroduce == "Hi all", 600));
        Assert.Equal("Hi all", panel.GreetingFixLbl.text);
        Assert.False(panel.GreetingMenu.activeSelf);

        Town.Click("AccountBuffPanel", "ConfirmBtn");
        Assert.Null(UIMgr.GetUI("AccountBuffPanel"));
    }

    [Fact]
    public void LeavingGoesBackToTheLoginWhereTheGuestJoinsAnewUnderANewNickname()
    {
        Town.Enter();
        string userkey = Immortal<NetData>.instance.accountinfo.userkey;
        Town.Click("VillagePanel", "VillageMenu/OptionBtn");
        Town.Click("GameOption/GameOptionPanel", "AccountMenu/WithdrawBtn");
        Town.Click("Popup/PopupBase", "OkBtn");
        Popup();
        Town.Click("Popup/PopupBase", "OkBtn");

        // The town's screens are gone; the login offers the guest sign-in again.
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("LoginPanel") != null, 600));
        Assert.Null(UIMgr.GetUI("GameOption/GameOptionPanel"));
        Town.Click("LoginPanel", "GuestLoginBtn");

        // The new account picks a nickname: an empty one, a banned word and one in use are refused.
        LoginPanel login = UIMgr.GetUI("LoginPanel").GetComponent<LoginPanel>();
        Assert.True(PlayerLoop.RunUntil(() => login.NickGroup.activeSelf, 600));
        foreach (string[] refused in new[] { new[] { "", "닉네임을 입력해 주세요." }, new[] { "GMaster", "사용 할 수 없는 단어입니다." }, new[] { "Arden", "이미 사용 중인 닉네임입니다." } })
        {
            login.NickInput.value = refused[0];
            Town.Click("LoginPanel", "NickGroup/NickOkBtn");
            Assert.Equal(refused[1], Popup().MsgLbl.text);
            Town.Click("Popup/PopupBase", "OkBtn");
            Assert.True(login.NickGroup.activeSelf);
        }
        Town.Enter();
        Assert.NotEqual(userkey, Immortal<NetData>.instance.accountinfo.userkey);
        Assert.Equal(Town.Nickname, Immortal<NetData>.instance.Nickname);
    }

    // The sign-in's /main replaces the materials held: an account wins a raid's clear item, then a new account
    // signs in and holds none of it.
    [Fact]
    public void ANewAccountHoldsNoneOfThePreviousAccountsMaterials()
    {
        Town.Enter();
        int item = (int)LowDataMgr.GetRaidData(3101).clearItem;
        Singleton<WebSender>.instance.P_PLAY_RAID_START(3101, new System.Collections.Generic.List<uint>(), new System.Collections.Generic.List<uint> { 1 }, false,
            start => Singleton<WebSender>.instance.P_PLAY_RAID_END(true, 1, 0, 1, false));
        Assert.True(PlayerLoop.RunUntil(() => Immortal<NetData>.instance.GetMaterialItemData(item) != null, 600));
        Town.Enter();
        Assert.Null(Immortal<NetData>.instance.GetMaterialItemData(item));
    }

    // The account tab's coupon (data/account.json's new account holds WELCOME500, a gold mail): taken once; an unknown
    // or used code is refused with no message, an empty one asked for. The notice button opens the notice panel.
    [Fact]
    public void ACouponIsTakenOnceAndItsGiftGoesToTheMailbox()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/OptionBtn");
        const string Panel = "GameOption/GameOptionPanel";
        AccountMenu menu = UIMgr.GetUI(Panel).GetComponent<GameOptionPanel>().accountMenu;
        Town.Click(Panel, "AccountMenu/NoticeBtn");
        Assert.Equal(LowDataMgr.GetLocale(8010).title, UIMgr.GetUI("NoticePanel").GetComponent<NoticePanel>().TitleLbl.text);
        Town.Click("NoticePanel", "CloseBtn");

        Town.Click(Panel, "AccountMenu/CouponBtn");
        Assert.True(menu.CouponPanel.activeSelf);
        string shown = null;
        System.Func<string, string> use = code =>
        {
            menu.InputCoupon.value = code;
            Town.Click(Panel, "AccountMenu/CouponPanel/CouponOkBtn", 1);
            ToastMsgPanel toast = Object.FindObjectOfType<ToastMsgPanel>();
            PlayerLoop.RunUntil(() => (toast = Object.FindObjectOfType<ToastMsgPanel>()) != null, 120);
            shown = toast == null ? null : toast.MsgLbl.text;
            PlayerLoop.RunFrames(200);
            return shown;
        };
        Assert.Equal("쿠폰 번호를 입력 하세요.", use(""));
        Assert.Null(use("NOSUCHCODE"));
        Assert.Equal("Coupon accepted: 500 gold is in your mailbox.", use("WELCOME500"));
        Assert.Null(use("WELCOME500"));

        Town.Click(Panel, "CloseBtn");
        Town.Click("VillagePanel", "VillageMenu/MailBtn");
        // The new account's gold mail, the day's attendance reward (gold too) and the coupon's.
        Assert.True(PlayerLoop.RunUntil(() => Immortal<NetData>.instance.mails.Count == 7, 600));
        Assert.Equal(3, Immortal<NetData>.instance.mails.FindAll(m => m.mail_id == 4).Count);
        Town.Click("MailPanel", "CloseBtn");
    }
}
