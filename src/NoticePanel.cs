/// <summary>
/// The game's notices, opened from the account options: the terms panel's form under the notice title.
/// </summary>
public class NoticePanel : TermsPanel
{
	protected override uint TitleId { get { return 8010; } }
}
