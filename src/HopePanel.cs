/*
 * HopeObject is one reward slot: Setup picks which of its three icons to show from the reward
 * type, and Choice toggles its highlight. HopePanel gathers its child slots, fills them from the
 * pray info list and works out from a stored timestamp whether today's free draw is left. A
 * successful free draw parses the reply into a deferred callback and runs a slowing roulette that
 * stops on BuildPray.SelectIdx. The roulette then opens HopeResultPanel and applies the callback.
 * TimeUpdate ticks the countdown label and bar while no free draw remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;

public class HopeObject : MonoBehaviour
{
    private Transform[] trn;
    private GameObject ChoicePanel;

    public GachaLowData.PrayInfo data;
    private List<UISprite> ItemSprite = new List<UISprite>();

    private void Awake()
    {
        trn = gameObject.GetComponentsInChildren<Transform>(true);

        // Slot order is fixed: index 0 is the item icon with a count label, 1 the unit icon and 2
        // the equipment icon. Setup and SetIcon rely on these indexes.
        ItemSprite.Add(UIMgr.FindElement(trn, "ItemIcon").GetComponent<UISprite>());
        ItemSprite.Add(UIMgr.FindElement(trn, "UnitIcon").GetComponent<UISprite>());
        ItemSprite.Add(UIMgr.FindElement(trn, "EquipItemIcon").GetComponent<UISprite>());

        ChoicePanel = UIMgr.FindElement(trn, "ChoicePanel");
    }

    public void Setup(GachaLowData.PrayInfo _data)
    {
        data = _data;
        // Reward type 1 uses the unit icon through the atlas manager, and type 2 the equipment
        // sprite. Types 3, 5, 6, 7, 10, 11 and 12 use the item sprite with a comma-formatted
        // count. Any other type leaves the slot's icons as they were.
        switch (data.rewardType)
		{
            case 1:
                SetIcon(1);
                AtlasMgr.instance.SetUnitTex(ItemSprite[1], data.icon);
                break;

            case 2:
                SetIcon(2);
                ItemSprite[2].spriteName = data.icon;
				break;

            case 3:
            case 5:
            case 6:
            case 7:
            case 10:
            case 11:
            case 12:
                SetIcon(0);
                ItemSprite[0].spriteName = data.icon;
				ItemSprite[0].MakePixelPerfect();
				UIMgr.FindElement(trn, "CountLabel").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma(data.count);
				break;
		}
    }

    /// <summary>
    /// Activates only the sprite at idx, and shows the count label only for index 0.
    /// </summary>
    private void SetIcon(int idx)
    {
        for (int i = 0; i < ItemSprite.Count; i++)
        {
            ItemSprite[i].gameObject.SetActive(i == idx);
        }
        UIMgr.FindElement(trn, "CountLabel").SetActive(idx == 0);
    }

    public void Choice(bool type)
    {
        ChoicePanel.SetActive(type);
    }
}
public class HopePanel : UIBasePanel
{
    /// <summary>
    /// True while today's free draw is unused; it decides both the button layout and whether the
    /// draw button sends a request.
    /// </summary>
    private bool FreeCheck = false;
    public GameObject RubyFreeBtnName = null;
    public GameObject QuestionBtn = null;
    public UILabel limitTimeLbl = null;
    public UILabel BtnNameLbl = null;
    public UILabel TitleLbl = null;
    private Transform[] trn;

    /// <summary>
    /// Holds the local user-data update built from the last draw reply. The roulette runs it once,
    /// after opening the result panel, and then clears it.
    /// </summary>
    private System.Action callback;

    /// <summary>
    /// These four fields hold the parsed draw reply; HopeResultPanel reads them through its parent
    /// reference.
    /// </summary>
    public List<NetData.MaterialItemData> user_materials = null;
    public NetData.UserInfo user_main_info = null;
    public NetData.UnitData user_pc = null;
    public NetData.ItemData user_item = null;

    private List<HopeObject> SelectPanels = new List<HopeObject>();

    /// <summary>
    /// Index of the highlighted slot. It is not reset between draws, so a new spin starts where the
    /// last one stopped.
    /// </summary>
    private int NowCount = 0;
    private bool GachaEventUpdateActive = false;
    private GameObject EffectObj = null;

    private UIProgressBar NextTimeBarSprite = null;

    public override void Init()
    {
        base.Init();
        TitleLbl.text = LowDataMgr.GetLocale(2303).title;
        trn = gameObject.GetComponentsInChildren<Transform>(true);

        UIEventListener.Get(UIMgr.FindElement(trn, "GatchButton")).onClick = (GameObject go) =>
        {
            if (FreeCheck)
            {
                WebSender.instance.BUILD_PRAY(false, (json) =>
                {
                    if ((bool)json["success"])
                    {
                        FreeCheck = false;

                        DataUpdate();

                        GetItemData(json);

                        // Stopping by name before starting keeps a single roulette running if
                        // another is still spinning.
                        StopCoroutine("GachaEventUpdate");
                        StartCoroutine("GachaEventUpdate");

                        // The building timestamp is stored in milliseconds (RealTime times 1000),
                        // and the day check divides by 1000 to get seconds. Right after this
                        // assignment both dates match, so NewFreeGacha becomes false.
                        NetData.instance.GetBuildData(1071).building_value_dt = (ulong)TimeMgr.instance.RealTime * 1000;
                        DateTime LastReceiveTime = UIMgr.UnixTimeToDateTime(NetData.instance.GetBuildData(1071).building_value_dt / 1000);
                        DateTime Now = UIMgr.UnixTimeToDateTime((ulong)TimeMgr.instance.RealTime);
                        // Dates are compared as year, month and day strings, so the free draw
                        // returns when the calendar day changes, not 24 hours after the last draw.
                        if (LastReceiveTime.ToString("yyyyMd") != Now.ToString("yyyyMd"))
                        {
                            NetData.instance.NewFreeGacha = true;
                        }
                        else
                        {
                            NetData.instance.NewFreeGacha = false;
                        }

                        if (TownState.IsMapLoad)
                        {
                            BuildingBoardPanel.AllUpdateTag();
                        }
                    }
                });
            }
            else
            {
                UIMgr.instance.OpenPopup(LowDataMgr.GetLocale(2304).title, () => { }, null);
            }
        };

        UIEventListener.Get(UIMgr.FindElement(trn, "CloseButton")).onClick = (GameObject go) =>
        {
            UIMgr.instance.Prev();
        };

        UIEventListener.Get(QuestionBtn).onClick = (GameObject sender) =>
        {
            UIMgr.GoToGameOption(3);
        };

        //나머지들
        for (int i=0;i< trn.Length;i++)
		{
            // Slots are collected in the order GetComponentsInChildren returns them, and that
            // order is matched index by index to the pray info list in LateInit.
            if(trn[i].name.Contains("ItemContent"))
			{
                SelectPanels.Add(trn[i].gameObject.GetComponent<HopeObject>());
            }
		}

        NextTimeBarSprite = UIMgr.FindElement(trn, "NextTimeBarSprite").GetComponent<UIProgressBar>();
    }

    private void GetItemData(Variant json)
    {
        user_materials = null;
        user_main_info = null;
        user_pc = null;
        user_item = null;

        Variant node = null;
        node = json["user_materials"];
        // A missing node leaves its field null; all four fields were reset above so that values
        // from an earlier draw are not reused.
        if (node != null) user_materials = node.Make<List<NetData.MaterialItemData>>();
        node = json["user_main_info"];
        if (node != null) user_main_info = node.Make<NetData.UserInfo>();
        node = json["user_pc"];
        if (node != null) user_pc = node.Make<NetData.UnitData>();
        node = json["user_item"];
        if (node != null) user_item = node.Make<NetData.ItemData>();

        // Nothing is applied to NetData here; the update waits until the roulette finishes.
        callback = () =>
        {
            NetData.instance.userInfo.Set(user_main_info);

            if (user_item != null)
            {
                NetData.instance.AddItemData(user_item);
                MissionManager.GetItemQuestCheck(user_item);
            }

            if (user_materials != null)
            {
                for (int i = 0; i < user_materials.Count; i++)
                {
                    NetData.instance.AddMaterialItemData(user_materials[i]);
                }
            }

            if (user_pc != null)
            {
                NetData.instance.AddUnitData(user_pc);
                MissionManager.UnitQuestCheck(user_pc);
            }
        };
    }

    public override PrevReturnType Prev()
    {
        // Back navigation is refused while the roulette runs.
        if (GachaEventUpdateActive)
            return PrevReturnType.Not;

        return base.Prev();
    }

    public override void LateInit()
    {
        base.LateInit();
        AssetInfoPanel panel = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other,false).GetComponent<AssetInfoPanel>();
        panel.SetTitleName(LowDataMgr.GetLocale(13).title);

        DateTime LastReceiveTime = UIMgr.UnixTimeToDateTime(NetData.instance.GetBuildData(1071).building_value_dt / 1000);
        DateTime Now = UIMgr.UnixTimeToDateTime((ulong)TimeMgr.instance.RealTime);
        if (LastReceiveTime.ToString("yyyyMd") != Now.ToString("yyyyMd"))
        {
            FreeCheck = true;
        }
        else
        {
            FreeCheck = false;
        }

        DataUpdate();

        // temp needs at least as many entries as there are slots; slot i gets entry i.
        List<GachaLowData.PrayInfo> temp = LowDataMgr.GetPrayInfos();
        for (int i=0;i< SelectPanels.Count;i++)
		{
            SelectPanels[i].Setup(temp[i]);
        }
    }

    private IEnumerator GachaEventUpdate()
    {
        // The UI camera is disabled and a blocking panel is shown for the whole spin, so no input
        // reaches the panel until the loop exits.
        UIMgr.instance.UICamera.enabled = false;
        GachaEventUpdateActive = true;
        UIMgr.FindElement(trn, "NotTouchPanel").SetActive(true);

        int ChoiceNum = BuildPray.SelectIdx;

        float NextTime = 0.04f;
        WaitForSeconds wait = new WaitForSeconds(NextTime);
        int LoopCount = 0;
        while (true)
		{
            for (int i = 0; i < SelectPanels.Count; i++)
            {
                SelectPanels[i].Choice(NowCount == i);
            }

            // The spin stops only after at least two full passes, the first time the highlight
            // reaches the chosen index. With 8 slots and index 3, it stops after two full passes
            // plus three steps.
            if(LoopCount >=2 && NowCount == ChoiceNum)
			{
                if (EffectObj != null)
                {
                    DestroyImmediate(EffectObj);
                }
                // The effect is loaded through a callback, so it can appear after the one-second
                // wait has begun; any previous instance is destroyed first.
                AssetbundleLoader.GetEffect("Fx_luckyroulette_01", (eff) =>
                {
                    EffectObj = Instantiate(eff) as GameObject;
                    EffectObj.transform.parent = SelectPanels[ChoiceNum].transform;
                    EffectObj.transform.localScale = Vector3.one;
                    EffectObj.transform.localPosition = new Vector3(0,0,0);
                    NGUITools.SetLayer(EffectObj, gameObject.layer);
                    
                    SoundHelper.PlaySfxSound(215);
                });
                yield return new WaitForSeconds(1f);

                // The result panel opens before the callback applies the reply, so it reads the
                // reply fields from this panel directly.
                UIMgr.Open("HopeResultPanel", SelectPanels[ChoiceNum].data, this);
                if (EffectObj != null)
                {
                    DestroyImmediate(EffectObj);
                }
                if(callback != null)
				{
                    callback();
                    callback = null;
                }
                break;
            }

            yield return wait;
            NowCount += 1;
            // Past the last slot the index wraps to 0 and one pass is counted.
            if(NowCount > SelectPanels.Count - 1)
			{
                NowCount = 0;
                LoopCount += 1;
            }
            // The delay grows on every fourth step, by a larger amount in later passes, so the
            // highlight slows as the spin goes on. During the first pass NextTime goes 0.04, 0.06,
            // 0.08.
            if(NowCount %4 ==0)
			{
                if(LoopCount >= 3)
				{
                    NextTime += 0.1f + LoopCount / 50;
                }
                else if(LoopCount >= 2)
				{
                    NextTime += 0.05f + LoopCount / 50;
                }
                else
				{
                    NextTime += 0.02f + LoopCount / 50;
                }

                wait = new WaitForSeconds(NextTime);
            }

            SoundHelper.PlaySfxSound(214);
        }
        UIMgr.instance.UICamera.enabled = true;
        UIMgr.FindElement(trn, "NotTouchPanel").SetActive(false);
        GachaEventUpdateActive = false;
        yield return null;
    }

    private void DataUpdate()
    {
        // With the free draw available, the ruby-cost element is hidden, the button text is
        // formatted with 1 and centered, and the bar is full. Otherwise the cost is shown, the
        // text is raised and TimeUpdate restarts to track the remaining time.
        if (FreeCheck)
        {
            RubyFreeBtnName.SetActive(false);
            BtnNameLbl.text = string.Format(LowDataMgr.GetLocale(2301).title,1);
            BtnNameLbl.transform.localPosition = Vector3.zero;
            NextTimeBarSprite.value = 1f;

            StopCoroutine("TimeUpdate");
        }
        else
        {
            RubyFreeBtnName.SetActive(true);
            BtnNameLbl.text = string.Format(LowDataMgr.GetLocale(2301).desc);
            BtnNameLbl.transform.localPosition = new Vector3(0, 35, 0);

            StopCoroutine("TimeUpdate");
            StartCoroutine("TimeUpdate");
        }
    }

    private IEnumerator TimeUpdate()
    {
        if (NextTimeBarSprite == null)
        {
            NextTimeBarSprite = UIMgr.FindElement(trn, "NextTimeBarSprite").GetComponent<UIProgressBar>();
        }
        // The server time is read once and then advanced by one second per loop, so the display
        // follows the wait timing instead of re-reading the clock.
        DateTime ServerTime = UIMgr.UnixTimeToDateTime((ulong)TimeMgr.instance.RealTime);
        while (true)
        {
            double max = 12240d;
            double now = ServerTime.Hour * 360 + ServerTime.Minute * 60;

            NextTimeBarSprite.value = (float)now / (float)max;

            // The first three parts returned fill the three placeholders of the locale format
            // string.
            string[] str = UIMgr.GetDayCoolTime_UnStr(ServerTime);
            
            limitTimeLbl.text = string.Format(LowDataMgr.GetLocale(2302).title , str[0], str[1],str[2]);

            yield return new WaitForSeconds(1);
            ServerTime = ServerTime.AddSeconds(1);
        }
    }
}
