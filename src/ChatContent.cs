/*
 * Renders one chat entry in a slot, choosing between two layouts by the entry's type. Normal,
 * notice, system and guild chat use a nickname-plus-message line. Item and unit announcements use
 * a system line built from a lead message, a name label, a grade sprite and label, and a trailing
 * message. Init stores the entry and shows or hides Center before handing off to SlotBase.
 * FillSlot calls RootControl to toggle the two layouts, sets texts and colours, and starts a
 * coroutine that places the labels side by side from their widths; clicks on the name or item
 * label open a profile or detail panel from the same stored entry.
 */
using UnityEngine;
using System.Collections;

public class ChatContent : SlotBase 
{
	public GameObject Center;
	public UILabel ChatNickLbl;	
	public UILabel ChatMsgLbl;

	/// <summary>
	/// Entry shown by this slot; only Init sets it, and FillSlot and both click handlers read it.
	/// When it is null, FillSlot draws nothing.
	/// </summary>
	ChatData.ChatDataInfo chatinfo = null;

	/// <summary>
	/// Parent of the system-line labels; RootControl shows it only for item and unit announcement
	/// types.
	/// </summary>
	public Transform SystemRoot;
	public UILabel Msg1Lbl;	
	public UILabel ItemNameLbl;
	public UILabel GradeLbl;
	public UILabel Msg2Lbl;
	public UISprite GradeImg;
	public UISprite RankMark;
	/// <summary>
	/// Tinted with Msg1Lbl's colour on each announcement fill; the loops touch every element, so
	/// both entries must be assigned.
	/// </summary>
	public UISprite[] underline = new UISprite[2];
	/// <summary>
	/// An empty or null argument list hides Center and leaves chatinfo as it was; otherwise Center
	/// is shown and chatinfo takes the first argument as ChatDataInfo, becoming null if that
	/// argument is of another type. Base Init runs in both cases.
	/// </summary>
	public override void Init(params object[] _baseData)
	{
		if(_baseData == null || _baseData.Length == 0)
		{
			if(Center != null)
			{
				Center.SetActive(false);
			}
		}
		else
		{
			if(Center != null)
			{
				Center.SetActive(true);
			}
			chatinfo = _baseData[0] as ChatData.ChatDataInfo;
		}

		base.Init(_baseData);
	}

	protected override void InitControls ()
	{
		base.InitControls ();

		// The item label opens item or unit details, while both the nickname and the lead system
		// message open the sender's profile panel.
		UIEventListener.Get(ItemNameLbl.gameObject).onClick = OnClickItemView;
		UIEventListener.Get(ChatNickLbl.gameObject).onClick = OnClickNormalChat;
		UIEventListener.Get(Msg1Lbl.gameObject).onClick = OnClickNormalChat;
	}

