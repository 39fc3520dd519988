/// <summary>
/// Challenge map screen. TownState opens it early and hides it; QuarrySettingPanel shows it again
/// when a mine match ends without MineStartPanel.
/// </summary>
public class ChallengedMapPanel : UIBasePanel
{
}
