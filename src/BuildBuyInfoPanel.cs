using UnityEngine;

/// <summary>
/// Shows the building just bought during the purchase event (view UI/BuildBuyInfoPanel). OK ends
/// the event through EndCB.
/// </summary>
public class BuildBuyInfoPanel : MonoBehaviour
{
	public UILabel NameLbl;
	public UILabel InfoLbl;
	public GameObject OkBtn;

	public System.Action EndCB;

	public void Open(uint buildId)
	{
		BuildLowData.DataInfo data = LowDataMgr.GetBuildData(buildId);
		NameLbl.text = LowDataMgr.GetLocale(data.stringId).title;
		InfoLbl.text = LowDataMgr.GetLocale(data.infoString).desc;

		UIEventListener.Get(OkBtn).onClick = (sender) =>
		{
			if (EndCB != null)
			{
				EndCB();
			}
		};
	}
}
