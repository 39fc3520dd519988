/*
 * Shows a confirmation popup for one shop slot, which is either a building (item.isbuild) or a
 * store item, and lets the player buy or upgrade it. LateInit runs first: it reads the slot and an
 * optional callback from parameters, then sets the name, description, level and value labels, the
 * price, the currency icon and which of the Buy and Success buttons is visible. The Buy handler
 * wired in Init reads that same item and callBack. It checks the account level and the balance in
 * the table's currency, and on a shortfall shows a message and stops. Otherwise it runs callBack,
 * closes itself and hides UnitManagerPanel. The panel spends no currency itself; callBack is the
 * only action taken after the checks pass.
 */
using UnityEngine;
using System;

public class ShopPopupPanel : UIBasePanel
{
    #region Variables
    /// <summary>
    /// Only one of BuyButton and SuccessButton is meant to be visible at a time; LateInit picks
    /// which one, and the Buy handler is the only place a purchase goes ahead.
    /// </summary>
    public GameObject CloseButton;
    public GameObject SuccessButton;
    public GameObject ModelCenter;
    public GameObject BuyButton;

    public UISprite ItemSprite;
    public UILabel ItemNameLabel;
    public UILabel InfoLabel;
    public UILabel SubInfoLabel;
    /// <summary>
    /// Status line that LateInit fills with the ready-to-buy text, the required level, the
    /// current-to-next level text or the max-level text, depending on the branch.
    /// </summary>
    public UILabel ItemBuyTypeLbl;

    //Level Up Item Group
    public UILabel CurSubInfoValueLabel;
    public UILabel CurLvlLabel;
    public UILabel NextSubInfoValueLabel;
    public UILabel NextLvlLabel;

    /// <summary>
    /// Holds the description for store items and non-upgradable buildings, while InfoLabel holds it
    /// for upgradable buildings; LateInit clears both first because each branch fills only one.
    /// </summary>
    public UILabel ItemInfoLbl;

    /// <summary>
    /// Set from parameters[1] in LateInit; the Buy handler reads its isbuild and itemid to pick the
    /// table and the cost checks.
    /// </summary>
    ShopPanelScrollView.Slotdata item;
    /// <summary>
    /// Optional action from parameters[2], run once the balance checks pass; when it is null a
    /// passing click just closes the popup.
    /// </summary>
    System.Action callBack;
    #endregion

    #region  Default Method

