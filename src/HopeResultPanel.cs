/*
 * Result popup for a draw. LateInit takes the drawn PrayInfo and the opening HopePanel from the
 * panel parameters, fills the icon and label, and plays an effect on the icon once the open
 * animation ends. Both buttons only close the panel. For reward type 12, the shown reward comes
 * from the parent's parsed reply fields rather than the pray info. These are checked in the order
 * equipment item, then material, then unit.
 */
using UnityEngine;

public class HopeResultPanel : UIBasePanel
{
    public UISprite ItemSprite;
    public UISprite starSprite;
    public UILabel ResultItemLabel;
    public GameObject SuccessButton;
    public GameObject CloseButton;

    private GachaLowData.PrayInfo data;
    private HopePanel parentPanel;

    public override void Init()
    {
        base.Init();
        

        UIEventListener.Get(SuccessButton).onClick = (GameObject go) =>
        {
            Close();
        };

        UIEventListener.Get(CloseButton).onClick = (GameObject go) =>
        {
            Close();
        };
    }

	public override void LateInit()
	{
		base.LateInit();

        // parameters must hold the PrayInfo at index 0 and the HopePanel at index 1, as
        // HopePanel's roulette passes them.
        data = (GachaLowData.PrayInfo)parameters[0];
        parentPanel = (HopePanel)parameters[1];

        Setup();

        // The effect waits for the open animation's end callback so it spawns on the icon after
        // the panel has settled. Its layer is set to the panel's so the UI camera renders it.
        _UiOpenEvent.EndCallBack = () =>
        {
            G_GameInfo.SpawnEffect("Fx_luckyroulette_02", 1, ItemSprite.transform, ItemSprite.transform, Vector3.one ,(effect) =>
            {
                NGUITools.SetLayer(effect.gameObject, gameObject.layer);
                effect.localScale = Vector3.one;
            });
        };
    }

    private void Setup()
    {
        ItemSprite.spriteName = data.icon;
        // The star is hidden by default and shown only for an equipment item or a unit result.
        starSprite.gameObject.SetActive(false);
        switch (data.rewardType)
		{
            case 3:
                // Counts use the N0 format, so 12500 shows as 12,500 under a culture with comma
                // grouping.
                ResultItemLabel.text = "골드 x" + data.count.ToString("N0");
                break;
            case 5:
                ResultItemLabel.text = "루비 x" + data.count.ToString("N0");
                break;
            case 6:
                ResultItemLabel.text = "하트 x" + data.count.ToString("N0");
                break;
            case 7:
                ResultItemLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetItemLowdata(data.itemLink).stringId).title + " x" + data.count.ToString("N0");
                break;
            case 10:
                ResultItemLabel.text = "에너지 x" + data.count.ToString("N0");
                break;
            case 11:
                ResultItemLabel.text = LowDataMgr.GetLocale(100236).title + " x" + data.count.ToString("N0");
                break;
            case 12:
                // The branches exclude each other: an equipment item wins over materials, and
                // materials win over a unit, even if the reply held more than one.
                if (parentPanel.user_item != null)
                {
                    ItemSprite.atlas = AtlasMgr.GetAtlases(AtlasName.Item);
                    ItemSprite.spriteName = LowDataMgr.GetEquipmentData(parentPanel.user_item.item_id).icon;
                    ResultItemLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(parentPanel.user_item.item_id).stringId).title;

                    starSprite.gameObject.SetActive(true);
                    starSprite.spriteName = "n_star_" + parentPanel.user_item.star_grade;
                    starSprite.MakePixelPerfect();

                    // When the item inventory is at or above its slot count, a mail check event is
                    // raised and a popup is shown; the unit branch repeats this check with the
                    // unit counters.
                    if (NetData.instance.ItemInvenSlot >= NetData.instance.item_slot_cnt)
                    {
                        Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
                        UIMgr.instance.OpenPopup(LowDataMgr.GetLocale(9304).desc);
                    }
                }
                else if(parentPanel.user_materials != null && parentPanel.user_materials.Count > 0)
				{
                    // Only the first material is shown, with the count from the pray info rather
                    // than from the material entry.
                    ItemSprite.spriteName = LowDataMgr.GetItemLowdata((uint)parentPanel.user_materials[0].material_id).icon;
                    ResultItemLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetItemLowdata((uint)parentPanel.user_materials[0].material_id).stringId).title + " x" + data.count.ToString("N0");
                }
                else if (parentPanel.user_pc != null)
                {
                    ItemSprite.atlas = AtlasMgr.GetAtlases(AtlasName.Unit);
                    AtlasMgr.instance.SetUnitTex(ItemSprite, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(parentPanel.user_pc.pc_id, 0).resource).icon);
                    ResultItemLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(parentPanel.user_pc.pc_id, 0).stringId).title;

                    starSprite.gameObject.SetActive(true);
                    starSprite.spriteName = "n_star_"+ LowDataMgr.GetUnitGradeInfo(parentPanel.user_pc.pc_id, 0).grade;
                    starSprite.MakePixelPerfect();

                    if (NetData.instance.InvenSlot >= NetData.instance.pc_slot_cnt)
                    {
                        Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
                        UIMgr.instance.OpenPopup(LowDataMgr.GetLocale(9304).desc);
                    }
                }
                break;
		}
        // Runs after every branch so the icon takes its sprite's native size, including after an
        // atlas switch.
        ItemSprite.MakePixelPerfect();
    }
}
