using UnityEngine;
using System.Collections.Generic;
using NetEventPackage = NetData.NetEventPackage;

/// <summary>
/// One product of a special package list: name and price. A click shows that product alone in the
/// same popup, which returns to the list on close.
/// </summary>
public class EventProductObject : MonoBehaviour
{
	public UILabel NameLbl;
	public UILabel PriceLbl;

	public void Setting(KeyValuePair<uint, NetData.ProductInfo> pInfo, NetEventPackage pack)
	{
		EventLowData.PackageInfo packTinfo = LowDataMgr.GetEventPackageData(pInfo.Value.package_id);
		if (packTinfo != null)
		{
			NameLbl.text = LowDataMgr.GetLocale(packTinfo.Name).title;
			// Korean Android uses cashSaleId. Every other country or market uses iOSCashSaleId.
			PriceLbl.text = UIMgr.GetCountryCostString((GameDefine.CountryType == eCountryType.KR && GameDefine.MaketType == eMaketType.ANDROID) ? packTinfo.cashSaleId : packTinfo.iOSCashSaleId);
		}

		UIEventListener.Get(this.gameObject).onClick = delegate (GameObject go)
		{
			NetEventPackage single = new NetEventPackage();
			single.packType = NetEventPackage.PackType.CONDITION;
			single.PackName = pack.PackName;
			single.Add(pInfo.Value);

			NGUITools.FindInParents<EventProductPopup>(this.gameObject).Show(single, true, pack);
		};
	}
}
