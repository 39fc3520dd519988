/*
 * Fills one row of the mine history list and runs its action button. Setup stores the record and
 * shows the opponent's name and unit icon, the result text, the loot amounts and a win or lose
 * flag. It also decides whether the button reads as revenge or visit. The click handler wired in
 * Start reads the stored record at click time: without revenge it visits the other user, and with
 * revenge it checks the daily mine ticket and asks the server to build a revenge match.
 */
using UnityEngine;

public class QuarryHistoryObject : MonoBehaviour {
	
	public UISprite UnitIcon;
	public UISprite EssenceSprite;
	public UISprite RankIcon;
	
	public UILabel ResultLbl;
	public UILabel NameLabel;
	public UILabel GoldInfoLabel;
	public UILabel RubyInfoLabel;
	public UILabel DiaInfoLabel;

	public UILabel EssenceInfoLabel;
	public UILabel RevengeButtonLabel;

	public GameObject RevengeButton;
	public GameObject Center;

	private NetData.MineHistoryData _HistoryData;
	
	void Start()
	{
		UIEventListener.Get(RevengeButton).onClick = (go) =>
		{
			if (_HistoryData.can_revenge == false)
			{
				UIHelper.FriendVisit(_HistoryData.userkey);
			}
			else 
			{
				NetData.DailyTicket ticket = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Mine);
				// A missing ticket entry counts as zero tickets, and the request is not sent.
				if (ticket == null || ticket.daily_ticket_cnt == 0)
				{
					Immortal<UIMgr>.instance.OpenToastPanel("약탈 티켓이 부족합니다.");
					return;
				}

				Singleton<WebSender>.instance.BUILD_MINE_MATCH(true, _HistoryData.list_mine_loot_gsn, _HistoryData.userkey, json =>
				{
					// Any ecode other than "0" shows a popup and stops before the success flag is
					// read.
					if ((string)json["ecode"] != "0")
					{
						Immortal<UIMgr>.instance.OpenPopup("상대방이 접속중이므로 \n복수할수 없습니다", null);
						return;
					}

					bool Success = json["success"];
					
					if( Success == true )
					{
						// The history panel is closed before QuarryPanel opens in Revenge mode.
						UIMgr.GetUI("QuarryHistoryPanel").GetComponent<UIBasePanel>().Close();

						var v = UIMgr.Open("QuarryPanel", eQuarryType.Revenge);

						v.GetComponent<QuarryPanel>().PlayRefreshDirection();
					}
				});

			}

		};
	}

	public void Setup(NetData.MineHistoryData data)
	{
		_HistoryData = data;

		NameLabel.text = _HistoryData.target_nickname;
		
		UnitLowData.GradeInfo Info = LowDataMgr.GetUnitGradeInfo(_HistoryData.rep_pc_id);
		Immortal<AtlasMgr>.instance.SetUnitTex(UnitIcon, LowDataMgr.GetUnitResourceData(Info.resource).icon);
		
		GoldInfoLabel.text = "0";
		RubyInfoLabel.text = "0";
		DiaInfoLabel.text = "0";
		EssenceInfoLabel.text = "0";

		// A won record can never be revenged, whatever the server sent, so its button falls back
		// to visiting.
		if (_HistoryData.is_win)
		{
			_HistoryData.can_revenge = false;
		}
		
		// The button appears only for Attack_useAI records, which the branch below treats as
		// fights where this player defended.
		RevengeButton.gameObject.SetActive(_HistoryData.attack_type == (byte)MineBattleType.Attack_useAI);
		
		if (_HistoryData.attack_type == (byte)MineBattleType.Attack_useAI)
		{
			//내가 방어로 싸운 경우
			ResultLbl.text = _HistoryData.is_win ? "방어\n성공" : "방어\n실패";
			RevengeButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = _HistoryData.is_win ? "n_btn_d_01" : "n_btn_d_02";
			
			// Loot is shown for a failed defense or a successful attack, and the other outcomes
			// show 0; the essence sprite is set in all four cases. N0 adds group separators, so
			// 1234567 becomes "1,234,567" under an English culture.
			if (_HistoryData.is_win == false)
			{
				GoldInfoLabel.text = _HistoryData.loot_gold_value.ToString("N0");
				RubyInfoLabel.text = _HistoryData.loot_ruby_value.ToString("N0");
				DiaInfoLabel.text = _HistoryData.loot_dia_value.ToString("N0");
				EssenceInfoLabel.text = _HistoryData.loot_essence_value.ToString("N0");

				AssetInfoPanel.SetEssenceSprite(EssenceSprite, _HistoryData.loot_essence_id);
			}
			else
			{
				GoldInfoLabel.text = 0.ToString("N0");
				RubyInfoLabel.text = 0.ToString("N0");
				DiaInfoLabel.text = 0.ToString("N0");
				EssenceInfoLabel.text = 0.ToString("N0");

				AssetInfoPanel.SetEssenceSprite(EssenceSprite, _HistoryData.loot_essence_id);
			}
		}
		else
		{
			//내가 직접 공격으로 싸운 경우
			ResultLbl.text = _HistoryData.is_win ? "공격\n성공" : "공격\n실패";
			
			if (_HistoryData.is_win)
			{
				GoldInfoLabel.text = _HistoryData.loot_gold_value.ToString("N0");
				RubyInfoLabel.text = _HistoryData.loot_ruby_value.ToString("N0");
				DiaInfoLabel.text = _HistoryData.loot_dia_value.ToString("N0");
				EssenceInfoLabel.text = _HistoryData.loot_essence_value.ToString("N0");
				
				AssetInfoPanel.SetEssenceSprite(EssenceSprite, _HistoryData.loot_essence_id);
			}
			else
			{
				GoldInfoLabel.text = 0.ToString("N0");
				RubyInfoLabel.text = 0.ToString("N0");
				DiaInfoLabel.text = 0.ToString("N0");
				EssenceInfoLabel.text = 0.ToString("N0");

				AssetInfoPanel.SetEssenceSprite(EssenceSprite, _HistoryData.loot_essence_id);
			}
		}
		
		// The label is set only on a visible button, and this step must come after the is_win
		// override above so that won records read as visit.
		if (RevengeButton.activeSelf)
		{
			if (_HistoryData.can_revenge)
			{
				RevengeButtonLabel.text = "복수";
			}
			else
			{
				RevengeButtonLabel.text = "방문";
			}
		}
		
		if (_HistoryData.is_win)
		{
			RankIcon.spriteName = "n_icon_flag_win";
		}
		else
		{
			RankIcon.spriteName = "n_icon_flag_lose";
		}
	}

	public void SetAllActive(bool type)
	{
		Center.SetActive(type);
	}
}
