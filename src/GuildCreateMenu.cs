/*
 * Guild-creation form with the guild name, join mode, minimum join level and gold cost. ShowList
 * resets the form from config values. The create handler checks the level floor, the rejoin
 * cool-down and any pending application before sending P_GUILD_MAKE. On success it closes the
 * parent panel, reloads guild info and opens MyGuildPanel.
 */
using UnityEngine;
using System;

public class GuildCreateMenu : ListBase<GuildPanel>
{
	public UIInput GuildName;
	
	public UIButton CreateBtn;
	
	public UILabel GoldCostLbl;
	public UILabel GuildJoinLvLbl;
	public UILabel GuildNameTitleLbl;
	
	public UIToggle DenyBtn;

	public GameObject NowBtn;
	public GameObject AcceptBtn;
	public UIButton PlusBtn;
	public UIButton MinusBtn;

	/// <summary>
	/// Check marks for the two join-mode buttons; ToggleIdx records which one is on.
	/// </summary>
	private UISprite[] CheckObj = new UISprite[2];
	private ushort LvCount;
	/// <summary>
	/// Lowest allowed join level, set from Guild_Make_Level in ShowList; LvCount starts equal to
	/// it.
	/// </summary>
	private ushort guildmakelv;
	private int ToggleIdx;
	
	protected override void Init ()
	{
		base.Init ();

		CheckObj [0] = UIBasePanel.Find<UISprite> (NowBtn.transform, "Spr");
		CheckObj [1] = UIBasePanel.Find<UISprite> (AcceptBtn.transform, "Spr");

		UIEventListener.Get (NowBtn).onClick = (GameObject go) => 
		{
			CheckButtonClk (0);
		};
		UIEventListener.Get (AcceptBtn).onClick = (GameObject go) => 
		{
			CheckButtonClk (1);
		};
		
		// Runs after CheckObj is filled, so the first join mode starts selected.
		CheckButtonClk (0);

		UIBasePanel.Find<UILabel> (CreateBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5510).title;

		UIEventListener.Get (PlusBtn.gameObject).onClick = (sender) => 
		{
			++LvCount;
			GuildJoinLvLbl.text = LvCount.ToString();
		};

		UIEventListener.Get (MinusBtn.gameObject).onClick = (sender) => 
		{
			// Minus stops at the floor, so these buttons never bring LvCount below guildmakelv.
			if(LvCount == guildmakelv)
			{
				StartCoroutine(UIHelper.ErrPopup("길드 생성 레벨보다 낮게 설정할 수 없습니다."));
				return;
			}

			--LvCount;
			GuildJoinLvLbl.text = LvCount.ToString();
		};
		
		UIEventListener.Get(CreateBtn.gameObject).onClick = (GameObject sender) => 
		{
			// 길드 생성 조건에 대한 검증

			if(guildmakelv > LvCount)
			{
				StartCoroutine(UIHelper.ErrPopup("길드 생성 레벨보다 낮게 설정할 수 없습니다."));
				return;
			}

			// time Check
			DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			DateTime before = UIMgr.UnixTimeToDateTime(Immortal<NetData>.instance.userBasic.last_guild_withdraw_dt/1000);
			before = before.AddSeconds(LowDataMgr.GetConfigValue("Guild_Join_ClearTime")).ToLocalTime();
			if(before > now)
			{
				TimeSpan val = before.Subtract(now);
				StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5531).desc, val.Hours + ":" + val.Minutes)));
				return;
			}

			// Join mode sent to the server: the deny toggle takes priority and gives 2; otherwise
			// the selected button gives 0 or 1.
			byte Join_protocol = 0;
			if(DenyBtn.value == true)
			{
				Join_protocol = 2;
			}
			else if(ToggleIdx == 0)
			{
				Join_protocol = 0;
			}
			else
			{
				Join_protocol = 1;
			}

			// A nonzero join_guild_gsn together with guild_position 0 is treated as an application
			// still waiting, and it blocks creation.
			if(Immortal<NetData>.instance.userInfo.join_guild_gsn != 0 && Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 0)
			{
				StartCoroutine(UIHelper.ErrPopup("가입 신청 대기 중."));
				return;
			}

			Singleton<WebSender>.instance.P_GUILD_MAKE(GuildName.value, Join_protocol, LvCount, string.Empty, string.Empty, (response) => {
				if((string) response["ecode"] != "0")
				{
					return ;
				}
				parentPanel.Close();
				// Guild info is reloaded before MyGuildPanel opens, and this inner callback does
				// not check ecode.
				Singleton<WebSender>.instance.P_GUILD_INFO((response2) =>
				{
					UIMgr.Open("Guild/MyGuildPanel");
				});
			});
		};
	}
	
	void Update()
	{
		// Checked every frame: the name hint hides while the input is focused or holds text, and
		// shows again once both are false.
		if(GuildNameTitleLbl.gameObject.activeSelf)
		{
			if(GuildName.isSelected || GuildName.value.Length > 0)
			{
				GuildNameTitleLbl.gameObject.SetActive(false);
			}
		}
		else if(GuildNameTitleLbl.gameObject.activeSelf == false && !GuildName.isSelected && GuildName.value.Length == 0)
		{
				GuildNameTitleLbl.gameObject.SetActive(true);
		}
	}
	
	private void CheckButtonClk(int idx)
	{
		ToggleIdx = idx;
		CheckObj[0].gameObject.SetActive(false);
		CheckObj[1].gameObject.SetActive(false);
		// Both marks are cleared first so exactly one stays on; idx must be 0 or 1.
		CheckObj[idx].gameObject.SetActive(true);
	}
	
	public override void ShowList (int type, params object[] args)
	{
		GuildName.value = string.Empty;
		guildmakelv = LvCount = (ushort)LowDataMgr.GetConfigValue("Guild_Make_Level");
		GuildJoinLvLbl.text = LvCount.ToString();

		uint gold = (uint)LowDataMgr.GetConfigValue("Guild_Make_Gold");
		if(gold > Immortal<NetData>.instance.Gold)
		{
			GoldCostLbl.text = "[ff0000]" + gold.ToString() + "[-]";
		}
		else
		{
			GoldCostLbl.text = gold.ToString();
		}

		if(GuildName.value == string.Empty)
		{
			// The name was cleared just above, so this branch runs, and Create stays disabled
			// until OnChange sees text.
			CreateBtn.SetState(UIButtonColor.State.Disabled, true);
			CreateBtn.GetComponent<BoxCollider>().enabled = false;
		}	
	}

	/// <summary>
	/// Enables Create when the name holds any text and disables it when the name is empty.
	/// </summary>
	public void OnChange()
	{
		if(GuildName.value == string.Empty)
		{
			CreateBtn.SetState(UIButtonColor.State.Disabled, true);
			CreateBtn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			CreateBtn.SetState(UIButtonColor.State.Normal, true);
			CreateBtn.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
