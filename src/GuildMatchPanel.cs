/// <summary>
/// HUD of the guild match: the rounds won and lost so far.
/// </summary>
public class GuildMatchPanel : UIBasePanel
{
	public UILabel WinCntLbl;
	public UILabel LoseCntLbl;

	public void WinCountUpdate(int winCnt, int loseCnt)
	{
		WinCntLbl.text = winCnt.ToString();
		LoseCntLbl.text = loseCnt.ToString();
	}
}
