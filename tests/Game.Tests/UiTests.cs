using UnityEngine;
using Xunit;

// UIMgr opening a first-commit panel from its view and closing it.
[Collection("engine")]
public class UiTests
{
    [Fact]
    public void OpenRunsInitThenLateInitAndCloseRemovesThePanel()
    {
        IntroPanel intro = UIMgr.Open("IntroPanel").GetComponent<IntroPanel>();
        PlayerLoop.RunFrames(3);

        // Init hid both halves; LateInit's permission check passed and started the splash, which shows the logo.
        Assert.False(intro.panel[1].activeSelf);
        Assert.True(intro.panel[0].activeSelf);
        Assert.NotNull(UIMgr.GetUI("IntroPanel"));

        Assert.True(UIMgr.Close("IntroPanel"));
        PlayerLoop.Step();
        Assert.Null(UIMgr.GetUI("IntroPanel"));
        Assert.True(intro == null);
    }

    // Labels that no code fills read their text from their views (the files UIMgr.Open loads).
    [Theory]
    [InlineData("Shop/ShopPopupPanel", "SuccessButton/Label")]
    [InlineData("DeffensePanel", "Tabs/Honor/Label")]
    [InlineData("Collection/CollectionPanel", "RightTab/Detail/Label", "RightTab/ZoneInfo/Label")]
    [InlineData("Guild/GuildPanel", "Tabs/CreateTab/Lbl", "Tabs/JoinTab/Lbl", "Tabs/SearchTab/Lbl", "SearchMenu/SearchBtn/Lbl")]
    [InlineData("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn/Lbl")]
    [InlineData("QuarryHistoryPanel", "NotStrLabel")]
    [InlineData("Shop/ShopPanel", "InappTermLbl")]
    public void ViewsHoldTheTextOfLabelsNoCodeFills(string view, params string[] labels)
    {
        foreach (string label in labels)
            Assert.NotEmpty(Resources.Load<GameObject>("UI/" + view).transform.Find(label).GetComponent<UILabel>().text);
    }
}
