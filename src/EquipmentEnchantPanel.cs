/// <summary>
/// The equipment enchant screen, opened with the item gsn and the refresh callback of the screen
/// under it. TranscendFailCallBack runs when a transcend fails.
/// </summary>
public class EquipmentEnchantPanel : UIBasePanel
{
	public System.Action TranscendFailCallBack;
}
