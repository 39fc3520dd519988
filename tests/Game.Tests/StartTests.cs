using UnityEngine;
using Xunit;

// The start, in-process: the start object against the server stand-in until the town is entered.
[Collection("engine")]
public class StartTests
{
    [Fact]
    public void TheStartObjectLogsInAsAGuestAndEntersTheTown()
    {
        Town.Enter();
        Assert.Equal("Town", Application.loadedLevelName);
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("GuestID")));
        // The new guest account is data/account.json's new_account, with the nickname picked at the login.
        Assert.Equal("Tester1", Town.FirstNickname);
        Assert.Equal(1000.ToString("N0"), Town.FirstGold);
        // Its exp is the one of its level, which the battle's account buff reads.
        NetData.UserInfo info = Immortal<NetData>.instance.userInfo;
        Assert.Equal(info.account_level, DataManager.GetAccountLevel(info.account_exp));
    }
}
