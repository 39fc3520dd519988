/*
 * Renders one floor slot of the tower list. Init takes a floor record and asks the network data
 * whether the floor is cleared. It dims and marks locked floors, gives the floor after the last
 * recorded one its own label backing, and then fills in the first-clear reward preview. SetSelect
 * toggles the highlight but refuses on locked slots, and clicks are passed on through callBack,
 * which the owning list assigns after each Init. Slots are reused by paging, so Init and
 * SetFirstReward reset their icons and labels before showing the current floor's values.
 */
using UnityEngine;

public class InfiniteTopContent : SlotBase
{
	public enum eTopContentState
	{
		None = 0,
		Clear,
		Ready
	};
	public UILabel floorLbl;
	public UILabel firstRewardCntLbl;
	public UILabel LvLbl;
	public UISprite selectSprite;
	public UISprite LockSprite;
	public UISprite charIcon;
	public UISprite itemIcon;
	public UISprite equipIcon;
	public UISprite ClearIcon;
	public UISprite GradeIcon;

	public eTopContentState curState = eTopContentState.None;

	/// <summary>
	/// Set by Init from the first argument; the list reads its id to track which floor is selected.
	/// </summary>
	public InfiniteLowData.DataInfo InfiniteInfo = null;
	/// <summary>
	/// Invoked with this slot's GameObject on click. The listener reads the field at click time, so
	/// it can be assigned after Init, and a null value makes clicks do nothing.
	/// </summary>
	public System.Action<GameObject> callBack = null;
	/// <summary>
	/// Negation of the clear check for this floor; SetSelect and the list's click handler both
	/// refuse to select a slot while it is true.
	/// </summary>
	public bool Lock;

	public override void Init(params object[] _baseData)
	{
		// The first argument must be an InfiniteLowData.DataInfo; any other type leaves
		// InfiniteInfo null and the field reads below fail.
		InfiniteInfo = _baseData[0] as InfiniteLowData.DataInfo;

		// Assigning onClick rather than adding to it keeps a reused slot from collecting one
		// handler per Init.
		UIEventListener.Get(this.gameObject).onClick = (go) =>
		{
			if( callBack != null)
			{
				callBack(this.gameObject);
			}
		};

		floorLbl.text = InfiniteInfo.level.ToString() + "층";
		Lock = !Immortal<NetData>.instance.CheckInfiniteClearStage((ushort)InfiniteInfo.level, InfiniteInfo.mapLevel);
		LockSprite.gameObject.SetActive(Lock);
		selectSprite.gameObject.SetActive(false);
		// Hidden by default; only the cleared branch below turns it back on.
		ClearIcon.gameObject.SetActive(false);

		if(Lock)
		{
			// Color32(60,60,60,255) multiplies the floor texture to about a quarter of its
			// brightness. The else branch must reset it to white because slots are reused.
			transform.FindChild("skin").transform.FindChild("Floor").GetComponent<UITexture>().color = new Color32(60, 60, 60, 255);
        }
		else
		{
            transform.FindChild("skin").transform.FindChild("Floor").GetComponent<UITexture>().color = Color.white;
        }

        // The floor right after the last one recorded for this map level gets its own backing and
        // no clear icon, whatever Lock says. For example, with LastFloor 7, floor 8 takes this
        // branch.
        if ((ushort)InfiniteInfo.level == (Immortal<NetData>.instance.LastFloor(InfiniteInfo.mapLevel) + 1))
		{
			floorLbl.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_d_04";
		}
		else
		{
			if(Lock)
			{
				floorLbl.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_d_12"; // 판 잠금
			}
			else
			{
				ClearIcon.gameObject.SetActive(true);
				floorLbl.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_d_10"; //판 클리어
			}
		}

		#region 1. 층보상

		SetFirstReward();
		#endregion
	}	

	/// <summary>
	/// Shows or hides the highlight. A locked slot never highlights: a request to select it shows a
	/// toast instead, and a request to deselect it does nothing.
	/// </summary>
	public void SetSelect(bool select)
	{
		if(Lock)
		{
			if (select)
				Immortal<UIMgr>.instance.OpenToastPanel("아직 잠겨있습니다");
			return;
		}

		selectSprite.gameObject.SetActive(select);
	}

