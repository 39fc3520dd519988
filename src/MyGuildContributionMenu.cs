/*
 * Drives the guild donation panel, where the player picks a gold amount, sees the contribution
 * points it would earn and sends it to the server. Init fills the localized captions and wires
 * five buttons that all edit one shared field, curContGold. Each edit redraws the amount and point
 * labels and re-checks whether the plus and minus buttons can still be used. ShowList resets that
 * amount through ContView, then SetList reloads the member list sorted by contribution, highest
 * first. After a successful donation the local guild data is updated and ShowList runs again,
 * which returns the amount to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TinyJSON;

public class MyGuildContributionMenu : ListBase<MyGuildPanel>
{
    public UILabel TitleLbl;
    public UILabel MyContLbl;
    public UILabel MyContRankLbl;
    public UILabel GuildGoldLbl;
    public UILabel MyGoldLbl;
    public UILabel CurContLbl;
    public UILabel ContGoldLbl;
    public UIButton MaxBtn;
    public UIButton MinBtn;
    public UIButton PlusBtn;
    public UIButton MinusBtn;
    public UIButton ContBtn;
    public GameObject preFab;
    public UIGrid grid;
    /// <summary>
    /// Comparer used by SetList so that OrderBy puts members with the most contribution points
    /// first.
    /// </summary>
    CompareGradeList compareCont = new CompareGradeList();

    /// <summary>
    /// Gold amount currently selected for donation; the button handlers change it and ContView and
    /// a successful donation reset it to 0.
    /// </summary>
    int curContGold;
    /// <summary>
    /// Step from "Guild_DominationGold" that the plus and minus checks test against; it is read
    /// here and read again in every ContView.
    /// </summary>
    uint addGold;

    /// <summary>
    /// Sets the static captions and attaches click handlers; none of the handlers touch the server
    /// except the donate button.
    /// </summary>
    protected override void Init()
    {
        base.Init ();

        TitleLbl.text = LowDataMgr.GetLocale (5565).title;
        // Each caption is a child label named "Lbl" under the widget, so the widget's own label
        // stays free for values drawn later.
        UIBasePanel.Find<UILabel> (MyContLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5548).title;
        UIBasePanel.Find<UILabel> (MyContRankLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5560).title;
        UIBasePanel.Find<UILabel> (GuildGoldLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5547).title;
        UIBasePanel.Find<UILabel> (MyGoldLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5561).title;
        UIBasePanel.Find<UILabel> (CurContLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5562).title;
        UIBasePanel.Find<UILabel> (ContGoldLbl.transform , "Lbl").text = LowDataMgr.GetLocale (5563).title;
        UIBasePanel.Find<UILabel> (MaxBtn.transform , "Lbl").text = LowDataMgr.GetLocale (5564).title;
        UIBasePanel.Find<UILabel> (PlusBtn.transform , "Lbl").text = LowDataMgr.GetLocale (5585).title;
        UIBasePanel.Find<UILabel> (MinusBtn.transform , "Lbl").text = LowDataMgr.GetLocale (5586).title;
        // The donate button reuses the title's locale entry, 5565.
        UIBasePanel.Find<UILabel> (ContBtn.transform , "Lbl").text = LowDataMgr.GetLocale (5565).title;


        addGold = (uint)LowDataMgr.GetConfigValue("Guild_DominationGold");
        //사용기준금에 따른 최대치 설정
        UIEventListener.Get (MaxBtn.gameObject).onClick = sender => {
            // Sets the amount to the largest multiple of the gold criterion that the player's gold
            // covers, e.g. 12,345 gold with a criterion of 1,000 gives 12 steps, so 12,000.
            int addValue = (int)LowDataMgr.GetConfigValue("Guild_LevelOfContribution_GoldCriterion");
            
            float contNuM = (Immortal<NetData>.instance.Gold/addValue);

            // The (int) cast drops any remainder before multiplying back, so the amount always
            // lands on a whole step.
            curContGold = (int)contNuM * addValue;

            ContGoldLbl.text = curContGold.ToString("N0");
            // The config value is scaled down by a million, so a setting of 500,000 gives 0.5
            // points per gold and 12,000 gold shows 6,000.
            float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;

            CurContLbl.text = (curContGold*pointNum).ToString();
            
            // int minus uint is worked out as long, so this can go below zero and disables minus
            // once another step would take the amount under zero.
            if(curContGold - addGold < 0)
            {
                MinusBtn.SetState(UIButtonColor.State.Disabled, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                MinusBtn.SetState(UIButtonColor.State.Normal, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
            // Plus is disabled when one more step would cost more gold than the player holds.
            if(curContGold + addGold > Immortal<NetData>.instance.Gold)
            {
                PlusBtn.SetState(UIButtonColor.State.Disabled, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                PlusBtn.SetState(UIButtonColor.State.Normal, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
        };

        // Sets the amount to exactly one step of the gold criterion, even if the player holds less
        // gold than that.
        UIEventListener.Get (MinBtn.gameObject).onClick = sender => {
            int addValue = (int)LowDataMgr.GetConfigValue("Guild_LevelOfContribution_GoldCriterion");
            
            
            
            curContGold = addValue;
            
            ContGoldLbl.text = curContGold.ToString("N0");
            float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;
            
            CurContLbl.text = (curContGold*pointNum).ToString();
            
            if(curContGold - addGold < 0)
            {
                MinusBtn.SetState(UIButtonColor.State.Disabled, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                MinusBtn.SetState(UIButtonColor.State.Normal, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
            if(curContGold + addGold > Immortal<NetData>.instance.Gold)
            {
                PlusBtn.SetState(UIButtonColor.State.Disabled, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                PlusBtn.SetState(UIButtonColor.State.Normal, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
        };

        // Adds one criterion step; the step size is read from config on every click, not cached.
        UIEventListener.Get (PlusBtn.gameObject).onClick = sender => {
            int addValue = (int)LowDataMgr.GetConfigValue("Guild_LevelOfContribution_GoldCriterion");

            curContGold += addValue;

            ContGoldLbl.text = curContGold.ToString("N0");
            float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;

            CurContLbl.text = (curContGold*pointNum).ToString();
            
            if(curContGold - addGold < 0)
            {
                MinusBtn.SetState(UIButtonColor.State.Disabled, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                MinusBtn.SetState(UIButtonColor.State.Normal, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
            if(curContGold + addGold > Immortal<NetData>.instance.Gold)
            {
                PlusBtn.SetState(UIButtonColor.State.Disabled, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                PlusBtn.SetState(UIButtonColor.State.Normal, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
        };

        // Takes off one criterion step; the button is only reachable while the check below left it
        // enabled.
        UIEventListener.Get (MinusBtn.gameObject).onClick = sender => {
            int removeValue = (int)LowDataMgr.GetConfigValue("Guild_LevelOfContribution_GoldCriterion");

            curContGold -= removeValue;

            ContGoldLbl.text = curContGold.ToString("N0");
            float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;

            CurContLbl.text = (curContGold*pointNum).ToString();
            
            if(curContGold - addGold < 0)
            {
                MinusBtn.SetState(UIButtonColor.State.Disabled, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                MinusBtn.SetState(UIButtonColor.State.Normal, true);
                MinusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
            if(curContGold + addGold > Immortal<NetData>.instance.Gold)
            {
                PlusBtn.SetState(UIButtonColor.State.Disabled, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                PlusBtn.SetState(UIButtonColor.State.Normal, true);
                PlusBtn.GetComponent<BoxCollider>().enabled = true;
                
            }
        };

        // Blocks amounts under the configured minimum, then asks for confirmation and only sends
        // the request from the popup's callback.
        UIEventListener.Get (ContBtn.gameObject).onClick = sender => {


            float limitGold = LowDataMgr.GetConfigValue("Guild_DominationGold_Min");
            
            if(limitGold > curContGold)
            {
                StartCoroutine(UIHelper.ErrPopup("기부 최소 금액은 "+limitGold+"이상입니다."));
                
                return;
            }

            StartCoroutine(UIHelper.ErrPopup(
                    string.Format(LowDataMgr.GetLocale(5617).desc,curContGold),
            delegate() 
            
                {
                    // The server call takes a uint, so the amount is cast here; it cannot be
                    // negative at this point because it already passed the minimum check.
                    Singleton<WebSender>.instance.P_GUILD_CONTRIBUTION((uint)curContGold, response => 
                                                                       {
                        // Any error code leaves the amount and local data untouched.
                        if((string)response["ecode"] != "0")
                            return;
                        
                        // The amount is copied before being reset because the totals below must
                        // use the donated value.
                        int donatedGold = curContGold;
                        curContGold = 0;
                        ContGoldLbl.text = "0";
                        float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;
                        
                        NetData.MyGuildData myGuildData = Immortal<NetData>.instance.MyGuildInfoData.myGuildData;
                        myGuildData.donation_amount += donatedGold;
                        // Points are added with the same million-scaled rate shown in the preview,
                        // truncated by the uint cast.
                        myGuildData.contribution_point += (uint)(donatedGold*pointNum);
                        // Redraws everything from the updated local data and fetches the member
                        // list again.
                        ShowList(0);
                    });
            
                })
                     );
        };
    }
    


    /// <summary>
    /// Ignores type and args; it always resets the form and reloads the list.
    /// </summary>
    public override void ShowList (int type, params object[] args)
    {
        ContView();
        SetList ();
    }

    /// <summary>
    /// Resets the selection to zero and redraws the labels and button states from cached NetData
    /// without any server call.
    /// </summary>
    void ContView()
    {
        curContGold = 0;
        addGold = (uint)LowDataMgr.GetConfigValue("Guild_DominationGold");

        // Donating is disabled outright when the player holds less gold than one addGold step.
        if(Immortal<NetData>.instance.Gold < addGold)
        {
            ContBtn.SetState(UIButtonColor.State.Disabled, true);
            ContBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            ContBtn.SetState(UIButtonColor.State.Normal, true);
            ContBtn.GetComponent<BoxCollider>().enabled = true;
        }
        NetData.GuildData guildData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
        NetData.MyGuildData myGuildData = Immortal<NetData>.instance.MyGuildInfoData.myGuildData;

        MyContLbl.text = myGuildData.contribution_point.ToString();
        // The rank is not computed here and always shows 0.
        MyContRankLbl.text = "0";
        GuildGoldLbl.text = guildData.guild_gold.ToString("N0");
        MyGoldLbl.text = Immortal<NetData>.instance.Gold.ToString("N0");
        ContGoldLbl.text = curContGold.ToString();
        float pointNum = LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000;
        // The preview is cast to ushort here, unlike the button handlers, so it shows a whole
        // number; with the amount just reset to 0 it is always 0.
        CurContLbl.text = ((ushort)(curContGold*pointNum)).ToString();

        // With the amount at 0 and a positive addGold this always disables minus.
        if(curContGold - addGold < 0)
        {
            MinusBtn.SetState(UIButtonColor.State.Disabled, true);
            MinusBtn.GetComponent<BoxCollider>().enabled = false;

        }
        else
        {
            MinusBtn.SetState(UIButtonColor.State.Normal, true);
            MinusBtn.GetComponent<BoxCollider>().enabled = true;

        }
        if(curContGold + addGold > Immortal<NetData>.instance.Gold)
        {
            PlusBtn.SetState(UIButtonColor.State.Disabled, true);
            PlusBtn.GetComponent<BoxCollider>().enabled = false;

        }
        else
        {
            PlusBtn.SetState(UIButtonColor.State.Normal, true);
            PlusBtn.GetComponent<BoxCollider>().enabled = true;

        }
    }

    /// <summary>
    /// Clears old rows at once, then fills the grid only after the member list response comes back.
    /// </summary>
    void SetList()
    {
        ClearContents();
        
        Singleton<WebSender>.instance.P_GUILD_MEMBER_LIST(response => 
                                                          {
            if((string)response["ecode"] != "0")
                return;
            
            // Reads the list from NetData, which the request callback is expected to have
            // refreshed.
            List<NetData.GuildMemberData> myGuildMemberData = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList;
            
            // OrderBy is stable, so members with equal points keep their server order.
            myGuildMemberData = myGuildMemberData.OrderBy(u=>u.contribution_point, compareCont).ToList();
            
            for(int i=0; i<myGuildMemberData.Count; i++)
            {
                GameObject content = AddContents(preFab, grid.transform);
                
                ContributeContent cemc = content.GetComponent<ContributeContent>();
                
                cemc.Init(myGuildMemberData[i]);
            }
            
            // Reposition is needed because rows added through AddContents are not laid out by the
            // grid on their own.
            grid.Reposition();
        });
    }

    /// <summary>
    /// Reverses the natural uint order: Compare(5, 9) returns 9.CompareTo(5), which is positive, so
    /// 9 sorts before 5.
    /// </summary>
    class CompareGradeList : IComparer<uint>
    {
        public int Compare (uint f1, uint f2)
        {
            int result = f2.CompareTo (f1);

            return result;
        }
    }
}
