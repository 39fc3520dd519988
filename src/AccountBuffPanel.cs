/*
 * Shows the player's account level, experience, nickname, greeting and leader hero icon, with the
 * attack, defense and HP buff percentages for the current level and, below the top level, for the
 * next level along with its ruby reward. Init sets the static localized labels and wires the
 * button handlers. LateInit fills every value from NetData and the account-exp table. A greeting
 * menu, shown or hidden through bGreetingOn, holds an input that ChangeGreeting checks locally and
 * then sends to the server, updating the stored greeting only in the reply callback.
 */
using TinyJSON;
using UnityEngine;

public class AccountBuffPanel : UIBasePanel {

    public GameObject ConfirmBtn;
    public GameObject ChangeGreetingBtn;

    public GameObject CloseBtn;
    public GameObject GreetingMenu;

    public GameObject GreetingBtn;

    public Transform curTr;
    public Transform nextTr;

    public UISprite HeroIcon;
    public UILabel TitleLbl;
    public UILabel rewardLbl;
    public UILabel AccountLvLbl;
    public UILabel AccountExpLbl;
    public UILabel nicknameLbl;
    public UILabel GreetingFixLbl;

    public UILabel beforeAttTitle;
    public UILabel beforeDefTitle;
    public UILabel beforeHpTitle;

    public UILabel beforeAttValue;
    public UILabel beforeDefValue;
    public UILabel beforeHpValue;

    public UILabel curLevel;
    public UILabel curLevelValue;

    public UILabel afterAttTitle;
    public UILabel afterDefTitle;
    public UILabel afterHpTitle;

    public UILabel afterAttValue;
    public UILabel afterDefValue;
    public UILabel afterHpValue;

    public UILabel nextLevel;
    public UILabel nextLevelValue;

    public UILabel rubyCnt;

	public UIInput GreetingInput;

    /// <summary>
    /// Every handler writes this flag and then passes it to GreetingMenu.SetActive, so the flag and
    /// the menu's visibility stay in step; ChangeGreeting ignores clicks while it is false.
    /// </summary>
    bool bGreetingOn;

    public override void Init()
    {
        base.Init();

        TitleLbl.text = LowDataMgr.GetLocale(1425).title;
        curLevel.text = LowDataMgr.GetLocale(1426).title;

        beforeAttTitle.text = LowDataMgr.GetLocale(1428).title;
        beforeDefTitle.text = LowDataMgr.GetLocale(1429).title;
        beforeHpTitle.text = LowDataMgr.GetLocale(1430).title;

        nextLevel.text = LowDataMgr.GetLocale(1427).title;
        // The next-level column reuses the same locale entries as the current-level column, so
        // both show identical titles.
        afterAttTitle.text = LowDataMgr.GetLocale(1428).title;
        afterDefTitle.text = LowDataMgr.GetLocale(1429).title;
        afterHpTitle.text = LowDataMgr.GetLocale(1430).title;

        UIEventListener.Get(ConfirmBtn).onClick = (param1) => {
            Close();
        };

        UIEventListener.Get(GreetingBtn).onClick = (param1) =>
        {
            bGreetingOn = !bGreetingOn;
            GreetingMenu.SetActive(bGreetingOn);
        };

        UIEventListener.Get(CloseBtn).onClick = (param1) =>
        {
            bGreetingOn = false;
            GreetingMenu.SetActive(bGreetingOn);
        };

        UIEventListener.Get(ChangeGreetingBtn).onClick = (param1) =>
        {
            ChangeGreeting();
        };

        // Children are found by name with FindChild; if a child is renamed, it returns null and
        // the GetComponent call throws.
        GreetingMenu.transform.FindChild("titleLbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8019).title;
        GreetingMenu.transform.FindChild("GreetingGuidLbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8020).title;
        GreetingBtn.transform.FindChild("name").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8008).title;
        ChangeGreetingBtn.transform.FindChild("name").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8008).title;
        
    }

    public override PrevReturnType Prev()
    {
        Close();
        // Back navigation closes this panel instead of leaving the decision to the caller.
        return PrevReturnType.Not;
    }

