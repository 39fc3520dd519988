/*
 * Guild board popup that either shows a post (Read) or composes a new one (Write), chosen by
 * parameters[0] in LateInit. Read mode also takes the post and a refresh callback, while Write
 * mode takes only the callback. Delete and Register send their request and, when ecode is "0", run
 * the callback and close the panel. LateInit toggles the Read, Write and Master sub-panels so that
 * exactly one is visible when it finishes.
 */
using UnityEngine;
using System;

public class GuildBoardRwPanel : UIBasePanel
{
	public enum eBoardType
	{
		Read,
		Write
	};

	/// <summary>
	/// Set in LateInit; the close-style buttons read it to decide whether to start the discard
	/// confirmation popup.
	/// </summary>
	private eBoardType curType;
	
	public UILabel MainTitleLbl;		//메인타이틀
	public UILabel TitleFixLbl;			//타이틀
	public UILabel ContentFixLbl;		//내용
	public UILabel TitleLbl;
	public UILabel ContentLbl;
	public UILabel WriterLbl;
	public UILabel DateLbl;

	public UIInput TitleInput;
	public UIInput ContentInput;

	public UIButton RegisterBtn;
	public UIButton CancelBtn;
	public UIButton CloseBtn;
	public UIButton ConfirmBtn;
	public UIButton MasterConfirm;
	public UIButton DeleteBtn;
	public Transform Write;
	public Transform Read;
	public Transform Master;

	/// <summary>
	/// Assigned only in Read mode; Delete checks it for null before sending anything.
	/// </summary>
	private NetData.UnitBoardInfo board;
	/// <summary>
	/// Refresh action supplied by the opener, read from index 2 in Read mode and index 1 in Write
	/// mode; it may be null.
	/// </summary>
	private System.Action CallBack;
	
