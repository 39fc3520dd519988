using UnityEngine;

/// <summary>
/// Unit management screen. Opened with the panel type and, optionally, the gsn of the
/// unit to focus.
/// </summary>
public class UnitManagerPanel : UIBasePanel
{
	public enum PanelType
	{
		None,
	}

	public PanelType curType = PanelType.None;
	public uint SelectUnitGsn;

	public GameObject CloseBtn;
	public UILabel UnitCountLbl;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		if (parameters != null && parameters.Length > 0)
		{
			curType = (PanelType)parameters[0];
		}
		SelectUnitGsn = (parameters != null && parameters.Length > 1) ? (uint)parameters[1] : 0;

		UnitCountLbl.text = string.Format("{0}/{1}", Immortal<NetData>.instance.GetUnitDatas().Count, Immortal<NetData>.instance.userInfo.pc_slot_cnt);

		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other).GetComponent<AssetInfoPanel>().SetTitleName("부대 관리");
	}
}
