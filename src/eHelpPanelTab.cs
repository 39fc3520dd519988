/// <summary>
/// Help menu entries, passed to UIMgr.GoToGameOption as its button id.
/// </summary>
public static class eHelpPanelTab
{
    public const int Money = 1;
}
