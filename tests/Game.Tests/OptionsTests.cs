/*
 * Drives the option screens from the town and checks DataManager's stored options and NetData's
 * push type after each step. Turning a push kind off goes through two PopupBase confirmations
 * before the request is sent. Turning night push on while daytime push is off is refused with a
 * message and nothing is sent. The help test opens the panel straight at a tab. The pause test
 * opens the in-game pause panel directly and checks Time.timeScale while the pause and its option
 * panel are open.
 */
using UnityEngine;
using Xunit;

// The options screen from the town's option button: push consent (two confirmations, then P_SET_PUSH) and settings.
[Collection("engine")]
public class OptionsTests
{
    const string Panel = "GameOption/GameOptionPanel";

    /// <summary>
    /// Waits five frames for the popup to appear, then presses its OK.
    /// </summary>
    static void ConfirmPopup()
    {
        PlayerLoop.RunFrames(5);
        Town.Click("Popup/PopupBase", "OkBtn");
    }

    [Fact]
    public void PushConsentAndSettingsAreKept()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/OptionBtn");
        Town.Click(Panel, "Tabs/Notice");
        // Daytime consent is read first because the push type that is sent combines it with the
        // night setting.
        bool day = DataManager.GetGameOption(eNotice.Daytime);

        // Night push off: asked, confirmed with the time, then the combined type goes to the server.
        Town.Click(Panel, "NoticeMenu/NightContent/DenyBtn");
        ConfirmPopup();
        ConfirmPopup();
        Assert.False(DataManager.GetGameOption(eNotice.Night));
        // With night push off, the push type sent is 2 if daytime push is on and 0 if it is off.
        Assert.Equal(day ? 2 : 0, Immortal<NetData>.instance.accountDevice.push_type);

        Town.Click(Panel, "Tabs/Option");
        Assert.Equal(LowDataMgr.GetLocale(8043u).title, UIMgr.GetUI(Panel).GetComponent<GameOptionPanel>().optionMenu.CurLangLbl.text);
        bool bgm = DataManager.GetGameOption(eGameOption.BackGroundSound);
        // Clicks whichever toggle flips the current setting, so the test works from either
        // starting state.
        Town.Click(Panel, "OptionMenu/BgmContent/" + (bgm ? "OffToggle" : "OnToggle"));
        Assert.Equal(!bgm, DataManager.GetGameOption(eGameOption.BackGroundSound));
        // Kept where SoundHelper reads it.
        Assert.Equal((!bgm).ToString(), PlayerPrefs.GetString(eGameOption.BackGroundSound.ToString()));

        Town.Click(Panel, "CloseBtn");
        Assert.Null(UIMgr.GetUI(Panel));
    }

    // The screens' help buttons open the help tab at their topic.
    [Fact]
    public void AHelpButtonOpensItsTopic()
    {
        Town.Enter();
        // Opens the option panel directly with 3 and 1. The checks below show it on the help tab,
        // with the account tab hidden and locale 8063's text shown.
        UIMgr.GoToGameOption(3, 1);
        PlayerLoop.RunFrames(10);
        GameOptionPanel panel = UIMgr.GetUI(Panel).GetComponent<GameOptionPanel>();
        Assert.True(panel.helpMenu.gameObject.activeSelf);
        Assert.False(panel.accountMenu.gameObject.activeSelf);
        Assert.Equal(LowDataMgr.GetLocale(8063u).desc, panel.helpMenu.ContentLbl.text);
        Town.Click(Panel, "CloseBtn");
    }

    [Fact]
    public void NightPushWaitsForDaytimePush()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/OptionBtn");
        Town.Click(Panel, "Tabs/Notice");
        // Daytime push is turned off first, with its two confirmations, whenever it is on, so that
        // night push is always tried without it.
        if (DataManager.GetGameOption(eNotice.Daytime))
        {
            Town.Click(Panel, "NoticeMenu/DayContent/DenyBtn");
            ConfirmPopup();
            ConfirmPopup();
        }
        // The push type before the refused request. It must not change.
        short pushType = Immortal<NetData>.instance.accountDevice.push_type;

        Town.Click(Panel, "NoticeMenu/NightContent/AgreeBtn");
        PlayerLoop.RunFrames(5);
        // The refusal shows locale 8056's description. OK closes it and leaves the night option
        // off.
        Assert.Equal(LowDataMgr.GetLocale(8056u).desc, UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
        Town.Click("Popup/PopupBase", "OkBtn");
        Assert.False(DataManager.GetGameOption(eNotice.Night));
        Assert.Equal(pushType, Immortal<NetData>.instance.accountDevice.push_type);

        Town.Click(Panel, "CloseBtn");
    }

    // The battle HUDs open the pause (no battle scene here, so the test opens it as they do).
    [Fact]
    public void ThePauseFreezesTheGameAndItsOptionsGoBackToIt()
    {
        Town.Enter();
        GameObject pause = UIMgr.Open("InGame/InGamePausePanel", GAME_MODE.SINGLE);
        PlayerLoop.RunFrames(2);
        // Opening the pause sets the time scale to 0 within two frames.
        Assert.Equal(0f, Time.timeScale);

        Town.Click("InGame/InGamePausePanel", "Btn/OptionBtn");
        bool fx = DataManager.GetGameOption(eGameOption.FxSound);
        Town.Click("InGame/InGameOptionPanel", "ScrollView/Grid/Sfx/" + (fx ? "OffBtn" : "OnBtn"));
        Assert.Equal(!fx, DataManager.GetGameOption(eGameOption.FxSound));
        Town.Click("InGame/InGameOptionPanel", "CloseBtn");
        // Closing the options returns to the pause, which is still open with time still frozen.
        Assert.True(pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Town.Click("InGame/InGamePausePanel", "Btn/ContinueBtn");
        // Continue restores GameDefine.DefaultTimeScale and closes the pause panel.
        Assert.Equal(GameDefine.DefaultTimeScale, Time.timeScale);
        Assert.Null(UIMgr.GetUI("InGame/InGamePausePanel"));
    }
}
