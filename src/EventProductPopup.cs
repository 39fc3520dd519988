/*
 * Shows one event package as a purchase popup, either as a banner with a reward list or as a list
 * of special products, and runs its buy and close flow. LateInit reads the panel parameters and
 * picks a layout from the alone flag or the package type. Buying goes through one or two confirm
 * popups and UIHelper.PaymentPackage, and on success sets buySuccess and runs the close flow.
 * Closing returns to a held linked package first; otherwise it unloads the banner and shows the
 * next queued event package in this same panel, or closes it. buySuccess, bannerTexture, packTinfo
 * and the clone lists carry over between these re-shows.
 */
using DG.Tweening;
using NetEventPackage = NetData.NetEventPackage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventProductPopup : UIBasePanel {
    /// <summary>
    /// Indices into Labels; the inspector array must be ordered to match, since every label is read
    /// as Labels[(int)labelT.x].
    /// </summary>
    private enum labelT {
        title,
        desc,
        descbtn,
        limit,
        buybtn,
        bLimit,
    }

    public UIButton     CloseBtn;
    public UIButton     DescBtn;
    public UIButton     BuyBtn;

    public GameObject   ListGroup;
    public GameObject   BannerGroup;
    public GameObject   RewardListGroup;

    public GameObject   ProductObject;
    public GameObject   RewardObject;

    public UIGrid       listGrid;
    public UIGrid       rewardGrid;

    public UILabel[]    Labels;
    public UITexture    BannerTex;

    public Action BuyDoneCall;

    /// <summary>
    /// Extra product rows cloned by ListSetting; the template ProductObject fills the first row and
    /// is never added here, so destroying these leaves the template in place.
    /// </summary>
    private List<GameObject> SpCloneList        = new List<GameObject>();
    /// <summary>
    /// Extra reward rows cloned by RewardListSetting; as with SpCloneList, the RewardObject
    /// template is kept out of this list.
    /// </summary>
    private List<GameObject> genRewardList      = new List<GameObject>();

    /// <summary>
    /// Set by a successful payment; the close flow fires BuyDoneCall and resets it, so the callback
    /// runs once per purchase.
    /// </summary>
    private bool        buySuccess              = false;
    /// <summary>
    /// Asset name of the loaded banner texture, or empty when none is held; CloseFunc unloads it
    /// before showing the next package.
    /// </summary>
    private string      bannerTexture           = string.Empty;

    /// <summary>
    /// Handle to the countdown; LateInit stops it before starting another, so a re-shown panel
    /// never runs two countdowns.
    /// </summary>
    private Coroutine   coroutine;

    private bool                AlonePopup;
    /// <summary>
    /// Set from the third panel parameter; while non-null, close and back show this package instead
    /// and then clear it.
    /// </summary>
    private NetEventPackage     ReverseProduct;            // 연계 패키지 정보
    private NetEventPackage     PackInfo;
    /// <summary>
    /// Static package data found by package_id; the price text and BannerBuyClick read it, so
    /// AlnoeTypePopup or BannerSetting must fill it before a purchase.
    /// </summary>
    private EventLowData.PackageInfo  packTinfo;

    private UIPanel gridpanel = null;

    public override void Init() {
        base.Init();
        UIEventListener.Get(CloseBtn.gameObject).onClick = CloseClick;
        UIEventListener.Get(BuyBtn.gameObject).onClick = BannerBuyClick;
        UIEventListener.Get(DescBtn.gameObject).onClick = (go) =>
           {
               Application.OpenURL(string.Format("http://img.publisher.example:10011/File/9999/9999/9999/withdraw.html"));
           };
    }

    /// <summary>
    /// With a linked package held, the popup switches to it, clears the link and fires BuyDoneCall
    /// if a purchase just succeeded. Otherwise a package with condition_type 2 that was not bought
    /// asks for confirmation, since closing ends the offer; the cancel callback does nothing.
    /// </summary>
    private void CloseClick(GameObject go) {
        if (ReverseProduct != null) {
            Show(ReverseProduct);
            ReverseProduct = null;
            if (buySuccess) {
                if (BuyDoneCall != null) {
                    BuyDoneCall();
                }
                buySuccess = false;
            }
            return;
        } else {
            if (PackInfo.pinfo.condition_type == 2 && !buySuccess) {
                Immortal<UIMgr>.instance.OpenPopup("해당 상품은 창을 닫으면\n더이상 구매 할 수 없습니다.\n창을 닫으시겠습니까?", () =>
                {
                    CloseFunc();
                }, () =>
                {

                });
            }
            else {
                CloseFunc();
            }
        }

        if (buySuccess) {
            if (BuyDoneCall != null) {
                BuyDoneCall();
            }
            buySuccess = false;
        }
    }

    /// <summary>
    /// Each close takes one entry from the shared eventPopupQue, so queued packages appear one
    /// after another in this panel; Close runs only once the queue is empty.
    /// </summary>
    void CloseFunc() {
        if (bannerTexture != string.Empty) {
            UnloadAsset(bannerTexture);
        }

        if (Immortal<NetData>.instance.eventPopupQue.Count > 0) {
            var pInfo = Immortal<NetData>.instance.eventPopupQue.Dequeue();
            Show(pInfo);
        } else {
            Close();
        }
    }

    /// <summary>
    /// Back mirrors the first branch of CloseClick, without the BuyDoneCall step: with a linked
    /// package it shows that package and reports Not, otherwise Hide.
    /// </summary>
    public override PrevReturnType Prev() {
        if (ReverseProduct != null) {
            Show(ReverseProduct);
            ReverseProduct = null;
            return PrevReturnType.Not;
        } else {
            return PrevReturnType.Hide;
        }
    }

    /// <summary>
    /// parameters[0] must be the package; [1] is an optional bool and [2] an optional linked
    /// package. For example, parameters {pack} gives AlonePopup false and no link, so the layout
    /// comes from packType.
    /// </summary>
    public override void LateInit() {
        base.LateInit();
        PackInfo        = parameters[0] as NetEventPackage;
        AlonePopup      = parameters.Length > 1 ? (bool)parameters[1] : false;
        ReverseProduct  = parameters.Length > 2 ? parameters[2] as NetEventPackage : null;
        // Only BannerSetting fills the buy-limit text, so it is blanked here for every other
        // layout.
        Labels[(int)labelT.bLimit].text = string.Empty;
        if (coroutine != null) {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        // Alone popups use the reward-list layout whatever the package type.
        if (AlonePopup) {
            Labels[(int)labelT.limit].enabled = true;
            AlnoeTypePopup();
            coroutine = StartCoroutine(ShowCoolTime());
            return;
        }

        StopCoroutine(ShowCoolTime());
        Labels[(int)labelT.limit].enabled = false;

        // A packType outside these three cases leaves the groups as they were.
        switch (PackInfo.packType) {
        case NetEventPackage.PackType.ICON:
            Labels[(int)labelT.limit].enabled = true;
            BannerGroup.SetActive(true);
            ListGroup.SetActive(false);
            RewardListGroup.SetActive(false);
            BannerTex.gameObject.SetActive(true);
            Labels[(int)labelT.title].text = PackInfo.PackName;
            EventProductMgr.ProductVaildSave(PackInfo.pinfo.product_gsn);
            EventProductMgr.ProductShowTodaySave(PackInfo.pinfo.product_gsn);
            BannerSetting();
            coroutine = StartCoroutine(ShowCoolTime());
            break;
        case NetEventPackage.PackType.SPECIAL:
            BannerGroup.SetActive(false);
            ListGroup.SetActive(true);
            Labels[(int)labelT.title].text = LowDataMgr.GetLocale(2595).title;
            ListSetting();
            EventProductMgr.IsSpecialTodayCheck = true;
            break;
        case NetEventPackage.PackType.CONDITION:
            Labels[(int)labelT.limit].enabled = true;
            AlnoeTypePopup();
            coroutine = StartCoroutine(ShowCoolTime());
            break;
        }

    }

    /// <summary>
    /// Rows go only to products that pass ProductVaildCheck, and the first of them reuses the
    /// template. For example, 5 entries with 4 valid give the template plus 3 clones and cnt 4.
    /// </summary>
    private void ListSetting() {
        if (SpCloneList.Count != 0) {
            for (int i = 0; i < SpCloneList.Count; i++) {
                DestroyImmediate(SpCloneList[i]);
            }
            SpCloneList.Clear();
        }

        int cnt = 0;
        EventProductObject productObj = null;
        foreach (var pInfo in PackInfo.packinfoDic) {
            if (!EventProductMgr.ProductVaildCheck(pInfo.Key)) {
                continue;
            }
            if (cnt == 0) {
                productObj = ProductObject.GetComponent<EventProductObject>();
            }
            else {
                var inst = Instantiate(ProductObject) as GameObject;
                inst.transform.SetParent(listGrid.transform);
                inst.transform.localScale = Vector3.one;
                inst.transform.localPosition = Vector3.zero;
                productObj = inst.GetComponent<EventProductObject>();
                SpCloneList.Add(inst);
            }
            EventProductMgr.ProductVaildSave(pInfo.Key);
            productObj.Setting(pInfo, PackInfo);
            cnt++;
        }

        var grid = listGrid.GetComponent<UIGrid>();
        // With more than 3 rows the grid is left-pivoted and shifted to x = -385; with 3 or fewer
        // it stays centered at the origin.
        grid.pivot = cnt > 3 ? UIWidget.Pivot.Left : UIWidget.Pivot.Center;
        listGrid.transform.localPosition = cnt > 3 ? new Vector3(-385, 0, 0) : Vector3.zero;
        grid.repositionNow = true;
    }

    private void AlnoeTypePopup() {
        BannerGroup.SetActive(true);
        ListGroup.SetActive(false);
        RewardListGroup.SetActive(true);
        BannerTex.gameObject.SetActive(false);
        packTinfo = LowDataMgr.GetEventPackageData(PackInfo.pinfo.package_id);
        Labels[(int)labelT.title].text = LowDataMgr.GetLocale(packTinfo.Name).title;
        // Korean Android builds price by cashSaleId, all others by iOSCashSaleId; BannerSetting
        // and BannerBuyClick choose the same way.
        Labels[(int)labelT.buybtn].text = UIMgr.GetCountryCostString((GameDefine.CountryType == eCountryType.KR && GameDefine.MaketType == eMaketType.ANDROID) ? packTinfo.cashSaleId : packTinfo.iOSCashSaleId);
        EventProductMgr.ProductVaildSave(PackInfo.pinfo.product_gsn);
        EventProductMgr.ProductShowTodaySave(PackInfo.pinfo.product_gsn);
        RewardListSetting();
    }

    private void RewardListSetting() {
        // Position and clip region are reset on every show, so a list scrolled earlier starts
        // again at its top.
        RewardListGroup.transform.localPosition = new Vector3(0, 24, 0);
        if (gridpanel == null) {
            gridpanel = RewardListGroup.GetComponent<UIPanel>();
        }

        gridpanel.clipOffset = Vector2.zero;
        gridpanel.baseClipRegion = new Vector4(0, 21, 953.4f, 400f);

        // With no package data the clip is still reset, but old reward rows are left untouched.
        if (packTinfo == null) {
            return;
        }

        if (genRewardList.Count > 0) {
            for (int i = 0; i < genRewardList.Count; i++) {
                DestroyImmediate(genRewardList[i]);
            }
            genRewardList.Clear();
        }

        ProductRewardObject rewardObj = null;
        // listcount counts every mailId entry, including ones that fail to parse as ushort, which
        // get no row.
        int listcount = packTinfo.mailId.list.Count;
        for (int i = 0; i < packTinfo.mailId.list.Count; i++) {
            ushort outvalue = 0;
            if (ushort.TryParse(packTinfo.mailId.list[i], out outvalue)) {
                var list = LowDataMgr.GetMailData(outvalue);
                // Index 0 reuses the template, so the first entry must parse for the template to
                // show current data.
                if (i == 0) {
                    rewardObj = RewardObject.GetComponent<ProductRewardObject>();
                }
                else {
                    var inst = Instantiate(RewardObject) as GameObject;
                    inst.transform.SetParent(rewardGrid.transform);
                    inst.transform.localPosition = Vector3.zero;
                    inst.transform.localScale = Vector3.one;
                    genRewardList.Add(inst);
                    rewardObj = inst.GetComponent<ProductRewardObject>();
                }
                rewardObj.Setting(list);
            }
        }

        var grid = rewardGrid.GetComponent<UIGrid>();
        // The same rule as the product list: for example, 4 mailId entries give a left pivot at x
        // = -385.
        rewardGrid.transform.localPosition = listcount > 3 ? new Vector3(-385, 0, 0) : Vector3.zero;
        grid.pivot = listcount > 3 ? UIWidget.Pivot.Left : UIWidget.Pivot.Center;
        grid.repositionNow = true;
    }

    private void BannerSetting() {
        // The indicator stays up until the texture-load callback removes it after a short delay.
        Immortal<SceneManager>.instance.AddIndicator(true);
        packTinfo = LowDataMgr.GetEventPackageData(PackInfo.pinfo.package_id);
        // A purchase record must match both product_gsn and package_id; with none, the count is 0,
        // giving for example "(0/3)" when buy_limit_cnt is 3.
        var Buyinfo = Immortal<NetData>.instance.productInfoList.Find(infoData => infoData.product_gsn == PackInfo.pinfo.product_gsn
                                                                                    && infoData.package_id == PackInfo.pinfo.package_id);
        int buycount = Buyinfo == null ? 0 : Buyinfo.GetBuyCount(PackInfo.pinfo);
        Labels[(int)labelT.bLimit].text = string.Format("{0} {1}({2}/{3})", PackInfo.pinfo.LimitTypeStr, PackInfo.pinfo.LimitCntStr, buycount, PackInfo.pinfo.buy_limit_cnt);
        Labels[(int)labelT.buybtn].text = UIMgr.GetCountryCostString((GameDefine.CountryType == eCountryType.KR && GameDefine.MaketType == eMaketType.ANDROID) ? packTinfo.cashSaleId : packTinfo.iOSCashSaleId);
        // The texture is hidden until the new one arrives, so a previous banner never shows under
        // the new package.
        BannerTex.enabled = false;
        bannerTexture = string.Format("{0}.texture", PackInfo.IconInfo.banner);
        AssetbundleLoader.TextureAssetLoad(bannerTexture, (tex) => {
            BannerTex.mainTexture = tex as Texture;
            BannerTex.enabled = true;
            TempCoroutine.instance.FrameDelay(0.1f, () =>
            {
                Immortal<SceneManager>.instance.RemoveIndicator();
            });
        }, true);
    }

    /// <summary>
    /// Clearing the name stops a later CloseFunc from unloading the same asset again.
    /// </summary>
    void UnloadAsset(string removeAssetName) {
        AssetbundleLoader.RemoveTextureAsset(removeAssetName);
        bannerTexture = string.Empty;
    }

    /// <summary>
    /// Expiry is ProductExpireDt unless buy_valid_time is nonzero, in which case the per-product
    /// valid time from EventProductMgr is used. The loop rewrites the label every frame and runs
    /// until its coroutine is stopped.
    /// </summary>
    IEnumerator ShowCoolTime() {
        var nowdt = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        var expireDt = PackInfo.pinfo.ProductExpireDt;
        if (PackInfo.pinfo.buy_valid_time != 0) {
            expireDt = EventProductMgr.GetProductVaildDateTime(PackInfo.pinfo.product_gsn);
        }
        while (true) {
            nowdt = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
            // For example, expiry 12:00:00 and game time 11:58:30 give 90 seconds.
            var totalSec = (expireDt - nowdt).TotalSeconds;
            Labels[(int)labelT.limit].text = string.Format("{0} 남음", UIMgr.GetLimitTimeString(totalSec, false));
            yield return null;
        }
    }

    /// <summary>
    /// When payment is disabled, a toast shows and nothing else happens. Otherwise a price
    /// confirmation opens, and guest accounts get a second warning before PaymentPackage; both
    /// paths handle the result the same way.
    /// </summary>
    void BannerBuyClick(GameObject go) {
        if (!GameDefine.PaymentActive) {
            Immortal<UIMgr>.instance.OpenToastPanel("현재는 결제가 불가능합니다.");
            return;
        }

        var strDesc = string.Format(LowDataMgr.GetLocale(50067).desc, UIMgr.GetCountryCostString((GameDefine.CountryType == eCountryType.KR && GameDefine.MaketType == eMaketType.ANDROID) ? packTinfo.cashSaleId : packTinfo.iOSCashSaleId));
        Immortal<UIMgr>.instance.OpenPopup(strDesc, () =>
        {
            if (Immortal<NetData>.instance.GuestLogin) {
                Immortal<UIMgr>.instance.OpenPopup("게스트 로그인으로 구매할경우 게임을 삭제했을시\n데이터가 복구되지 않습니다.\n구매하시겠습니까?", () =>
                {
                    UIHelper.PaymentPackage((uint)PackInfo.pinfo.product_gsn, (Endvalue) =>
                    {
                        // On success the mail check event fires and buySuccess is set before
                        // CloseClick(null), so the close flow fires BuyDoneCall, and a bought
                        // condition_type 2 package closes without the warning.
                        if (Endvalue) {
                            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2569).title);
                            Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
                            buySuccess = true;
                            if (PackInfo.packType == NetEventPackage.PackType.ICON && EventProductMgr.CallUpdateIconBuy != null) {
                                EventProductMgr.CallUpdateIconBuy();
                            }
                            CloseClick(null);
                        }
                    });
                }, () =>
                {

                });
            } else {
                UIHelper.PaymentPackage((uint)PackInfo.pinfo.product_gsn, (Endvalue) =>
                {
                    if (Endvalue) {
                        Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2569).title);
                        Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
                        buySuccess = true;
                        if (PackInfo.packType == NetEventPackage.PackType.ICON && EventProductMgr.CallUpdateIconBuy != null) {
                            EventProductMgr.CallUpdateIconBuy();
                        }
                        CloseClick(null);
                    }
                });
            }
        });
    }
}