	public override void FillSlot ()
	{
		base.FillSlot ();
		// Returns early when there is no entry or the slot is inactive in the hierarchy, since the
		// layout coroutines below cannot be started on an inactive object.
		if(chatinfo == null)
		{
			return;
		}

		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		// Re-shown on every fill because an earlier enchant fill of this slot may have hidden it
		// through SetSystemPos(false).
		GradeImg.gameObject.SetActive(true);
		// The stored int is cast to ChatType; a value matching no branch below leaves visibility
		// unchanged in RootControl, and only the rank mark step runs.
		ChatType _type = (ChatType)chatinfo.type;

		RootControl(_type);
		if(_type == ChatType.Normal)
		{
			// The underline marks the nickname as clickable; it is hidden for the local player's
			// own messages, recognised by userkey matching the chat connection's key.
			UnityEngine.Transform under = ChatNickLbl.transform.FindChild ("underline");
			if (under != null) 
			{
				under.gameObject.SetActive(true);
				if(chatinfo.userkey == Immortal<NetData>.instance.ChatConnectionInfo.chatkey)
				{
					under.gameObject.SetActive(false);
				}
			}

			// Own messages and other players' messages differ only in colour; the nickname is
			// wrapped in brackets in both cases.
			if(chatinfo.userkey == Immortal<NetData>.instance.ChatConnectionInfo.chatkey)
			{
				ChatNickLbl.text = "["+chatinfo.nickname+"]";						
				ChatNickLbl.color = new Color32(0x00,0xF9,0xF0,0xFF);

				ChatMsgLbl.text = ""+chatinfo.msg;
				ChatMsgLbl.color = new Color32(0x00,0xF9,0xF0,0xFF);
			}
			else
			{
				ChatNickLbl.text = "["+chatinfo.nickname+"]";						
				ChatNickLbl.color = new Color32(0xFF,0xFF,0xFF,0xFF);

				ChatMsgLbl.text = ""+chatinfo.msg;
				ChatMsgLbl.color = new Color32(0xFF,0xFF,0xFF,0xFF);
			}

			// Started after the texts are set, so ChatNickLbl.width reflects the new nickname.
			StartCoroutine(SetChatPos());
		}
		else if(_type == ChatType.Notice)
		{
			// 운영자의 공지는 닉네임 출력하지 않음.
			ChatNickLbl.text = "";
			// With the nickname emptied, SetChatPos places the message at the nickname's position
			// plus the width of an empty label.
			ChatMsgLbl.text = ""+chatinfo.msg;
			ChatMsgLbl.color = new Color(0f,1f,0f,1f);

			UnityEngine.Transform under = ChatNickLbl.transform.FindChild ("underline");
			if (under != null) 
			{
				under.gameObject.SetActive(false);
			}

			StartCoroutine(SetChatPos());
		}
		else if(_type == ChatType.System)
		{
			// 시스템의 공지는 닉네임 출력하지 않음.
			ChatNickLbl.text = "";
			ChatMsgLbl.text = ""+chatinfo.msg;
			ChatMsgLbl.color = new Color(1f,0xE4 / (float)0xFF, 0f, 1f);

			UnityEngine.Transform under = ChatNickLbl.transform.FindChild ("underline");
			if (under != null) 
			{
				under.gameObject.SetActive(false);
			}

			StartCoroutine(SetChatPos());
		}
		else if(_type == ChatType.Guild)
		{
			UnityEngine.Transform under = ChatNickLbl.transform.FindChild ("underline");
			if (under != null) 
			{
				under.gameObject.SetActive(true);
				// Guild entries compare against the guild chat connection's key, not the normal
				// chat key.
				if(chatinfo.userkey == Immortal<NetData>.instance.GuildChatConnectionInfo.chatkey)
				{
					under.gameObject.SetActive(false);
				}
			}

			// 점령 알림 처리로 인해 아래와 같은 예외 처리가 추가됨.
			if( chatinfo.guildsubtype == (int)EGuildChatSubType.OCCUPATION )
			{
				// Occupation notices replace the nickname with fixed text and prefix the message
				// with a space.
				ChatNickLbl.text = "[점령알림]";										
				ChatNickLbl.color = new Color32(0xFF,0x5A,0x14,0xFF);
				
				ChatMsgLbl.text = " "+chatinfo.msg;
				ChatMsgLbl.color = new Color32(0xFF,0x5A,0x14,0xFF);
			}
			else
			if(chatinfo.userkey == Immortal<NetData>.instance.GuildChatConnectionInfo.chatkey)
			{
				ChatNickLbl.text = "["+chatinfo.nickname+"]";						
				ChatNickLbl.color = new Color32(0x00,0xAE,0xFF,0xFF);
				
				ChatMsgLbl.text = ""+chatinfo.msg;
				ChatMsgLbl.color = new Color32(0x00,0xAE,0xFF,0xFF);
			}
			else
			{
				ChatNickLbl.text = "["+chatinfo.nickname+"]";		
				ChatNickLbl.color = new Color32(0x00,0xAE,0xFF,0xFF);
				
				ChatMsgLbl.text = ""+chatinfo.msg;
				ChatMsgLbl.color = new Color32(0x00,0xAE,0xFF,0xFF);
			}

			StartCoroutine(SetChatPos());
		}
		else if(_type == ChatType.GetItem)
		{
			// Announcement entries without itemData stop here with their texts untouched.
			if(chatinfo.itemData == null)
			{
				return;
			}

			// Locale entry 6008 is used as a format string, with the bracketed nickname as its
			// only argument.
			Msg1Lbl.text = string.Format(LowDataMgr.GetLocale(6008).title, "["+chatinfo.nickname+"]");
			Msg1Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);

			Msg2Lbl.text = LowDataMgr.GetLocale(6009).title;
			Msg2Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);

