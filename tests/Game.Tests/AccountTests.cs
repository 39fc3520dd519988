using UnityEngine;
using Xunit;

// The account: AccountBuffPanel from the town's account info (greeting against the ban-word list) and the options
// screen's account tab (leave, back to the login, the guest joining anew).
[Collection("engine")]
public class AccountTests
{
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
        Assert.Equal("Hi all", Immortal<NetData>.instance.UserIntroduce);
        Assert.Equal("Hi all", panel.GreetingFixLbl.text);
        Assert.False(panel.GreetingMenu.activeSelf);

        Town.Click("AccountBuffPanel", "ConfirmBtn");
        Assert.Null(UIMgr.GetUI("AccountBuffPanel"));
    }

    [Fact]
    public void LeavingGoesBackToTheLoginWhereTheGuestJoinsAnew()
    {
        Town.Enter();
        string userkey = Immortal<NetData>.instance.accountinfo.userkey;
        Town.Click("VillagePanel", "VillageMenu/OptionBtn");
        Town.Click("GameOption/GameOptionPanel", "AccountMenu/WithdrawBtn");
        Town.Click("Popup/PopupBase", "OkBtn");
        Town.Click("Popup/PopupBase", "OkBtn");

        // The town's screens are gone; the login offers the guest sign-in again.
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("LoginPanel") != null, 600));
        Assert.Null(UIMgr.GetUI("GameOption/GameOptionPanel"));
        Town.Click("LoginPanel", "GuestLoginBtn");
        Town.Enter();
        Assert.NotEqual(userkey, Immortal<NetData>.instance.accountinfo.userkey);
    }
}