	void SetFirstReward()
	{
		// The preview comes from the mail record linked by firstRewardMailIdx; a null record
		// leaves every reward widget hidden and blank.
		MailLowData.DataInfo mailInfo = LowDataMgr.GetMailData(InfiniteInfo.firstRewardMailIdx);

		// Reset all widgets first, since a reused slot may still show the previous floor's reward.
		charIcon.gameObject.SetActive(false);
		itemIcon.gameObject.SetActive(false);
		equipIcon.gameObject.SetActive(false);
		LvLbl.text = string.Empty;
		GradeIcon.gameObject.SetActive(false);
		firstRewardCntLbl.text = string.Empty;

		ItemLowData.DataInfo info = null;
		if (mailInfo != null)
		{
			// rewardType chooses the widget: 1 and 8 use the unit icon, 2 the equipment icon, and
			// the other listed types the generic item icon. Types not listed show nothing.
			switch (mailInfo.rewardType)
			{
				case 1:
				case 8:
					UnitLowData.GradeInfo unitInfo = LowDataMgr.GetUnitGradeInfo(mailInfo.itemLink, 0);
					if(unitInfo != null)
					{
						charIcon.gameObject.SetActive(true);
						Immortal<AtlasMgr>.instance.SetUnitTex(charIcon, LowDataMgr.GetUnitResourceData(unitInfo.resource).icon);
						// The count label is written only for a positive value, so zero leaves it
						// empty. For example, value 3 gives the unit title, then 3, then the count
						// suffix.
						if (0 < mailInfo.value)
						{
							firstRewardCntLbl.text = string.Format("{0} {1}개", LowDataMgr.GetLocale((uint)unitInfo.stringId).title, (uint)mailInfo.value);
						}
						// Type 8 also shows Max and a star sprite named from the mail grade, with
						// _g appended when the unit's awaken value is non-zero. For example, grade
						// 5 gives n_star_5 or n_star_5_g.
						if (mailInfo.rewardType == 8)
						{
							LvLbl.text = "Max";
							GradeIcon.gameObject.SetActive(true);
							if(unitInfo.awaken == 0)
								GradeIcon.spriteName = "n_star_" + mailInfo.grade;
							else
								GradeIcon.spriteName = "n_star_" + mailInfo.grade + "_g";
							// MakePixelPerfect resizes to the sprite's native size, then the 0.9
							// scale shrinks it slightly.
							GradeIcon.MakePixelPerfect();
							GradeIcon.transform.localScale = Vector3.one * 0.9f;
						}
					}
					break;
				case 2:
					// Equipment icons skip MakePixelPerfect, so they keep the widget's existing
					// size.
					EquipmentLowData.DataInfo equipInfo = LowDataMgr.GetEquipmentData(mailInfo.itemLink);
					if (equipInfo != null)
					{
						equipIcon.gameObject.SetActive(true);
						equipIcon.spriteName = equipInfo.icon;
						
						if (0 < mailInfo.value)
						{
							firstRewardCntLbl.text = string.Format("{0} {1}개", LowDataMgr.GetLocale((uint)equipInfo.stringId).title, (uint)mailInfo.value);
						}
					}
					break;
				case 3:
					// Types 3 to 6 and 10 to 12 use fixed sprites and fixed label words instead of
					// table lookups; each resets the scale to one because the same item icon is
					// shared across cases.
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "n_icon_gold";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					if (0 < mailInfo.value)
					{
						firstRewardCntLbl.text = string.Format("{0} {1}개", "골드", (uint)mailInfo.value);
					}					
					break;
				case 4:
				case 5:
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "n_icon_ruby";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					if (0 < mailInfo.value)
					{
						firstRewardCntLbl.text = string.Format("{0} {1}개", "루비", (uint)mailInfo.value);
					}
					break;
				case 6:
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "n_redjewel";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					if (0 < mailInfo.value)
					{
						firstRewardCntLbl.text = string.Format("{0} {1}개", "하트", (uint)mailInfo.value);
					}
					break;
				case 7:
					// Types 7 and 9 run the same item-table lookup; a missing item leaves the slot
					// with no reward icon.
					info = LowDataMgr.GetItemLowdata(mailInfo.itemLink);
					if (info != null)
					{
						itemIcon.gameObject.SetActive(true);
						itemIcon.spriteName = info.icon;
						itemIcon.MakePixelPerfect();
						itemIcon.transform.localScale = Vector3.one;
						if (0 < mailInfo.value)
						{
							firstRewardCntLbl.text = string.Format("{0} {1}개", LowDataMgr.GetLocale((uint)info.stringId).title, (uint)mailInfo.value);
						}
					}
					break;
				case 9:
					info = LowDataMgr.GetItemLowdata(mailInfo.itemLink);
					if (info != null)
					{
						itemIcon.gameObject.SetActive(true);
						itemIcon.spriteName = info.icon;
						itemIcon.MakePixelPerfect();
						itemIcon.transform.localScale = Vector3.one;
						if (0 < mailInfo.value)
						{
							firstRewardCntLbl.text = string.Format("{0} {1}개", LowDataMgr.GetLocale((uint)info.stringId).title, (uint)mailInfo.value);
						}
					}
					break;
				case 10:
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "n_energy";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					if (0 < mailInfo.value)
					{
						firstRewardCntLbl.text = string.Format("{0} {1}개", "에너지", (uint)mailInfo.value);
					}
					break;
				case 11:
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "n_icon_pvp_01";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					if (0 < mailInfo.value)
					{
						firstRewardCntLbl.text = string.Format("{0} {1}개", "검", (uint)mailInfo.value);
					}
					break;
				case 12:
					// Type 12 sets no count label, so only the icon appears whatever the value.
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = "icon_item_water";
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one;
					break;
			}
		}
	}
}
