using UnityEngine;

/// <summary>
/// One buff of the ready panel. A click toggles the selection and reports it to the panel. A buff
/// the player already holds (an unexpired NetData buff of the same item) is free.
/// </summary>
public class BuffItemContent : MonoBehaviour
{
	public UISprite Icon;
	public GameObject Selected;
	public UILabel PriceLbl;
	public GameObject FreeMark;

	[HideInInspector]
	public ReadyPanel parentPanel;
	[HideInInspector]
	public StageLowData.BuffInfo buffInfo;
	[HideInInspector]
	public bool bselected;
	[HideInInspector]
	public bool freeitem;

	void Awake()
	{
		UIEventListener.Get(this.gameObject).onClick = delegate (GameObject go)
		{
			if (buffInfo == null)
				return;

			bselected = !bselected;
			Selected.SetActive(bselected);
			parentPanel.OnClickBuyBuff(this);
		};
	}

	/// <summary>
	/// Empties the slot: nothing is selected and it is hidden.
	/// </summary>
	public void Init()
	{
		buffInfo = null;
		bselected = false;
		freeitem = false;
		gameObject.SetActive(false);
	}

	public void Init(StageLowData.BuffInfo info, bool bselect, ReadyPanel.eReadyState state)
	{
		buffInfo = info;
		bselected = bselect;
		freeitem = FreeItemTimeCheck();

		Icon.spriteName = info.icon;
		Selected.SetActive(bselected);
		FreeMark.SetActive(freeitem);

		StoreLowData.DataInfo store = LowDataMgr.GetStoreData(info.storeId);
		PriceLbl.gameObject.SetActive(!freeitem && store != null);
		if (store != null)
		{
			PriceLbl.text = store.buyCost.ToString("N0");
		}
	}

	/// <summary>
	/// True while the player holds this buff and it has not expired (buff_expire_dt is in
	/// milliseconds).
	/// </summary>
	public bool FreeItemTimeCheck()
	{
		NetData.BuffData data = Immortal<NetData>.instance.buffDatas.Find(b => b.buff_id == buffInfo.itemId);
		if (data == null)
			return false;

		return data.buff_expire_dt / 1000d > NetData.GameTimeSec;
	}
}
