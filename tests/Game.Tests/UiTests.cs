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
}