    public override void LateInit()
    {
        // Runs on each refresh, after Init has wired the buttons, so every value here is reread
        // from NetData.
        base.LateInit();

        int level = Immortal<NetData>.instance.UserLevel;
        ExpLowData.AccountInfo expData = LowDataMgr.GetAccountExp(level);
        AccountLvLbl.text = string.Format("Lv.{0}", level);
        AccountExpLbl.text = Immortal<NetData>.instance.userInfo.account_exp.ToString("N0");
        nicknameLbl.text = Immortal<NetData>.instance.Nickname;
        GreetingFixLbl.text = Immortal<NetData>.instance.UserIntroduce;

        NetData.UnitData unitData = Immortal<NetData>.instance.GetLeaderUnitData();
        // The leader's id, star grade and awaken type select a grade row, whose resource id in
        // turn selects the icon drawn on HeroIcon.
        ResourceLowData.UnitInfo unitResource = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type).resource);

        Immortal<AtlasMgr>.instance.SetUnitTex(HeroIcon, unitResource.icon);

		GreetingInput.defaultText = "인사말을 입력해 주세요";
        // The greeting menu is forced closed on every refresh, even if it was open before.
        bGreetingOn = false;
        GreetingMenu.SetActive(bGreetingOn);

        curLevelValue.text = expData.level.ToString();

        // Buffs are stored as fractions and scaled for display, so 0.05 becomes "5%".
        beforeAttValue.text = (expData.buffAtk * 100f) + "%";
        beforeDefValue.text = (expData.buffDef * 100f) + "%";
        beforeHpValue.text = (expData.buffHp * 100f) + "%";

        // The last table entry's level is taken as the cap; for example, at level 29 with a last
        // entry of level 30, the next-level block shows level 30 and its ruby reward.
        int maxLevel = LowDataMgr.GetAccountExpList().Count;

        ExpLowData.AccountInfo maxExpData = LowDataMgr.GetAccountExpList()[maxLevel - 1];
        if (maxExpData.level > level)
        {
            nextTr.gameObject.SetActive(true);
            
            ExpLowData.AccountInfo nextExpData = LowDataMgr.GetAccountExp(level + 1);
            
            nextLevelValue.text = nextExpData.level.ToString();

            afterAttValue.text = (nextExpData.buffAtk * 100f) + "%";
            afterDefValue.text = (nextExpData.buffDef * 100f) + "%";
            afterHpValue.text = (nextExpData.buffHp * 100f) + "%";

            rewardLbl.text = "보상";
            rubyCnt.text = string.Format("x{0}", LowDataMgr.GetAccountExp(level + 1).levelRuby);
           
        }
        else
        {
            nextTr.gameObject.SetActive(false);

            // This is appended after curLevelValue was set above, so at the cap it reads, for
            // example, "30 (MAX)".
            curLevelValue.text += " (MAX)";
        }
    }

    void ChangeGreeting()
    {
        if (bGreetingOn == true)
        {
            // Checks run in order (empty input shows a toast, more than 12 characters shows an
            // error popup, a banned word shows a popup) and each returns before any request is
            // sent.
            if (GreetingInput.value.Length == 0)
            {
                Immortal<UIMgr>.instance.OpenToastPanel("내용을 입력해주세요");

                return;
            }
            
            if (GreetingInput.value.Length > 12)
            {
                StartCoroutine(UIHelper.ErrPopup("12글자 이하로 입력해 주세요.", () => { }));
                return;
            }

            if (LowDataMgr.BanNickWordCheck(GreetingInput.value) == true)
            {
                // When the popup closes, the input is reset to its savedAs value, discarding the
                // rejected text.
                StartCoroutine(UIHelper.ErrPopup("사용 할 수 없는 단어입니다.", () => { GreetingInput.value = GreetingInput.savedAs; }));
                return;
            }

            Singleton<WebSender>.instance.P_CHANGE_INFOMSG(GreetingInput.value, (TinyJSON.Variant obj) =>
            {
				// The stored introduction, the label and the menu state change only inside the
				// callback passed to P_CHANGE_INFOMSG, not before the request.
				Immortal<NetData>.instance.UserIntroduce = GreetingInput.value;
				GreetingFixLbl.text = GreetingInput.value;
                Immortal<UIMgr>.instance.OpenToastPanel("인사말이 변경되었습니다");

                bGreetingOn = false;
                GreetingMenu.SetActive(bGreetingOn);
            });
        }
    }
}