	public override void Init ()
	{
		base.Init ();

		MainTitleLbl.text = LowDataMgr.GetLocale (5580).title;
		TitleFixLbl.text = LowDataMgr.GetLocale (5608).title;
		ContentFixLbl.text = LowDataMgr.GetLocale (5609).title;

		UIBasePanel.Find<UILabel> (RegisterBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5581).title;
		UIBasePanel.Find<UILabel> (CancelBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5521).title;
		UIBasePanel.Find<UILabel> (ConfirmBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5613).title;
		UIBasePanel.Find<UILabel> (MasterConfirm.transform, "Lbl").text = LowDataMgr.GetLocale (5613).title;
		UIBasePanel.Find<UILabel> (DeleteBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5554).title;

		// In Write mode a confirmation popup is started with Close as its callback, and Close is
		// also called directly afterwards in every mode. Cancel, Close and Confirm below follow
		// the same flow.
		UIEventListener.Get (MasterConfirm.gameObject).onClick = (GameObject sender) => {
			if(curType == eBoardType.Write)
			{
				// 확인 팝업
				StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5603).desc, () => 
				{
					Close();
				}));
			}
			
			Close();
		};

		UIEventListener.Get (DeleteBtn.gameObject).onClick = (GameObject sender) => {
			// The server call happens only inside the confirmation popup's callback, so deletion
			// waits for that popup.
			StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5602).desc, () =>
			{
				if(board != null)
				{
					Singleton<WebSender>.instance.P_GUILD_BOARD_DELETE(board.board_pc_gsn, (response) => {
						if((string)response["ecode"] != "0")
						{
							return ;
						}

						if(CallBack != null)
							CallBack();

						Close();
					});
				}
			}));

		};
		
		UIEventListener.Get(RegisterBtn.gameObject).onClick = (GameObject sender) => 
        {
			// An empty title or empty content shows an error and stops before any request; text
			// made only of whitespace still passes.
			if (TitleInput.value == string.Empty)
			{
				StartCoroutine(UIHelper.ErrPopup (LowDataMgr.GetLocale (5606).desc));
				return ;
			}

			if (ContentInput.value == string.Empty)
			{
				StartCoroutine(UIHelper.ErrPopup (LowDataMgr.GetLocale (5607).desc));
				return ;
			}

			Singleton<WebSender>.instance.P_GUILD_BOARD_INSERT(TitleInput.value, ContentInput.value, (response) => {
				if((string)response["ecode"] != "0")
				{
					return ;
				}

				if(CallBack != null)
					CallBack();

				Close();
			});
		};
		
		UIEventListener.Get(CancelBtn.gameObject).onClick = (GameObject sender) => {
			if(curType == eBoardType.Write)
			{
				// 확인 팝업
				StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5603).desc, () => 
				{
					Close();
				}));
			}
			
			Close();
		};
		
		UIEventListener.Get(CloseBtn.gameObject).onClick = (GameObject sender) => {
			if(curType == eBoardType.Write)
			{
				// 확인 팝업
				StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5603).desc, () => 
				{
					Close();
				}));
			}
			
			Close();
		};
		
		UIEventListener.Get (ConfirmBtn.gameObject).onClick = (GameObject sender) => {

			if(curType == eBoardType.Write)
			{
				// 확인 팝업
				StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5603).desc, () => 
				{
					Close();
				}));
			}
			
			Close();
		};

	}

	public override void LateInit ()
	{
		base.LateInit ();
		
		// parameters[0] is unboxed as int and then cast, so 0 selects Read and 1 selects Write.
		curType = (eBoardType)(int)parameters [0];

		// These are the initial visibility settings; in Read mode they are overwritten below once
		// the viewer's rights are known.
		Read.gameObject.SetActive(curType == eBoardType.Read);
		Master.gameObject.SetActive(curType != eBoardType.Write);
		Write.gameObject.SetActive(curType == eBoardType.Write);
		
		if(curType == eBoardType.Read)
		{
			board = parameters[1] as NetData.UnitBoardInfo;
			CallBack = parameters[2] as System.Action;
			
			MainTitleLbl.text = LowDataMgr.GetLocale(5612).title;
			
			WriterLbl.text = string.Format(LowDataMgr.GetLocale(5610).title, board.nickname);
			// The stored timestamp is divided by 1000 before conversion, so 5000 becomes 5.
			DateTime date = UIMgr.UnixTimeToDateTime(board.write_dt/1000);
			// The parts are joined without zero padding, so 9:05:03 on the 7th of March shows as a
			// year followed by -3-7 and then 9:5:3.
			DateLbl.text = string.Format(LowDataMgr.GetLocale(5611).title, string.Empty 
			                             + date.Year + "-" 
			                             + date.Month + "-" 
			                             + date.Day + "\n" 
			                             + date.Hour + ":" 
			                             + date.Minute + ":" 
			                             + date.Second);
			
			TitleInput.value = board.title;
			ContentInput.value = board.comment;
			
			// Disabling the colliders keeps the filled inputs from taking focus, which makes them
			// read-only.
			TitleInput.GetComponent<BoxCollider>().enabled = false;
			ContentInput.GetComponent<BoxCollider>().enabled = false;

			// Guild positions 1 and 2, and the post's own author, get the Master sub-panel;
			// everyone else gets the Read sub-panel.
			if(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 1
			   || Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 2
			   || board.is_me)
			{
				// 길드마스터는 메인타이틀
				Read.gameObject.SetActive(false);
				Write.gameObject.SetActive(false);
				Master.gameObject.SetActive(true);
			}
			else
			{
				// 길드 멤버는 읽기 창 
				Master.gameObject.SetActive(false);
				Write.gameObject.SetActive(false);
				Read.gameObject.SetActive(true);
			}
		}
		else
		{
			CallBack = parameters[1] as System.Action;

			MainTitleLbl.text = LowDataMgr.GetLocale(5580).title;

			WriterLbl.text = string.Empty;
			DateLbl.text = string.Empty;

			// The placeholder is set only while a field is empty, and any text already in the
			// field is left as it is.
			if (TitleInput.value == string.Empty)
			{
				TitleInput.defaultText = LowDataMgr.GetLocale (5604).desc;
			}

			if (ContentInput.value == string.Empty)
			{
				ContentInput.defaultText = LowDataMgr.GetLocale (5605).desc;
			}

			TitleInput.GetComponent<BoxCollider>().enabled = true;
			ContentInput.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public void TitleOnChange()
	{
		// Strips every newline so the title stays on a single line; the IndexOf check skips
		// reassigning when there is none.
		if(TitleInput.value.Length > 0)
		{
			int match = TitleInput.value.IndexOf("\n");
			if(match > -1)
			{
				TitleInput.value = TitleInput.value.Replace("\n", string.Empty);
			}
		}
	}

	public void ContentOnChange()
	{

	}

	public void ContentOnSubmit()
	{

	}

}