    /// <summary>
    /// Attaches the three button handlers; they read item and callBack lazily, so LateInit must
    /// have run before any click.
    /// </summary>
    public override void Init()
    {
        base.Init();

        UIEventListener.Get(BuyButton).onClick = delegate(GameObject go)
        {
            // Buildings are priced from the build table, store items from the store table; the two
            // branches check different sets of cost types.
            if(item.isbuild)
            {
                BuildLowData.DataInfo data = LowDataMgr.GetBuildData(item.itemid);
                string notiMsg = string.Empty;

                // The level gate runs before any cost check, so a player below requireUserLevel
                // gets this toast even if they could afford the building.
                if (data.requireUserLevel > DataManager.GetAccountLevel(Immortal<NetData>.instance.userInfo.account_exp))
                {
                    Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(2583).title);
                    return;
                }

                // Upgradable buildings are always checked against Honor, whatever buyCostType
                // says. An owned building uses the upgrade table's cost for its current level; an
                // unowned one uses buyCost.
                if(data.upgrade == 1)
                {
                    NetData.BuildInfo build = Immortal<NetData>.instance.GetBuildData(item.itemid);

                    if(build != null)
                    {
                        // The upgrade row is looked up by the building's current level, so a level
                        // 2 building is charged the cost stored under (building_id, 2) to reach
                        // level 3.
                        uint bulidCost = LowDataMgr.GetBuildUpgradeData(build.building_id, build.building_level).upGradeCost;
                        if (Immortal<NetData>.instance.Honor < bulidCost)
                        {
                            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50069).desc);
                            return;
                        }
                    }
                    else
                    {
                        if (Immortal<NetData>.instance.Honor < data.buyCost)
                        {
                            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50069).desc);
                            return;
                        }
                    }
                }
                else
                {
                    // Cost types without a case here, such as 4, pass with no balance check and go
                    // straight on to the callback.
                    switch (data.buyCostType)
                    {
                        case 0:
                            //cash
                            if (Immortal<NetData>.instance.Cash < data.buyCost)
                            {
                                notiMsg = string.Format(LowDataMgr.GetLocale(50056).desc);
                                Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                                return;
                            }
                            break;
                        case 1:
                            //gold
                            if (Immortal<NetData>.instance.Gold < data.buyCost)
                            {
                                // The message is given the shortfall: with buyCost 1000 and Gold
                                // 600 it is formatted with 400.
                                notiMsg = string.Format(LowDataMgr.GetLocale(50051).desc, (data.buyCost - Immortal<NetData>.instance.Gold));
                                Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                                return;
                            }
                            break;
                        case 2:
                            //ruby
                            if (Immortal<NetData>.instance.Cash < data.buyCost)
                            {
                                notiMsg = string.Format(LowDataMgr.GetLocale(50052).desc, (data.buyCost - Immortal<NetData>.instance.Cash));
                                Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                                return;
                            }
                            break;
                        case 3:
                            //honor
                            if (Immortal<NetData>.instance.Honor < data.buyCost)
                            {
                                notiMsg = string.Format(LowDataMgr.GetLocale(90151).desc);
                                Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                                return;
                            }
                            break;
                        case 5:
                            //sapphire
                            if (Immortal<NetData>.instance.userInfo.sapphire < data.buyCost)
                            {
                                // The text is built from the shortfall, buyCost minus sapphire,
                                // rather than from a locale entry.
                                Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 사파이어가 부족합니다", (data.buyCost - Immortal<NetData>.instance.userInfo.sapphire)));
                                return;
                            }
                            break;
                    }
                }

                //buy
                if (this.callBack != null)
                {
                    // The purchase step itself, run only after every check above has passed.
                    this.callBack();
                }
            }
            else
            {
                string notiMsg = string.Empty;
                // Store branch; unlike the building branch there is no level gate here, only the
                // cost-type switch.
                StoreLowData.DataInfo data = LowDataMgr.GetStoreData(item.itemid);


                // Adds cost types 7, 8 and 9 (heart and two material items) that the building
                // switch does not handle; type 4 again falls through unchecked.
                switch (data.buyCostType)
                 {
                    case 0:
                        //cash
                        if (Immortal<NetData>.instance.Cash < data.buyCost)
                        {
                            notiMsg = string.Format(LowDataMgr.GetLocale(50056).desc);
                            Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                            return;
                        }
                        break;
                    case 1:
                        //gold
                        if (Immortal<NetData>.instance.Gold < data.buyCost)
                        {
                            notiMsg = string.Format(LowDataMgr.GetLocale(50051).desc, (data.buyCost - Immortal<NetData>.instance.Gold));
                            Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                            return;
                        }
                        break;
                    case 2:
                        //ruby
                        if (Immortal<NetData>.instance.Cash < data.buyCost)
                        {
                            notiMsg = string.Format(LowDataMgr.GetLocale(50052).desc, (data.buyCost - Immortal<NetData>.instance.Cash));
                            // For this shortfall the popup's confirm action goes back one panel
                            // and then opens the ruby tab of the cash shop; the second action is
                            // empty, so dismissing it just closes the message.
                            Immortal<UIMgr>.instance.OpenPopup(notiMsg, () => 
                            { 
                                Immortal<UIMgr>.instance.Prev();
                                UIMgr.GoToShop(ShopType.Cash, ShopCashType.Ruby);
                            }, () => 
                            { 
                            
                            });
                            return;
                        }
                        break;
                    case 3:
                        //honor
                        if (Immortal<NetData>.instance.Honor < data.buyCost)
                        {
                            notiMsg = string.Format(LowDataMgr.GetLocale(90151).desc);
                            Immortal<UIMgr>.instance.OpenPopup(notiMsg);
                            return;
                        }
                        break;
                    case 5:
                        //sapphire
                        if (Immortal<NetData>.instance.userInfo.sapphire < data.buyCost)
                        {
                            Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 사파이어가 부족합니다", (data.buyCost - Immortal<NetData>.instance.userInfo.sapphire)));
                            return;
                        }
                        break;
                    case 7:
                        //heart
                        if (Immortal<NetData>.instance.Heart < data.buyCost)
                        {
                            // The heart shortfall is formatted into a locale title; the empty
                            // action handed to the popup does nothing on confirm.
                            Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(2584).title, (data.buyCost - Immortal<NetData>.instance.Heart)), () =>
                            {

                            });
                            return;
                        }
                        break;
                    case 8:
                        //refining stone
                        NetData.MaterialItemData refineStone = Immortal<NetData>.instance.GetMaterialItemData(1201);
                        // The null test comes first so the short-circuit stops cnt from being read
                        // on a missing record.
                        if (refineStone == null || refineStone.cnt < data.buyCost)
                        {
                            if (refineStone != null)
                            {
                                Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 제련석이 부족합니다", (data.buyCost - refineStone.cnt)));
                            }
                            else
                            {
                                Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 제련석이 부족합니다", data.buyCost));
                            }
                            return;
                        }
                        break;
                    case 9:
                        //polishing stone
                        NetData.MaterialItemData polishStone = Immortal<NetData>.instance.GetMaterialItemData(1204);
                        if (polishStone == null || polishStone.cnt < data.buyCost)
                        {
                            if (polishStone != null)
                            {
                                Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 연마석이 부족합니다", (data.buyCost - polishStone.cnt)));
                            }
                            else
                            {
                                Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}개의 연마석이 부족합니다", data.buyCost));
                            }
                            return;
                        }
                        break;
                }
                // A guest account paying with cost type 4 gets a three-button choice instead of
                // buying at once. The first button closes this popup and opens the game options;
                // the second runs callBack and then goes back; the third does nothing.
                if (Immortal<NetData>.instance.GuestLogin && data.buyCostType == 4)
                {
                    Immortal<UIMgr>.instance.OpenThreeBtnPopup(LowDataMgr.GetLocale(1012).desc, () =>
                                             {
                                                 CloseEvent();
                                                 UIMgr.GoToGameOption();
                            
                                             }, () =>
                                             {
                                                 if (this.callBack != null)
                                                 {
                                                     this.callBack();
                                                 }
                                                 Immortal<UIMgr>.instance.Prev();
                                             },
                                             () =>
                                             {
                                             },
                                             LowDataMgr.GetLocale(1011).title,
                                             LowDataMgr.GetLocale(1010).title,
                                             LowDataMgr.GetLocale(1008).title);
                    // Returning here skips the close below, so the popup stays open until one of
                    // the three actions above handles it.
                    return;
                }
                else
                {
                    //buy
                    if (this.callBack != null)
                    {
                        this.callBack();
                    }

                }
            }

            // Reached only after a successful check: closes this popup and also hides
            // UnitManagerPanel when it is loaded.
            this.Close();
            GameObject panelObj = UIMgr.GetUI("UnitManagerPanel");
            if (panelObj != null)
            {
                panelObj.SetActive(false);
            }
        };

        // Success and Close both just step back through UIMgr, so neither runs callBack.
        UIEventListener.Get(SuccessButton).onClick = delegate(GameObject go) {
            Immortal<UIMgr>.instance.Prev();
        }; 


        UIEventListener.Get(CloseButton).onClick = delegate(GameObject go) {
            Immortal<UIMgr>.instance.Prev();
        };
    }

    /// <summary>
    /// Reports Hide to whoever calls Prev on this panel.
    /// </summary>
    public override PrevReturnType Prev()
    {
        return PrevReturnType.Hide;
    }

    /// <summary>
    /// Must run after parameters is set. With 2 entries only the slot is read, with 3 the callback
    /// too, and with any other length item and callBack keep their earlier values.
    /// </summary>
    public override void LateInit()
    {
        base.LateInit();

        if(parameters.Length == 2)
        {
            item = parameters[1] as ShopPanelScrollView.Slotdata;
        }
        else if(parameters.Length == 3)
        {
            item = parameters[1] as ShopPanelScrollView.Slotdata;
            callBack = parameters[2] as System.Action;
        }

        // Cleared up front because later branches fill only one of these two labels.
        InfoLabel.text = string.Empty;
        ItemInfoLbl.text = string.Empty;
       

        if(item.isbuild)
        {
            // Sell type 0 matches no case in SetItemIcon, so every building shows the default
            // mission sprite at 0.6 scale.
            this.SetItemIcon(0);

            BuildLowData.DataInfo data = LowDataMgr.GetBuildData(item.itemid);
     
            ItemNameLabel.text = LowDataMgr.GetLocale(data.stringId).title;
            SubInfoLabel.text = LowDataMgr.GetLocale(67).title;

            if(data.upgrade == 1)
            {
                InfoLabel.text = LowDataMgr.GetLocale(data.infoString).desc;
            }
            else
            {
                ItemInfoLbl.text = LowDataMgr.GetLocale(data.infoString).desc;
            }

            // First pass at the value label, showing value01 unscaled. The unowned and upgradable
            // branches below replace it, and upgradable buildings apply the ×100 scaling.
            if(data.option == 0)
            {
                CurSubInfoValueLabel.text = string.Empty;
            }
            else
            {
                BuildLowData.OptionInfo option = LowDataMgr.GetBuildOptionData(item.itemid);
                CurSubInfoValueLabel.text = string.Format(LowDataMgr.GetLocale(data.subInfoString).desc, option.value01);
            }

            //buildCheck
            //main check
            NetData.BuildInfo build = Immortal<NetData>.instance.GetBuildData(item.itemid);

            // No build record means the player does not own this building yet, so the popup is set
            // up as a first purchase.
            if(build == null)
            {
                SuccessButton.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(true);
                Find<UILabel>(BuyButton.transform, "Label").text = LowDataMgr.GetLocale(50079).title;
                // The player's balance in the building's currency. Cost types other than 1, 2, 3
                // and 5 leave it at 0, so any positive price then shows as unaffordable.
                uint myCost = 0;
                if (data.buyCostType == 1)
                {
                    Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_gold";
                    myCost = Immortal<NetData>.instance.Gold;
                }
                else if(data.buyCostType == 2)
                {
                    Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_ruby";
                    myCost = Immortal<NetData>.instance.Cash;
                }
                else if (data.buyCostType == 3)
                {
                    Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_honor_01";
                    myCost = Immortal<NetData>.instance.Honor;
                }
                else if (data.buyCostType == 5)
                {
                    Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_sapphire";
                    myCost = Immortal<NetData>.instance.userInfo.sapphire;
                }

                // An unaffordable price gets the NGUI color tag for red. "N0" adds group
                // separators with no decimals, so 12500 shows as 12,500 in cultures that group by
                // comma.
                if (LowDataMgr.GetBuildData(item.itemid).buyCost > myCost)
                {
                    Find<UILabel>(BuyButton.transform, "PriceLbl").text = "[ff0000]" + data.buyCost.ToString("N0");
                }
                else
                {
                    Find<UILabel>(BuyButton.transform, "PriceLbl").text = data.buyCost.ToString("N0");
                }

                ItemBuyTypeLbl.gameObject.SetActive(false);

                // Three outcomes. Level met and affordable shows the ready text and keeps Buy.
                // Level met but short of currency hides Buy and shows Success. Level not met shows
                // the required level and also hides Buy.
                if (data.requireUserLevel <= DataManager.GetAccountLevel(Immortal<NetData>.instance.userInfo.account_exp))
                {
                    if (LowDataMgr.GetBuildData(item.itemid).buyCost <= myCost)
                    {
                        ItemBuyTypeLbl.gameObject.SetActive(true);
                        ItemBuyTypeLbl.text = LowDataMgr.GetLocale(2528).title;
                    }
                    else
                    {
                        SuccessButton.gameObject.SetActive(true);
                        BuyButton.SetActive(false);
                    }
                    
                }
                else
                {
                    ItemBuyTypeLbl.gameObject.SetActive(true);
                    ItemBuyTypeLbl.text = string.Format(LowDataMgr.GetLocale(2527).title, data.requireUserLevel);
                    SuccessButton.gameObject.SetActive(true);
                    BuyButton.SetActive(false);
                }

                // An unowned upgradable building is shown at level 1 with no next-level column.
                // Its value is multiplied by 100 unless valueType is 1, so 0.05 shows as 5.
                if (data.upgrade == 1)
                {
                    NextLvlLabel.text = string.Empty;
                    NextSubInfoValueLabel.text = string.Empty;
                    CurLvlLabel.text = string.Format(LowDataMgr.GetLocale(2530).title, 1);

                    if (data.option == 0)
                    {
                        CurSubInfoValueLabel.text = string.Empty;
                    }
                    else
                    {
                        BuildLowData.OptionInfo option = LowDataMgr.GetBuildOptionData(item.itemid);
                        CurSubInfoValueLabel.text = string.Format(LowDataMgr.GetLocale(data.subInfoString).desc, option.valueType == 1 ? option.value01 : option.value01 * 100);
                    }
                }
                else
                {
                    // Non-upgradable buildings have no level data, so the whole level group is
                    // cleared.
                    SubInfoLabel.text = string.Empty;
                    CurLvlLabel.text = string.Empty;
                    CurSubInfoValueLabel.text = string.Empty;

                    NextLvlLabel.text = string.Empty;
                    NextSubInfoValueLabel.text = string.Empty;
                }
            }
            else
            {
                // Owned buildings default to Success only; the upgradable branch switches back to
                // Buy while the level is below maxLevel.
                SuccessButton.gameObject.SetActive(true);
                BuyButton.gameObject.SetActive(false);

                if (data.upgrade == 1)
                {
                    //업글타입
                    if (build.building_level < data.maxLevel)
                    {
                        SuccessButton.gameObject.SetActive(false);
                        BuyButton.gameObject.SetActive(true);
                        Find<UILabel>(BuyButton.transform, "Label").text = LowDataMgr.GetLocale(70).title;
                        // The upgrade price is the upgrade table's cost for the current level.
                        // Unlike the first-purchase price, it is never colored red when
                        // unaffordable.
                        uint bulidCost = LowDataMgr.GetBuildUpgradeData(build.building_id, build.building_level).upGradeCost;
                        Find<UILabel>(BuyButton.transform, "PriceLbl").text = bulidCost.ToString("N0");

                        if (data.buyCostType == 1)
                        {
                            Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_gold";
                        }
                        else if (data.buyCostType == 2)
                        {
                            Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_ruby";
                        }
                        else if (data.buyCostType == 3)
                        {
                            Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_honor_01";
                        }
                    }
                    else
                    {
                        // At or above maxLevel the Buy button stays hidden and Success shows fixed
                        // text.
                        Find<UILabel>(SuccessButton.transform, "Label").text = "확인";
                    }
               
                    NextLvlLabel.text = string.Empty;
                    NextSubInfoValueLabel.text = string.Empty;
                    // Current-to-next level text; it is replaced further down when the building is
                    // already at maxLevel.
                    ItemBuyTypeLbl.text = string.Format(LowDataMgr.GetLocale(2531).title, build.building_level, build.building_level + 1);

                    if (data.option == 0)
                    {
                        CurSubInfoValueLabel.text = string.Empty;
                    }
                    else
                    {
                        // The values grow by enchant per level above 1. Current is value01 +
                        // (level-1)*enchant and next is value01 + level*enchant, both ×100 unless
                        // valueType is 1. With valueType 2, value01 0.1, enchant 0.02 and level 3:
                        // current is 10 + 4 = 14 and next is 10 + 6 = 16.
                        BuildLowData.OptionInfo option = LowDataMgr.GetBuildOptionData(build.building_id);
                        float curValue = option.valueType == 1 ? option.value01 : option.value01 * 100;
                        float curEnchantValue =  (build.building_level -1) * (option.valueType == 1 ? option.enchant : option.enchant * 100) ;
                        float nextEnchantValue = build.building_level * (option.valueType == 1 ? option.enchant : option.enchant * 100) ;

                        CurSubInfoValueLabel.text = string.Format(LowDataMgr.GetLocale(data.subInfoString).desc, curValue + curEnchantValue);
                        NextSubInfoValueLabel.text = string.Format(LowDataMgr.GetLocale(data.subInfoString).desc, curValue + nextEnchantValue);
                    }
                    
                    // At max level the next-level column is cleared and the status line shows only
                    // the current level.
                    if (build.building_level == data.maxLevel)
                    {
                        CurLvlLabel.text = string.Format(LowDataMgr.GetLocale(2530).title, build.building_level);
            
                        NextLvlLabel.text = string.Empty;
                        NextSubInfoValueLabel.text = string.Empty;

                        ItemBuyTypeLbl.text = string.Format(LowDataMgr.GetLocale(2530).title, build.building_level);
                    }
                    else
                    {
                        CurLvlLabel.text = string.Format(LowDataMgr.GetLocale(2530).title, build.building_level);
                        NextLvlLabel.text = string.Format(LowDataMgr.GetLocale(2530).title, build.building_level + 1);
                    }
                }
                else
                {

                    // An owned non-upgradable building shows a fixed status text and no level
                    // data.
                    ItemBuyTypeLbl.text = LowDataMgr.GetLocale(2529).title;
                    SubInfoLabel.text = string.Empty;
                    CurLvlLabel.text = string.Empty;
                    CurSubInfoValueLabel.text = string.Empty;

                    NextLvlLabel.text = string.Empty;
                    NextSubInfoValueLabel.text = string.Empty;
                }
            }
        }
        else
        {
            // Store items never use the level group or InfoLabel, so these are cleared and Buy is
            // always shown as a purchase.
            ItemBuyTypeLbl.text = string.Empty;
            InfoLabel.text = string.Empty;
            SubInfoLabel.text = string.Empty;
            CurLvlLabel.text = string.Empty;
            CurSubInfoValueLabel.text = string.Empty;

            NextLvlLabel.text = string.Empty;
            NextSubInfoValueLabel.text = string.Empty;

            SuccessButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
            Find<UILabel>(BuyButton.transform, "Label").text = LowDataMgr.GetLocale(50079).title;

            StoreLowData.DataInfo data = LowDataMgr.GetStoreData(item.itemid);

            // With no store row the name, icon and price keep whatever they held before.
            if (data != null)
            {
                ItemNameLabel.text = LowDataMgr.GetLocale(data.stringId).title;
                ItemInfoLbl.text = LowDataMgr.GetLocale(data.stringId).desc;
                // Special and sapphire slots use the default icon; all others choose the icon from
                // the row's sellType.
                if(item.isSpecial || item.isSapphire)
                {
                    this.SetItemIcon(0);
                }
                else
                {
                    this.SetItemIcon(data.sellType);
                }
                
                Find<UILabel>(BuyButton.transform, "PriceLbl").text = data.buyCost.ToString("N0");
                // Turned back on each time because cost type 4 below hides it and the same button
                // object is reused for every slot.
                Find<UISprite>(BuyButton.transform, "Icon").gameObject.SetActive(true);

                switch(data.buyCostType)
                {
                    case 1:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_gold";
                        break;
                    case 2:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_ruby";
                        break;
                    case 3:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_honor_01";
                        break;
                    case 4:
                        Find<UISprite>(BuyButton.transform, "Icon").gameObject.SetActive(false);
                        // Cost type 4 shows no currency icon; SetCountryCost writes the price
                        // label from the store row, replacing the buyCost text set above.
                        UIMgr.SetCountryCost(Find<UILabel>(BuyButton.transform, "PriceLbl"), data);
                        break;
                    case 5:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_sapphire";
                        break;
                    case 7:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_redjewel";
                        break;
                    case 8:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_coal";
                        break;
                    case 9:
                        Find<UISprite>(BuyButton.transform, "Icon").spriteName = "n_icon_coal_02";
                        break;
                }
            }
        }
    }
    #endregion

    #region Method

    /// <summary>
    /// Maps a sell type to the item sprite and resizes it with MakePixelPerfect; any unlisted
    /// value, 0 included, falls to the default case.
    /// </summary>
    private void SetItemIcon(int sellType)
    {
        switch (sellType)
        {
            case 3:
                ItemSprite.spriteName = "n_icon_gold";
                ItemSprite.MakePixelPerfect();
                break;
            case 10:
                ItemSprite.spriteName = "n_energy";
                ItemSprite.MakePixelPerfect();
                break;
            case 11:
                ItemSprite.spriteName = "n_icon_pvp_01";
                ItemSprite.MakePixelPerfect();
                break;
            case 12:
                ItemSprite.spriteName = "n_icon_ruby";
                ItemSprite.MakePixelPerfect();
                break;
            case 13:
                ItemSprite.spriteName = "n_energy";
                ItemSprite.MakePixelPerfect();
                break;
            case 21:
                ItemSprite.spriteName = "n_icon_ticket_01";
                ItemSprite.MakePixelPerfect();
                break;
            case 23:
                ItemSprite.spriteName = "n_icon_ticket_02";
                ItemSprite.MakePixelPerfect();
                break;
            case 24:
                ItemSprite.spriteName = "n_icon_ticket_03";
                ItemSprite.MakePixelPerfect();
                break;
            default:
                ItemSprite.spriteName = "n_icon_mission_01";
                ItemSprite.MakePixelPerfect();


                // Only the default sprite is scaled down; no other case sets localScale.
                ItemSprite.transform.localScale = Vector3.one * 0.6f;
                break;
        }
    }
    #endregion
}