			ItemNameLbl.text = UIHelper.MakeItemNameforChat(chatinfo.itemData);			
			GradeLbl.text = "x" + chatinfo.itemData.star_grade;

			// Only the three grades listed get a colour; any other grade keeps the colours from an
			// earlier fill.
			if(chatinfo.itemData.star_grade == STAR_GRADE.LEGENDARY)
			{
				ItemNameLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
			}
			else if(chatinfo.itemData.star_grade == STAR_GRADE.UNIQUE)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
			}
			else if(chatinfo.itemData.star_grade == STAR_GRADE.GREAT)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
			}

			for(int i = 0 ; i < underline.Length ; ++i)
			{
				underline[i].color = Msg1Lbl.color;
			}

			// SetSystemPos chains each label's position from the previous one's width. For
			// example, Msg1Lbl at x 0 with width 120 puts ItemNameLbl at x 122; if ItemNameLbl is
			// 80 wide, the grade image goes to x 202.
			StartCoroutine(SetSystemPos());	
		}
		else if(_type == ChatType.EnchantItem)
		{
			if(chatinfo.itemData == null)
			{
				return;
			}

			Msg1Lbl.text = string.Format(LowDataMgr.GetLocale(6008).title, "["+chatinfo.nickname+"]");
			Msg1Lbl.color = new Color32(0x85,0xE8,0xED,0xFF);
			
			ItemNameLbl.text = UIHelper.MakeItemNameforChat(chatinfo.itemData);
			// The 2x2 GradeImg and empty GradeLbl make the chain in SetSystemPos advance only
			// slightly past the item name. Passing false skips MakePixelPerfect, which would
			// restore the sprite's native size, and hides the image.
			GradeImg.width = 2;
			GradeImg.height = 2;
			GradeLbl.text = "";

			Msg2Lbl.text = LowDataMgr.GetLocale(6011).title;
			Msg2Lbl.color = new Color32(0x85,0xE8,0xED,0xFF);

			for(int i = 0 ; i < underline.Length ; ++i)
			{
				underline[i].color = Msg1Lbl.color;
			}

			StartCoroutine(SetSystemPos(false));		
		}
		else if(_type == ChatType.GetUnit)
		{
			if(chatinfo.unitData == null)
			{
				return;
			}

			// The unit's display name comes from the grade data's string id, looked up by unit id,
			// star grade and awaken type.
			UnitLowData.GradeInfo gradeData = LowDataMgr.GetUnitGradeData(chatinfo.unitData.pc_id, chatinfo.unitData.star_grade, chatinfo.unitData.pc_awaken_type);

			Msg1Lbl.text = string.Format(LowDataMgr.GetLocale(6008).title, "["+chatinfo.nickname+"]");
			Msg1Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);

			Msg2Lbl.text = LowDataMgr.GetLocale(6009).title;
			Msg2Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);

			ItemNameLbl.text = LowDataMgr.GetLocale(gradeData.stringId).title;			
			GradeLbl.text = "x" + chatinfo.unitData.star_grade;

			if(chatinfo.unitData.star_grade == STAR_GRADE.LEGENDARY)
			{
				ItemNameLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
			}
			else if(chatinfo.unitData.star_grade == STAR_GRADE.UNIQUE)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
			}
			else if(chatinfo.unitData.star_grade == STAR_GRADE.GREAT)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
			}

			for(int i = 0 ; i < underline.Length ; ++i)
			{
				underline[i].color = Msg1Lbl.color;
			}

			StartCoroutine(SetSystemPos());	
		}
		else if( _type == ChatType.EvolutionUnit || _type == ChatType.ComposeUnit ||
		        		 _type == ChatType.PuzzleEventUnit || _type == ChatType.AwakenUnit)
		{
			if(chatinfo.unitData == null)
			{
				return;
			}
			
			UnitLowData.GradeInfo gradeData = LowDataMgr.GetUnitGradeData(chatinfo.unitData.pc_id, chatinfo.unitData.star_grade, chatinfo.unitData.pc_awaken_type);
			
			Msg1Lbl.text = string.Format(LowDataMgr.GetLocale(6008).title, "["+chatinfo.nickname+"]");
			Msg1Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);
			
			// The four unit result types share one layout and differ only in the trailing message:
			// evolution uses a locale entry, and the other three use hard-coded text.
			if(_type == ChatType.EvolutionUnit)
			{
				Msg2Lbl.text = LowDataMgr.GetLocale(6010).title;
			}
			else if(_type == ChatType.ComposeUnit)
			{
				Msg2Lbl.text = "합성에 성공 하셨습니다.";
			}
			else if(_type == ChatType.AwakenUnit)
			{
				Msg2Lbl.text = "각성에 성공 하셨습니다.";
			}
			else if(_type == ChatType.PuzzleEventUnit)
			{
				Msg2Lbl.text = "이벤트 영웅 소환에 성공 하셨습니다.";
			}

			Msg2Lbl.color = new Color32(0xFF,0x72,0x00,0xFF);
			
			ItemNameLbl.text = LowDataMgr.GetLocale(gradeData.stringId).title;			
			GradeLbl.text = "x" + chatinfo.unitData.star_grade;
			
			if(chatinfo.unitData.star_grade == STAR_GRADE.LEGENDARY)
			{
				ItemNameLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0x00, 0xD2, 0xFF);
			}
			else if(chatinfo.unitData.star_grade == STAR_GRADE.UNIQUE)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xE4, 0x00, 0xFF);
			}
			else if(chatinfo.unitData.star_grade == STAR_GRADE.GREAT)
			{
				ItemNameLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
				GradeLbl.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
			}

			for(int i = 0 ; i < underline.Length ; ++i)
			{
				underline[i].color = Msg1Lbl.color;
			}

			StartCoroutine(SetSystemPos());	
		}

		// 명예 계급
		if(RankMark != null)
		{
			// Hidden for notices, system messages and guild entries of any subtype other than
			// NORMAL; every other type shows the icon for my_rank.
			if( chatinfo.type == (int)ChatType.Notice ||
				chatinfo.type == (int)ChatType.System ||
				( chatinfo.type == (int)ChatType.Guild && chatinfo.guildsubtype != (int)EGuildChatSubType.NORMAL )
			  )
			{
				RankMark.gameObject.SetActive(false);
			}
			else
			{
				RankMark.gameObject.SetActive(true);
				
				RankMark.spriteName = LowDataMgr.getPvpHonorGradeIcon(chatinfo.my_rank);
				RankMark.MakePixelPerfect();
				// Scale is set after MakePixelPerfect, so the size that call picks is then reduced
				// to 40%.
				RankMark.transform.localScale = Vector3.one * 0.4f;
			}
		}
	}

	/// <summary>
	/// Switches between the two layouts: chat types show the nickname and message labels and hide
	/// SystemRoot, while announcement types do the reverse. An unlisted type changes nothing.
	/// </summary>
	void RootControl(ChatType type)
	{
		if(type == ChatType.Normal)
		{
			SystemRoot.gameObject.SetActive(false);
			ChatMsgLbl.gameObject.SetActive(true);
			ChatNickLbl.gameObject.SetActive(true);
		}
		else if(type == ChatType.Notice)
		{
			SystemRoot.gameObject.SetActive(false);
			ChatMsgLbl.gameObject.SetActive(true);
			ChatNickLbl.gameObject.SetActive(true);
		}
		else if(type == ChatType.Guild)
		{
			SystemRoot.gameObject.SetActive(false);
			ChatMsgLbl.gameObject.SetActive(true);
			ChatNickLbl.gameObject.SetActive(true);
		}
		else if(type == ChatType.System)
		{
			SystemRoot.gameObject.SetActive(false);
			ChatMsgLbl.gameObject.SetActive(true);
			ChatNickLbl.gameObject.SetActive(true);
		}
		else if(type == ChatType.EnchantItem)
		{
			SystemRoot.gameObject.SetActive(true);
			ChatMsgLbl.gameObject.SetActive(false);
			ChatNickLbl.gameObject.SetActive(false);
		}
		else if( type == ChatType.EvolutionUnit || 
		        		 type == ChatType.ComposeUnit ||
		        		 type == ChatType.PuzzleEventUnit ||
		        		 type == ChatType.AwakenUnit )
		{
			SystemRoot.gameObject.SetActive(true);
			ChatMsgLbl.gameObject.SetActive(false);
			ChatNickLbl.gameObject.SetActive(false);
		}
		else if(type == ChatType.GetItem)
		{
			SystemRoot.gameObject.SetActive(true);
			ChatMsgLbl.gameObject.SetActive(false);
			ChatNickLbl.gameObject.SetActive(false);
		}
		else if(type == ChatType.GetUnit)
		{
			SystemRoot.gameObject.SetActive(true);
			ChatMsgLbl.gameObject.SetActive(false);
			ChatNickLbl.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Yields one frame first, so the sprite resize and the item-name collider refresh happen on
	/// the next frame.
	/// </summary>
	IEnumerator SetGradePos(UISprite _grade)
	{		
		yield return null;
		
		_grade.MakePixelPerfect();		
		ItemNameLbl.ResizeCollider();
	}

	/// <summary>
	/// All placement runs before the first yield, so the layout is complete when StartCoroutine
	/// returns. bactive also decides whether GradeImg ends visible.
	/// </summary>
	IEnumerator SetSystemPos(bool bactive = true)
	{
		if(bactive)
		{
			GradeImg.MakePixelPerfect();
		}

		// Only Msg1Lbl and ItemNameLbl have a 2-unit gap between them; the later pieces are placed
		// edge to edge.
		Vector3 pos = new Vector3(Msg1Lbl.width+2,0,0);
		ItemNameLbl.transform.localPosition = Msg1Lbl.transform.localPosition + pos;

		pos = new Vector3(ItemNameLbl.width,0,0);		
		GradeImg.transform.localPosition = ItemNameLbl.transform.localPosition + pos;

		pos = new Vector3(GradeImg.width,0,0);
		GradeLbl.transform.localPosition = GradeImg.transform.localPosition + pos;

		pos = new Vector3(GradeLbl.width,0,0);
		Msg2Lbl.transform.localPosition = GradeLbl.transform.localPosition + pos;

		GradeImg.gameObject.SetActive(bactive);	
		

		yield return null;
	}

	/// <summary>
	/// itemData takes precedence over unitData, and a click with neither does nothing. The unit
	/// panel is given a single button with no callback, its background is shown, and NotEquipBtn is
	/// set.
	/// </summary>
	void OnClickItemView(GameObject sender)
	{
		if(chatinfo.itemData != null)
		{
			UIMgr.Open("Forge/ForgeResultPanel", chatinfo.itemData, false);
		}
		else if(chatinfo.unitData != null)
		{
			GameObject unitInfoPanel = UIMgr.Open("UnitInfoPanel", chatinfo.unitData);
			
			UnitInfoPanel _script = unitInfoPanel.GetComponent<UnitInfoPanel>();
			_script.SetOneButtonType("확인", null);
			_script.BackGround.gameObject.SetActive(true);	
			_script.NotEquipBtn = true;						
		}
	}

	/// <summary>
	/// Places the message directly after the nickname: a nickname at x 10 that is 90 wide puts the
	/// message at x 100. The work runs before the yield.
	/// </summary>
	IEnumerator SetChatPos()
	{		
		Vector3 pos = new Vector3(ChatNickLbl.width,0,0);
		ChatMsgLbl.transform.localPosition = ChatNickLbl.transform.localPosition + pos;

		yield return null;
	}

	/// <summary>
	/// Ignores clicks on the player's own messages and on system or notice entries; otherwise it
	/// passes the entry to the profile panel.
	/// </summary>
	void OnClickNormalChat(GameObject sender)
	{
		if (Immortal<NetData>.instance.ChatConnectionInfo.chatkey == chatinfo.userkey)
			return;
		if (chatinfo.type == (int)ChatType.System || chatinfo.type == (int)ChatType.Notice)
			return;

		UIMgr.Open("Chatting/ChattingInfoPanel", chatinfo);
	}
}
