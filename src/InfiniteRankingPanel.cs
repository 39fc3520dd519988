/// <summary>
/// The infinite tower's ranking screen; its lists hold InfiniteUIData rows.
/// </summary>
public class InfiniteRankingPanel : UIBasePanel
{
}
