/*
 * Fills the guild information tab of MyGuildPanel from the shared NetData guild cache and wires up
 * its buttons. Init sets the fixed captions and click handlers once. ShowList fills the tab
 * straight from cached data, or first fetches guild info when the player's own guild record is
 * still null. InfoSetting writes the guild fields, shows or hides the management buttons by the
 * player's guild_position, and draws three timed buff slots. The notice and introduction inputs
 * send their text to the server when Enter adds a line break, and the leave and dissolve buttons
 * go through a popup before sending their request.
 */
using UnityEngine;

public class MyGuildInfoMenu : ListBase<MyGuildPanel>
{
    /// <summary>
    /// Three buff slot roots, each expected to hold an Icon sprite, a TimeLbl label and an Ability
    /// label. InfoSetting shows guild buff id 1, 2 and 3 in slots 1, 2 and 3.
    /// </summary>
    public Transform BuffIcon1;
    public Transform BuffIcon2;
    public Transform BuffIcon3;
    /// <summary>
    /// Each of these value labels has a child named Lbl that Init fills with a caption. The label's
    /// own text is the value that InfoSetting writes.
    /// </summary>
    public UILabel GuildNameLbl;
	public UILabel GuildMasterLbl;
	public UILabel GuildMemberCountLbl;
	public UILabel RankingLbl;
	public UILabel GuildLvLbl;
	public UILabel GuildTotalExpLbl;
	public UILabel GuildGoldLbl;
	public UILabel GuildIdLbl;

	/// <summary>
	/// Edit fields for the notice and the introduction. Their defaultText holds the current server
	/// text and is shown while the typed value is empty.
	/// </summary>
	public UIInput NoticeInput;
	public UIInput IntroduceInput;
	public UILabel NoticeTitleLbl;
	public UILabel NoticeContentLbl;
	public UILabel IntrodutionTitleLbl;
	public UILabel IntrodutionContentLbl;
	public UILabel JoinTypeTitleLbl;
	public UILabel JoinLvLbl;
	public UILabel JoinTypeLbl;

	public UIButton NoticeAlterBtn;
	public UIButton IntroductionAlterBtn;
	public UIButton JoinConditionAlterBtn;
	public UIButton DefenseBtn;
	public UIButton LeaveBtn;
	public UIButton DissolutionBtn;
	public UIButton BuffBtn;
    public UIButton GuildWar;
	public UIButton RequestAcceptBtn;
	public UISlider GuildExpSlider;

	protected override void Init()
	{
		base.Init();
        // Each caption is looked up on a child named Lbl, so every widget used here must have that
        // child in the prefab.
        UIBasePanel.Find<UILabel>(GuildNameLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5501u).title;
		UIBasePanel.Find<UILabel>(GuildMasterLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5527u).title;
		UIBasePanel.Find<UILabel>(GuildMemberCountLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5516u).title;
		UIBasePanel.Find<UILabel>(RankingLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5537u).title;
		UIBasePanel.Find<UILabel>(GuildLvLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5513u).title;
		UIBasePanel.Find<UILabel>(GuildExpSlider.transform, "Lbl").text = LowDataMgr.GetLocale(5538u).title;
		UIBasePanel.Find<UILabel>(GuildTotalExpLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5549u).title;
		UIBasePanel.Find<UILabel>(GuildGoldLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5547u).title;
		UIBasePanel.Find<UILabel>(GuildIdLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5524u).title;
		UIBasePanel.Find<UILabel>(DefenseBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5621u).title;
        UIBasePanel.Find<UILabel>(LeaveBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5546u).title;
		UIBasePanel.Find<UILabel>(DissolutionBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5570u).title;
		UIBasePanel.Find<UILabel>(RequestAcceptBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5545u).title;
		UIBasePanel.Find<UILabel>(BuffBtn.transform, "Lbl").text = "버프효과";
        UIBasePanel.Find<UILabel>(GuildWar.transform, "Lbl").text = "길드전";

        this.NoticeTitleLbl.text = LowDataMgr.GetLocale(5550u).title;
		this.IntrodutionTitleLbl.text = LowDataMgr.GetLocale(5551u).title;
		this.JoinTypeTitleLbl.text = LowDataMgr.GetLocale(5552u).title;
		UIBasePanel.Find<UILabel>(NoticeAlterBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5553u).title;
		UIBasePanel.Find<UILabel>(IntroductionAlterBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5553u).title;
		UIBasePanel.Find<UILabel>(JoinConditionAlterBtn.transform, "Lbl").text = "가입설정";

		// Opening the war panel also hides the owning panel, so the guild panel is no longer
		// visible behind it.
		UIEventListener.Get(GuildWar.gameObject).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("Guild/GuildWarPanel");
            this.parentPanel.Hide();
		};

		
		// The request list stays closed when the guild is full. For example, with a
		// Guild_JoinLimit of 30 and 30 members, the popup's locale text is formatted with 30 and
		// 30, and the accept panel is not opened.
		UIEventListener.Get(RequestAcceptBtn.gameObject).onClick = delegate(GameObject sender)
		{
			NetData.GuildData gData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
			int limit = (int)LowDataMgr.GetConfigValue( "Guild_JoinLimit" );
			if (gData.guild_member_cnt >= limit)
			{
				string msg = string.Format( LowDataMgr.GetLocale(5616u).desc, 
				                           					gData.guild_member_cnt, limit );
				StartCoroutine(UIHelper.ErrPopup(msg, null, null, null, null, LowDataMgr.GetLocale(5616u).title));
				return;
			}
			UIMgr.Open("Guild/GuildRequestAcceptPanel");
		};
		
