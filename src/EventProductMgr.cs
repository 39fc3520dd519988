/*
 * Decides which event products to show as popups, and keeps per-player records for them in
 * PlayerPrefs, with every key prefixed by the player's nickname. ShowEventProductSave filters the
 * server product list, groups the products into special, icon and condition packages, and fills
 * the popup queue. The validity, start-time, shown-today and condition checks it calls read the
 * same keys that ProductVaildSave, ProductShowTodaySave and ConditionCheckSave write. The
 * product-number lists are read back from the previous call before the new ones are saved at the
 * end, so each call compares against the last one. The package lists it builds stay in static
 * fields for the Check accessors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventProductMgr
{
    /// <summary>
    /// Backing lists for the stored product-number lists below. Each getter clears and refills its
    /// list on every read, so a caller holding a returned list sees it overwritten by the next
    /// read.
    /// </summary>
    static List<long> _sgsnList = null;
    static List<long> _igsnList = null;
    static List<long> _cgsnList = null;
    static List<long> _bvgsnList = null;

    /// <summary>
    /// Package lists built by the last ShowEventProductSave; null until it has assigned them.
    /// </summary>
    static List<NetData.NetEventPackage> specialPacks = null;
    static List<NetData.NetEventPackage> iconPacks = null;
    static List<NetData.NetEventPackage> condPacks = null;

    /// <summary>
    /// Set from the argument of ShowEventProductSave on each non-test call, and set to null when no
    /// argument is given.
    /// </summary>
    public static Action CallUpdateIconBuy = null;

    /// <summary>
    /// Stores the JSON under "{nickname}_{key}" with spaces, tabs and newlines removed; the getters
    /// strip the same characters when reading.
    /// </summary>
    static void SavedGsnData(string _key, JSONObject gsndata)
    {
        PlayerPrefs.SetString(string.Format("{0}_{1}", Immortal<NetData>.instance.Nickname, _key), gsndata.ToString().Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty));
    }

    static List<long> _agsnList = null;
    public static List<long> AllGsnList
    {
        get
        {
            if (_agsnList == null) _agsnList = new List<long>();
            _agsnList.Clear();

            // A missing key gives an empty list. Otherwise the stored JSON array is parsed and
            // each element's number is cast to long, so a stored [12,40] yields 12 and 40.
            string _gsndata = PlayerPrefs.GetString(string.Format("{0}_AllGsnList", Immortal<NetData>.instance.Nickname), string.Empty)
                .Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
            if (_gsndata == string.Empty) return _agsnList;

            JSONObject infoField = new JSONObject(_gsndata);
            for (int i = 0; i < infoField.list.Count; ++i) _agsnList.Add((long)infoField[i].n);
            return _agsnList;
        }
    }

    /// <summary>
    /// Same read as AllGsnList, for the store type 1 product numbers saved by the previous
    /// ShowEventProductSave.
    /// </summary>
    static List<long> SpecialGsnList
    {
        get
        {
            if (_sgsnList == null) _sgsnList = new List<long>();
            _sgsnList.Clear();

            string _gsndata = PlayerPrefs.GetString(string.Format("{0}_SpecialGsnList", Immortal<NetData>.instance.Nickname), string.Empty)
                .Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
            if (_gsndata == string.Empty) return _sgsnList;

            JSONObject infoField = new JSONObject(_gsndata);
            for (int i = 0; i < infoField.list.Count; ++i) _sgsnList.Add((long)infoField[i].n);
            return _sgsnList;
        }
    }

    /// <summary>
    /// Same read, for the unbought store type 2 product numbers from the previous save.
    /// </summary>
    static List<long> IconGsnList
    {
        get
        {
            if (_igsnList == null) _igsnList = new List<long>();
            _igsnList.Clear();

            string _gsndata = PlayerPrefs.GetString(string.Format("{0}_IconGsnList", Immortal<NetData>.instance.Nickname), string.Empty)
                .Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
            if (_gsndata == string.Empty) return _igsnList;

            JSONObject infoField = new JSONObject(_gsndata);
            for (int i = 0; i < infoField.list.Count; ++i) _igsnList.Add((long)infoField[i].n);
            return _igsnList;
        }
    }

    /// <summary>
    /// Same read, for the unbought store type 3 product numbers from the previous save.
    /// </summary>
    static List<long> CondGsnList
    {
        get
        {
            if (_cgsnList == null) _cgsnList = new List<long>();
            _cgsnList.Clear();

            string _gsndata = PlayerPrefs.GetString(string.Format("{0}_CondGsnList", Immortal<NetData>.instance.Nickname), string.Empty)
                .Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
            if (_gsndata == string.Empty) return _cgsnList;

            JSONObject infoField = new JSONObject(_gsndata);
            for (int i = 0; i < infoField.list.Count; ++i) _cgsnList.Add((long)infoField[i].n);
            return _cgsnList;
        }
    }

    /// <summary>
    /// Same read, for the products saved with a nonzero buy_valid_time.
    /// </summary>
    static List<long> BuyValidGsnList
    {
        get
        {
            if (_bvgsnList == null) _bvgsnList = new List<long>();
            _bvgsnList.Clear();

            string _gsndata = PlayerPrefs.GetString(string.Format("{0}_BuyValidGsnList", Immortal<NetData>.instance.Nickname), string.Empty)
                .Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
            if (_gsndata == string.Empty) return _bvgsnList;

            JSONObject infoField = new JSONObject(_gsndata);
            for (int i = 0; i < infoField.list.Count; ++i) _bvgsnList.Add((long)infoField[i].n);
            return _bvgsnList;
        }
    }

    /// <summary>
    /// True only when the seen flag is 1 and the stored seen time falls on the same calendar day as
    /// the game clock. On a later day the getter turns false even though the flag stays 1. If the
    /// stored string fails to parse, the flag alone decides.
    /// </summary>
    public static bool IsSpecialTodayCheck
    {
        get
        {
            DateTime unixTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
            bool isoldday = false;
            string lastTimeData = PlayerPrefs.GetString(string.Format("{0}_SpcialProductSeeDateTime", Immortal<NetData>.instance.Nickname), "7/26/2016");
            DateTime oldDt = new DateTime();
            if (DateTime.TryParse(lastTimeData, out oldDt))
            {
                isoldday = (oldDt.Year != unixTime.Year) || (oldDt.Month != unixTime.Month) || (oldDt.Day != unixTime.Day);
            }

            int Istoday = PlayerPrefs.GetInt(string.Format("{0}_SpecialProductTodayCheck", Immortal<NetData>.instance.Nickname), 0);
            return ((Istoday == 1) && (isoldday == false)) ? true : false;
        }
        set
        {
            // Setting false writes nothing, so the flag is never cleared here. The seen time is
            // stored as short date plus short time, which the getter parses back.
            if (value)
            {
                DateTime unixTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
                PlayerPrefs.SetString(string.Format("{0}_SpcialProductSeeDateTime", Immortal<NetData>.instance.Nickname), string.Format("{0} {1}", unixTime.ToShortDateString(), unixTime.ToShortTimeString()));
                PlayerPrefs.SetInt(string.Format("{0}_SpecialProductTodayCheck", Immortal<NetData>.instance.Nickname), 1);
            }
        }
    }

    /// <summary>
    /// Products absent from the buy-valid list only need to have started. Products in it must also
    /// have started and, once ProductVaildSave has stored a deadline, be before that deadline. With
    /// no stored deadline, or no matching product info, the product counts as valid.
    /// </summary>
    public static bool ProductVaildCheck(long gsn)   // 상품은 유효한가?
    {
        List<long> gsnList = BuyValidGsnList;
        // Find returns 0 when no element matches, so a product number of 0 is handled as absent.
        long findgsn = gsnList.Find(_gsn => _gsn == gsn);
        if (findgsn == 0)
        {
            return ProductVaildStartCheck(gsn);
        }
        else
        {
            NetData.ProductInfo findInfo = Immortal<NetData>.instance.EventProductList.Find(_info => _info.product_gsn == findgsn);
            if (findInfo != null)
            {
                if (ProductVaildStartCheck(gsn) == false) return false;

                string productVaildData = PlayerPrefs.GetString(string.Format("{0}_EventProductGsn[{1}]_VaildTd", Immortal<NetData>.instance.Nickname, gsn), string.Empty);
                DateTime oldDt = new DateTime();
                if (DateTime.TryParse(productVaildData, out oldDt))
                {
                    bool isVaild = oldDt > UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
                    return isVaild;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// True once the start time is at or before game time; a start of 12:00 with game time 12:00
    /// gives a zero span, which is true. Unknown products pass.
    /// </summary>
    static bool ProductVaildStartCheck(long gsn)
    {
        NetData.ProductInfo findInfo = Immortal<NetData>.instance.EventProductList.Find(_info => _info.product_gsn == gsn);
        if (findInfo != null)
        {
            TimeSpan spanTime = findInfo.ProductStartDt - UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
            return (spanTime.TotalSeconds <= 0d) ? true : false;
        }
        return true;
    }

    /// <summary>
    /// Writes a deadline only once per product, because later calls return at the first check. The
    /// window therefore counts from the first call, not the latest.
    /// </summary>
    public static void ProductVaildSave(long gsn)   // 상품의 유효시간 기록
    {
        string productVaildSaveData = PlayerPrefs.GetString(string.Format("{0}_EventProductGsn[{1}]_VaildTd", Immortal<NetData>.instance.Nickname, gsn), string.Empty);
        if (productVaildSaveData != string.Empty) return;   // 이미 저장을 해놨다면... return;

        List<long> gsnList = BuyValidGsnList;
        long findgsn = gsnList.Find(_gsn => _gsn == gsn);
        if (findgsn == 0) return;
        NetData.ProductInfo findInfo = Immortal<NetData>.instance.EventProductList.Find(_info => _info.product_gsn == findgsn);
        int sec = findInfo.buy_valid_time;

        DateTime unixTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);   
        // buy_valid_time fills the hours slot of the TimeSpan, so a value of 3 adds three hours:
        // game time 10:00 becomes 13:00.
        TimeSpan spanTime = new TimeSpan(sec, 0, 0);
        unixTime = unixTime.AddHours(spanTime.TotalHours);  // 시간 얹기
        // Short date and time drop the seconds, so the stored deadline is exact only to the
        // minute.
        string timeString = string.Format("{0} {1}", unixTime.ToShortDateString(), unixTime.ToShortTimeString());
        PlayerPrefs.SetString(string.Format("{0}_EventProductGsn[{1}]_VaildTd", Immortal<NetData>.instance.Nickname, gsn), timeString);
    }

    /// <summary>
    /// Returns the stored deadline, or DateTime.MinValue when none is stored or it does not parse.
    /// </summary>
    public static DateTime GetProductVaildDateTime(long gsn)
    {
        string productVaildData = PlayerPrefs.GetString(string.Format("{0}_EventProductGsn[{1}]_VaildTd", Immortal<NetData>.instance.Nickname, gsn), string.Empty);
        DateTime savedDt = new DateTime();
        if (DateTime.TryParse(productVaildData, out savedDt))
        {
            return savedDt;
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// True only when a show time is stored and it falls on the same calendar day as the game
    /// clock; the time of day is ignored.
    /// </summary>
    public static bool ProductShowTodayCheck(long gsn)   // 상품은 오늘 봤나? ( 팝업 떴나 )
    {
        DateTime unixTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        string productTodayCheck = PlayerPrefs.GetString(string.Format("{0}_EventProductGsn[{1}]_ShowTd", Immortal<NetData>.instance.Nickname, gsn), string.Empty);
        if (productTodayCheck == string.Empty) return false;
        DateTime saveDatyTime = new DateTime();
        if (DateTime.TryParse(productTodayCheck, out saveDatyTime))
        {
            bool ret = (unixTime.Year == saveDatyTime.Year) && (unixTime.Month == saveDatyTime.Month) && (unixTime.Day == saveDatyTime.Day);
            return ret;
        }
        return false;

    }

    public static void ProductShowTodaySave(long gsn)    // 게임 실행 시 상품을 팝업으로 보여줬을 때 기록
    {
        DateTime unixTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        PlayerPrefs.SetString(string.Format("{0}_EventProductGsn[{1}]_ShowTd", Immortal<NetData>.instance.Nickname, gsn), string.Format("{0} {1}", unixTime.ToShortDateString(), unixTime.ToShortTimeString()));
    }

    /// <summary>
    /// Reads the flag written by ConditionCheckSave. A missing key reads as 0, which counts as not
    /// met.
    /// </summary>
    public static bool IsConditionCheck(int conditionId)   // 조건 달성 했나?
    {
        int condition = PlayerPrefs.GetInt(string.Format("{0}_Condition[{1}]", Immortal<NetData>.instance.Nickname, conditionId), 0);
        return (condition == 1) ? true : false;
    }

    /// <summary>
    /// Objs[0] must be a boxed uint, because unboxing to uint fails on a boxed int; cases 3, 4 and
    /// 101 to 206 also need Objs[1] as a boxed int. A met condition sets the flag to 1, and nothing
    /// here resets it, so a condition stays met once it is met.
    /// </summary>
    public static void ConditionCheckSave(params object[] Objs)    // 조건 상태 기록
    {
        uint conditionId = (uint)Objs[0];
        bool resultCon = false;

        switch (conditionId)
        {
            case 1:// 달인 한번 달성
                resultCon = Immortal<NetData>.instance.QuestDic.ContainsKey(104);
                break;
            case 2:// 만렙 달성
                resultCon = (Immortal<NetData>.instance.UserLevel == 20);
                break;
            case 3:// City 5 달성
                resultCon = ((int)Objs[1] >= 5);
                break;
            case 4:// City 6 달성
                resultCon = ((int)Objs[1] >= 6);
                break;
            // 캐릭터 1 성 조건 마지막 클리어했을 때
            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
            case 106:
                // Met only when Objs[1] equals the id minus 100 and a random roll passes at a 5%
                // chance. For example, id 103 with Objs[1] = 3 sets the flag about one call in
                // twenty.
                resultCon = ((int)Objs[1] == conditionId - 100) && (UnityEngine.Random.Range(0f, 1f) <= 0.05f);
                break;
            // 캐릭터 2 성 조건 마지막 클리어했을 때
            case 201:
            case 202:
            case 203:
            case 204:
            case 205:
            case 206:
                // Same rule with an offset of 200, so id 205 needs Objs[1] = 5.
                resultCon = (((int)Objs[1] == conditionId - 200) && (UnityEngine.Random.Range(0f, 1f) <= 0.05f));
                break;

            // Unknown ids are treated as met, so their flag is set.
            default:
                Debug.LogWarning("QUARALIN : EventProduct Condition Not Found!!! : Condition Id - " + conditionId + " : 해당 조건이 확인되지 않았으므로 활성으로 판정한다.");
                resultCon = true;
                break;
        }

        if (resultCon)
        {
            PlayerPrefs.SetInt(string.Format("{0}_Condition[{1}]", Immortal<NetData>.instance.Nickname, conditionId), 1);
        }

    }

    /// <summary>
    /// Rebuilds the package list and the popup queue from scratch. When IOSTest is set it does
    /// nothing, leaving both lists and the callback as they were. Popups are queued in the order
    /// special, icon, condition.
    /// </summary>
    public static void ShowEventProductSave(Action call = null)
    {
        if (GameDefine.IOSTest == false)
        {
            CallUpdateIconBuy = call;

            Immortal<NetData>.instance.NetEventPackList.Clear();
            Immortal<NetData>.instance.eventPopupQue.Clear();

            JSONObject allgsn = new JSONObject();
            JSONObject specialgsn = new JSONObject();
            JSONObject icongsn = new JSONObject();
            JSONObject congsn = new JSONObject();
            JSONObject bvgsn = new JSONObject();

            // The ids pass through uint variables so that each one boxes as a uint, which the cast
            // inside ConditionCheckSave needs; literal ints would fail that cast.
            uint conditionID_1 = 1;
            ConditionCheckSave(conditionID_1);
            uint conditionID_2 = 2;
            ConditionCheckSave(conditionID_2);

            // 이벤트 패키지 로우데이터에 있는지 체크
            for (int i = 0; i < Immortal<NetData>.instance.EventProductList.Count; ++i)
            {
                // Removes, in place from the shared product list, every product whose store type
                // is not 1, 2 or 3 or whose package has no low data. i is stepped back so the item
                // shifted into slot i is checked as well.
                if (Immortal<NetData>.instance.EventProductList[i].store_type == 1
                    || Immortal<NetData>.instance.EventProductList[i].store_type == 2
                    || Immortal<NetData>.instance.EventProductList[i].store_type == 3)
                {
                    EventLowData.PackageInfo packData = LowDataMgr.GetEventPackageData(Immortal<NetData>.instance.EventProductList[i].package_id);
                    if (packData == null)
                    {
                        Immortal<NetData>.instance.EventProductList.RemoveAt(i);
                        i--;
                    }
                }
                else
                {
                    Immortal<NetData>.instance.EventProductList.RemoveAt(i);
                    i--;
                    continue;
                }
                
            }

            bool bSpecialAllBuy = true;
            foreach (NetData.ProductInfo info in Immortal<NetData>.instance.EventProductList)
            {
                NetData.ProductInfo infoData = info;
                // The purchase record must match on both product number and package id; with no
                // record the count is 0. A buy_limit_cnt of 0 makes alreadyBuy true even when
                // nothing was bought.
                NetData.ProductData productData = Immortal<NetData>.instance.productInfoList.Find(infoData2 => infoData2.product_gsn == infoData.product_gsn && infoData2.package_id == infoData.package_id);
                int userBuyCount = productData == null ? 0 : productData.GetBuyCount(infoData);
                bool alreadyBuy = userBuyCount >= infoData.buy_limit_cnt;

                // Products with a buy window are recorded whatever their store type.
                if (info.buy_valid_time != 0) bvgsn.AddField(info.product_gsn);

                switch (info.store_type)
                {
                    case 0:
                        break;
                    case 1:
                        // Every type 1 product joins one shared package, which is created when the
                        // first one is found.
                        NetData.NetEventPackage findPack = Immortal<NetData>.instance.NetEventPackList.Find(Pack => Pack.store_type == info.store_type);
                        bool isNewPack = false;
                        if (findPack == null)
                        {
                            findPack = new NetData.NetEventPackage();
                            isNewPack = true;
                        }
                        findPack.Add(info);
                        if (isNewPack) Immortal<NetData>.instance.NetEventPackList.Add(findPack);
                        specialgsn.AddField(info.product_gsn);
						// bSpecialAllBuy stays true only if every special product has reached its
						// buy limit.
						if (bSpecialAllBuy && !alreadyBuy)
                        {
							bSpecialAllBuy = false;
                        }
                        break;
                    case 2:
                    case 3:
                        // This continue moves to the next product, so bought icon and condition
                        // products are also left out of AllGsnList.
                        if (alreadyBuy) continue;
                        if (info.store_type == 2) icongsn.AddField(info.product_gsn);
                        else congsn.AddField(info.product_gsn);
                        // Each unbought type 2 or 3 product gets a package of its own.
                        NetData.NetEventPackage netIconPack = new NetData.NetEventPackage();
                        netIconPack.Add(info);
                        Immortal<NetData>.instance.NetEventPackList.Add(netIconPack);
                        break;
                }

                allgsn.AddField(info.product_gsn);
            }
            // SpecialGsnList and IsSpecialTodayCheck still hold the previous call's data here.
            // Specials are queued when the number of special products differs from last time, or
            // they were not marked seen today, and at least one is unbought; only the count is
            // compared. When this test fails, specialPacks keeps its earlier value.
            if ((SpecialGsnList.Count != specialgsn.list.Count) || (IsSpecialTodayCheck == false))
            {
                if (bSpecialAllBuy == false)
                {
                    specialPacks = Immortal<NetData>.instance.NetEventPackList.FindAll(data => data.packType == NetData.NetEventPackage.PackType.SPECIAL);
                    for (int i = 0; i < specialPacks.Count; i++)
                    {
                        Immortal<NetData>.instance.eventPopupQue.Enqueue(specialPacks[i]);
                    }
                }
            }
            // ProductVaildCheck reads BuyValidGsnList as saved by the previous call, because the
            // new list is saved only at the end. Valid icon packages are queued unless they were
            // already shown today.
            iconPacks = Immortal<NetData>.instance.NetEventPackList.FindAll(data => ProductVaildCheck(data.pinfo.product_gsn) && data.packType == NetData.NetEventPackage.PackType.ICON);
            for (int i = 0; i < iconPacks.Count; i++)
            {
                if (ProductVaildCheck(iconPacks[i].pinfo.product_gsn) && (ProductShowTodayCheck(iconPacks[i].pinfo.product_gsn) == false))
                {
                    Immortal<NetData>.instance.eventPopupQue.Enqueue(iconPacks[i]);
                }
            }
            condPacks = Immortal<NetData>.instance.NetEventPackList.FindAll(data => data.packType == NetData.NetEventPackage.PackType.CONDITION);
            for (int i = 0; i < condPacks.Count; i++)
            {
                // A condition_type of 0 means no condition is required; otherwise the condition
                // flag must already be set.
                if (condPacks[i].pinfo.condition_type != 0)
                {
                    if (IsConditionCheck(condPacks[i].pinfo.condition_id) == false)
                    {
                        continue;
                    }
                }
                if (ProductVaildCheck(condPacks[i].pinfo.product_gsn) && (ProductShowTodayCheck(condPacks[i].pinfo.product_gsn) == false))
                {
                    Immortal<NetData>.instance.eventPopupQue.Enqueue(condPacks[i]);
                }
            }
			
            // Saving last makes these lists the baseline that the next call compares against.
            SavedGsnData("AllGsnList", allgsn);
            SavedGsnData("SpecialGsnList", specialgsn);
            SavedGsnData("IconGsnList", icongsn);
            SavedGsnData("CondGsnList", congsn);
            SavedGsnData("BuyValidGsnList", bvgsn);
        }
    }

    /// <summary>
    /// Returns the list field itself from the last ShowEventProductSave, or null if none has been
    /// assigned.
    /// </summary>
    public static List<NetData.NetEventPackage> CheckSpecialProduct()
    {
        return specialPacks;
    }

    public static List<NetData.NetEventPackage> CheckIconProduct()
    {
        return iconPacks;
    }

    public static List<NetData.NetEventPackage> CheckConditionProduct()
    {
        return condPacks;
    }
}