		UIEventListener.Get(BuffBtn.gameObject).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("Guild/GuildBuffPanel");
		};
		
		UIEventListener.Get(DefenseBtn.gameObject).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("Guild/GuildDefenseDeckPanel");
		};
		UIEventListener.Get(LeaveBtn.gameObject).onClick = LeaveOnClick1;
		UIEventListener.Get(DissolutionBtn.gameObject).onClick = DissolutionOnClick;
		// Clearing the value and focusing the input lets the current notice in defaultText show as
		// a placeholder while a new one is typed. Submission happens later, in NoticeOnChange.
		UIEventListener.Get(NoticeAlterBtn.gameObject).onClick = delegate(GameObject sender)
		{
			NoticeInput.value = string.Empty;
			UIInput.selection = NoticeInput;
			NoticeInput.selectOnTab = NoticeInput.gameObject;
			NoticeInput.isSelected = true;
		};
		UIEventListener.Get(IntroductionAlterBtn.gameObject).onClick = delegate(GameObject sender)
		{
			IntroduceInput.value = string.Empty;
			UIInput.selection = IntroduceInput;
			IntroduceInput.selectOnTab = IntroduceInput.gameObject;
			IntroduceInput.isSelected = true;
		};
		UIEventListener.Get(JoinConditionAlterBtn.gameObject).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("Guild/JoinTermsPanel");
		};
	}
	/// <summary>
	/// The args are ignored. When myGuildData is already cached, no request is sent and the tab is
	/// filled at once.
	/// </summary>
	public override void ShowList(int type, params object[] args)
	{
        if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData == null)
            Singleton<WebSender>.instance.P_GUILD_INFO((response) =>
			{
				// A non-zero ecode leaves the tab unfilled.
				if ((string)response["ecode"] != "0")
				{
					return;
				}
                // A guild_position of 0 opens GuildPanel instead of filling this tab.
                if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 0)
				{
					UIMgr.Open("Guild/GuildPanel");
					return;
				}
				InfoSetting();
			});
		else
			InfoSetting();
	}

	/// <summary>
	/// Reads guildData, myGuildData and guildBuffList from the MyGuildInfoData cache, so all three
	/// must be set before this runs.
	/// </summary>
	void InfoSetting()
	{
        NetData.GuildData gData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
        NetData.MyGuildData mData = Immortal<NetData>.instance.MyGuildInfoData.myGuildData;
		GuildNameLbl.text = gData.guild_name;
        GuildMasterLbl.text = Immortal<NetData>.instance.MyGuildInfoData.guild_master_nickname;
		// For example, 12 members and a config limit of 30 show as "12/30".
		GuildMemberCountLbl.text = gData.guild_member_cnt + "/" + LowDataMgr.GetConfigValue("Guild_JoinLimit");
        RankingLbl.text = Immortal<NetData>.instance.MyGuildInfoData.guild_exp_rank.ToString();
		// Both the level and the slider value are derived from the total guild_exp through
		// DataManager.
		GuildLvLbl.text = DataManager.GetGuildLevel(gData.guild_exp).ToString();
		GuildTotalExpLbl.text = gData.guild_exp.ToString();
		GuildExpSlider.value = (DataManager.GuildExpToPercent(gData.guild_exp));
        GuildGoldLbl.text = gData.guild_gold.ToString();
        GuildIdLbl.text = Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_gsn.ToString();
		IntroduceInput.defaultText = gData.guild_introduce;
		NoticeInput.defaultText = gData.guild_notice;
		string txt = string.Empty;
		// join_type picks one of three fixed texts: one for 2, one for 1, and one for any other
		// value, including 0.
		if (gData.join_type == 2)
			txt = "가입불가";
		else if (gData.join_type == 1)
			txt = "가입수락";
		else 
			txt = "즉시수락";
		
		JoinTypeLbl.text = LowDataMgr.GetLocale(5574u).title + " " + txt;
        JoinLvLbl.text = LowDataMgr.GetLocale(5573u).title + " " + gData.join_accept_level;
		
		// Position 1 or 2 sees the edit buttons and the request accept button. Position 2 or 3
		// sees Leave, and only position 1 sees Dissolution. The defense, buff and war buttons are
		// not touched here.
		NoticeAlterBtn.gameObject.SetActive(mData.guild_position == 1 || mData.guild_position == 2);
		IntroductionAlterBtn.gameObject.SetActive(mData.guild_position == 1 || mData.guild_position == 2);
		JoinConditionAlterBtn.gameObject.SetActive(mData.guild_position == 1 || mData.guild_position == 2);
		LeaveBtn.gameObject.SetActive(mData.guild_position == 3 || mData.guild_position == 2);
		DissolutionBtn.gameObject.SetActive(mData.guild_position == 1);
		RequestAcceptBtn.gameObject.SetActive( mData.guild_position == 1 || mData.guild_position == 2);

		// Each slot is looked up by its buff id in guildBuffList. A slot whose buff is missing, or
		// whose buff has already expired, gets a hidden icon and blank labels.
		byte buffid1 = 1;
		byte buffid2 = 2;
		byte buffid3 = 3;
		NetData.GuildBuffData buffData = null;
		buffData = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find( u => u.guild_buff_id == buffid1);

		if ( null != buffData )
		{
            // guild_buff_expire_dt is divided by 1000 to match GameTimeSec, which is in seconds.
            // For example, an expiry of 1,000,005,400,000 becomes 1,000,005,400; with a game time
            // of 1,000,000,000 that leaves 5400 seconds, which shows as "1H30M" from the span's
            // Hours and Minutes components.
            System.DateTime expiredDT = UIMgr.UnixTimeToDateTime(buffData.guild_buff_expire_dt / 1000);
            System.DateTime curDT = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);

            System.TimeSpan ts = expiredDT.Subtract(curDT);

				
			// A remaining time of zero or less hides the slot in the same way as a missing buff.
			if( ts.TotalSeconds > 0 )
			{
				UIBasePanel.Find<UISprite>(BuffIcon1, "Icon").gameObject.SetActive(true);
				UIBasePanel.Find<UISprite>(BuffIcon1, "Icon").spriteName = "icon_instant_attack";
				UIBasePanel.Find<UILabel>(BuffIcon1, "TimeLbl").text = ts.Hours + "H" + ts.Minutes + "M";
                UIBasePanel.Find<UILabel>(BuffIcon1, "Ability").text = LowDataMgr.GetLocale(5631u).title;
				
			}else{
				UIBasePanel.Find<UISprite>(BuffIcon1, "Icon").gameObject.SetActive(false);
				UIBasePanel.Find<UILabel>(BuffIcon1, "TimeLbl").text = string.Empty;
                UIBasePanel.Find<UILabel>(BuffIcon1, "Ability").text = string.Empty;
				}
		}
		else
		{
			UIBasePanel.Find<UISprite>(BuffIcon1, "Icon").gameObject.SetActive(false);
			UIBasePanel.Find<UILabel>(BuffIcon1, "TimeLbl").text = string.Empty;
            UIBasePanel.Find<UILabel>(BuffIcon1, "Ability").text = string.Empty;
		}

		// The same steps run for buff id 2 in the second slot, with its own sprite and locale
		// text.
		buffData = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find( u => u.guild_buff_id == buffid2);

		if ( null != buffData )
		{
            System.DateTime expiredDT = UIMgr.UnixTimeToDateTime(buffData.guild_buff_expire_dt / 1000);
            System.DateTime curDT = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
	
            System.TimeSpan ts = expiredDT.Subtract(curDT);		

			if( ts.TotalSeconds > 0 )
			{
				UIBasePanel.Find<UISprite>(BuffIcon2, "Icon").gameObject.SetActive(true);
				UIBasePanel.Find<UISprite>(BuffIcon2, "Icon").spriteName = "icon_instant_defense";
				UIBasePanel.Find<UILabel>(BuffIcon2, "TimeLbl").text = ts.Hours + "H" + ts.Minutes + "M";
                UIBasePanel.Find<UILabel>(BuffIcon2, "Ability").text = LowDataMgr.GetLocale(5632u).title;
				
			}else{
				UIBasePanel.Find<UISprite>(BuffIcon2, "Icon").gameObject.SetActive(false);
				UIBasePanel.Find<UILabel>(BuffIcon2, "TimeLbl").text = string.Empty;
                UIBasePanel.Find<UILabel>(BuffIcon2, "Ability").text = string.Empty;
			}
		}
		else
		{
			UIBasePanel.Find<UISprite>(BuffIcon2, "Icon").gameObject.SetActive(false);
			UIBasePanel.Find<UILabel>(BuffIcon2, "TimeLbl").text = string.Empty;
            UIBasePanel.Find<UILabel>(BuffIcon2, "Ability").text = string.Empty;
		}


		// The same steps run for buff id 3 in the third slot.
		buffData = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find( u => u.guild_buff_id == buffid3);
		
		if ( null != buffData )
		{
            System.DateTime expiredDT = UIMgr.UnixTimeToDateTime(buffData.guild_buff_expire_dt / 1000);
            System.DateTime curDT = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);

            System.TimeSpan ts = expiredDT.Subtract(curDT);
				
			if( ts.TotalSeconds > 0 )
			{
				UIBasePanel.Find<UISprite>(BuffIcon3, "Icon").gameObject.SetActive(true);
				UIBasePanel.Find<UISprite>(BuffIcon3, "Icon").spriteName = "icon_instant_life";
				UIBasePanel.Find<UILabel>(BuffIcon3, "TimeLbl").text = ts.Hours + "H" + ts.Minutes + "M";
                UIBasePanel.Find<UILabel>(BuffIcon3, "Ability").text = LowDataMgr.GetLocale(5633u).title;
				
			}else{
				UIBasePanel.Find<UISprite>(BuffIcon3, "Icon").gameObject.SetActive(false);
				UIBasePanel.Find<UILabel>(BuffIcon3, "TimeLbl").text = string.Empty;
                UIBasePanel.Find<UILabel>(BuffIcon3, "Ability").text = string.Empty;
			}
		}
		else
		{
			UIBasePanel.Find<UISprite>(BuffIcon3, "Icon").gameObject.SetActive(false);
			UIBasePanel.Find<UILabel>(BuffIcon3, "TimeLbl").text = string.Empty;
            UIBasePanel.Find<UILabel>(BuffIcon3, "Ability").text = string.Empty;
		}
	}
	
	/// <summary>
	/// Sends the typed notice. On success the placeholder is refreshed from whatever
	/// guildData.guild_notice holds after the response. On failure the input keeps its value and
	/// stays selected.
	/// </summary>
	public void NoticeOnSubmit()
	{
		Singleton<WebSender>.instance.P_GUILD_NOTICE_CHANGE(NoticeInput.value, (response) =>
		{
			if ((string)response["ecode"] != "0")
			{
                return;
			}
            NetData.GuildData gData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
			NoticeInput.defaultText = gData.guild_notice;
			// Turning off the caret and clearing UIInput.selection ends editing. This needs a
			// selected input to still exist when the response arrives.
			UIInput.selection.caret.enabled = false;
			UIInput.selection = null;
		});
	}

	/// <summary>
	/// Submits once the last character is a line break. For example, "Hello\n" becomes "Hello" and
	/// is sent. Every line break in the text is removed, not only the last one.
	/// </summary>
	public void NoticeOnChange()
	{
		if ( NoticeInput.value.Length>0 )
		{
			string lastTypedChar = NoticeInput.value.Substring(NoticeInput.value.Length-1, 1);
			if ( lastTypedChar == "\n" || lastTypedChar == string.Empty)
			{
				NoticeInput.value = NoticeInput.value.Replace("\n", string.Empty);
				NoticeOnSubmit();
			}
		}
	}

	/// <summary>
	/// Same flow as NoticeOnSubmit, but for the introduction text and guild_introduce.
	/// </summary>
	public void IntroduceSubmit()
	{
		Singleton<WebSender>.instance.P_GUILD_INTRODUCE_CHANGE(IntroduceInput.value, (response) =>
		{
			if ((string)response["ecode"] != "0")
			{
                return;
			}
            NetData.GuildData gData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
			IntroduceInput.defaultText = gData.guild_introduce;
			UIInput.selection.caret.enabled = false;
			UIInput.selection = null;
		});
	}

	/// <summary>
	/// Same Enter-to-submit check as NoticeOnChange, applied to the introduction input.
	/// </summary>
	public void IntroduceOnChange()
	{
		if ( IntroduceInput.value.Length>0 )
		{
			string lastTypedChar = IntroduceInput.value.Substring(IntroduceInput.value.Length-1, 1);
			if ( lastTypedChar == "\n" || lastTypedChar == string.Empty)
			{
				IntroduceInput.value = IntroduceInput.value.Replace("\n", string.Empty);
				IntroduceSubmit();
			}
		}
	}

	/// <summary>
	/// The popup text depends on position 2 or 3. Any other position leaves the message empty. The
	/// leave request is sent from the callback passed to the popup, not straight from the click.
	/// </summary>
	private void LeaveOnClick1(GameObject sender) {
        NetData.MyGuildData mData = Immortal<NetData>.instance.MyGuildInfoData.myGuildData;
		string msg = string.Empty;
		if (mData.guild_position == 2)
            msg = LowDataMgr.GetLocale(5578u).desc;
		if (mData.guild_position == 3)
            msg = LowDataMgr.GetLocale(5577u).desc;

		StartCoroutine(UIHelper.ErrPopup(msg, () =>
		{
			Singleton<WebSender>.instance.P_GUILD_LEAVE((response) =>
			{
				if ((string)response["ecode"] != "0")
				{
					return;
				}
                // After a successful leave, join_guild_gsn is reset to 0 and the UI goes back one
                // step.
                Immortal<NetData>.instance.userInfo.join_guild_gsn = 0;
				Immortal<UIMgr>.instance.Prev(1);
			});
		}, null, null, null, LowDataMgr.GetLocale(5546u).title));
	}
	
	/// <summary>
	/// Only position 1 gets a response; clicks from other positions do nothing.
	/// </summary>
	private void DissolutionOnClick(GameObject sender)
	{
        NetData.GuildData gData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
        NetData.MyGuildData mData = Immortal<NetData>.instance.MyGuildInfoData.myGuildData;
		
		string msg = string.Empty;
		if (mData.guild_position == 1)
		{
			// The delete request is offered only when the guild has exactly one member. With more
			// members, a message popup is shown with no callback.
			if (gData.guild_member_cnt == 1)
			{
                msg = string.Format(LowDataMgr.GetLocale(5576u).desc, gData.guild_name);
				
				StartCoroutine(UIHelper.ErrPopup(msg, () =>
				{
					Singleton<WebSender>.instance.P_GUILD_DELETE((response) =>
					{
						if ((string)response["ecode"] != "0")
						{
							return;						
						}
						
                        Immortal<NetData>.instance.userInfo.join_guild_gsn = 0;
						Immortal<UIMgr>.instance.Prev(1);
					});
				}, null, null, null, LowDataMgr.GetLocale(5546u).title));
			}
			else
			{
                msg = LowDataMgr.GetLocale(5578u).desc;
				StartCoroutine(UIHelper.ErrPopup(msg, null, null, null, null, LowDataMgr.GetLocale(5546u).title));				
			}
		}
	}
	private static void LeaveOnClick2() {
		Singleton<WebSender>.instance.P_GUILD_LEAVE((response) =>
		{
			if ((string)response["ecode"] != "0")
			{
				return;
			}
			Immortal<NetData>.instance.userInfo.join_guild_gsn = 0;
			Immortal<UIMgr>.instance.Prev(1);
		});
	}
	
	private static void DissolutionOnClick2()
	{
		Singleton<WebSender>.instance.P_GUILD_DELETE((response) =>
		{
			if ((string)response["ecode"] != "0")
			{
				return;						
			}
			
			Immortal<NetData>.instance.userInfo.join_guild_gsn = 0;
			Immortal<UIMgr>.instance.Prev(1);
		});
	}
}
