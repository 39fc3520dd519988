/*
 * Edits the player's guild join settings: a join type chosen with toggles and a minimum join level
 * stepped with plus and minus. LateInit loads both from the cached guild data. The steppers keep
 * the level between Guild_Make_Level and the account level count by disabling the button at each
 * end. Confirm sends the settings to the server, writes them into the cached guild data on success
 * and shows the panel again.
 */
using UnityEngine;

public class JoinTermsPanel : UIBasePanel {

	public UIButton CloseBtn;
	public UIButton ConfirmBtn;
	public UILabel TitleLbl;
	public UILabel JoinLvLbl;
	public UILabel JoinTypeLbl;
	public UILabel JoinCountLbl;
	public UIButton PlusBtn;
	public UIButton MinusBtn;
	public GameObject NotClk;

	public UIToggle JoinDenyBtn;
	public UIToggle ImmediatelyJoinBtn;
	public UIToggle JoinAcceptBtn;
	
	/// <summary>
	/// Working copy of the join level; the cached guild data changes only after the server accepts
	/// it in OnClickConfirm.
	/// </summary>
	ushort curJoinLv;

	public override void Init()
	{
		base.Init ();
		TitleLbl.text = LowDataMgr.GetLocale (5552).title;
		JoinLvLbl.text = LowDataMgr.GetLocale (5540).title;
		JoinTypeLbl.text = LowDataMgr.GetLocale (5541).title;

		UIBasePanel.Find<UILabel> (JoinDenyBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5599).title;
		UIBasePanel.Find<UILabel> (ImmediatelyJoinBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5543).title;
		UIBasePanel.Find<UILabel> (JoinAcceptBtn.transform, "Lbl").text = LowDataMgr.GetLocale (5544).title;

		UIEventListener.Get (CloseBtn.gameObject).onClick = (sender) =>
		{
			Close ();
		};	
		
		UIEventListener.Get (ConfirmBtn.gameObject).onClick = OnClickConfirm;
		UIEventListener.Get (JoinDenyBtn.gameObject).onClick = OnClickDeny;
		UIEventListener.Get (PlusBtn.gameObject).onClick = OnClickPlus;
		UIEventListener.Get (MinusBtn.gameObject).onClick = OnClickMinus;
	}
	
	public override void LateInit()
	{
		base.LateInit ();

		NetData.GuildData data = Immortal<NetData>.instance.MyGuildInfoData.guildData;

		curJoinLv = data.join_accept_level;

		NotClk.gameObject.SetActive (false);

		JoinCountLbl.text = curJoinLv.ToString ();

		// join_type 2 checks the deny toggle and shows NotClk, 1 checks accept, and 0 checks
		// immediate join.
		if (data.join_type == 2)
		{
			JoinDenyBtn.value = true;
			NotClk.gameObject.SetActive (true);
		}
		else if (data.join_type == 1)
		{
			JoinAcceptBtn.value = true;
			ImmediatelyJoinBtn.value = false;
		}
		else if (data.join_type == 0)
		{
			JoinAcceptBtn.value = false;
			ImmediatelyJoinBtn.value = true;
		}

		// The highest level is the number of rows in the account experience list.
		uint maxJoinLv = (uint)LowDataMgr.GetAccountExpList ().Count;

		if (curJoinLv == maxJoinLv)
		{
			PlusBtn.SetState (UIButtonColor.State.Disabled, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = false;
		}
		else
		{
			PlusBtn.SetState (UIButtonColor.State.Normal, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = true;
		}

		// Each button is disabled only when the level equals its bound exactly.
		uint minJoinLv = ( uint )LowDataMgr.GetConfigValue( "Guild_Make_Level" );

		if(curJoinLv == minJoinLv)
		{
			MinusBtn.SetState( UIButtonColor.State.Disabled, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			MinusBtn.SetState( UIButtonColor.State.Normal, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void OnClickDeny(GameObject sender)
	{
		// NotClk follows the deny toggle, so it shows while deny is checked.
		NotClk.SetActive (JoinDenyBtn.value);
	}

	void OnClickConfirm(GameObject sender)
	{
		// Deny wins over accept, and accept wins over immediate; with none checked, type stays 0.
		ushort type = 0;

		if (JoinDenyBtn.value)
			type = 2;
		else if(JoinAcceptBtn.value)
			type = 1;
		else if(ImmediatelyJoinBtn.value)
			type = 0;

		Singleton<WebSender>.instance.P_GUILD_JOINTYPE_CHANGE (type, curJoinLv, (response) => {
			if ((string)response["ecode"] != "0") return;
			NetData.GuildData data = Immortal<NetData>.instance.MyGuildInfoData.guildData;
			data.join_type = type;
			data.join_accept_level = curJoinLv;

			// Show runs only after the server accepts the change and the cached data is updated.
			Show ();
		} );
	}

	void OnClickPlus(GameObject sender)
	{
		uint maxJoinLv = (uint)LowDataMgr.GetAccountExpList ().Count;

		// E.g. with 60 account levels, 59 becomes 60 and Plus is disabled, while Minus stays
		// enabled unless 60 is also Guild_Make_Level.
		curJoinLv++;
		JoinCountLbl.text = curJoinLv.ToString ();

		if (curJoinLv == maxJoinLv)
		{
			PlusBtn.SetState (UIButtonColor.State.Disabled, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = false;
		}
		else
		{
			PlusBtn.SetState (UIButtonColor.State.Normal, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = true;
		}

		uint minJoinLv = (uint)LowDataMgr.GetConfigValue ( "Guild_Make_Level" );
		
		if(curJoinLv == minJoinLv)
		{
			MinusBtn.SetState( UIButtonColor.State.Disabled, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			MinusBtn.SetState( UIButtonColor.State.Normal, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void OnClickMinus(GameObject sender)
	{
		uint minJoinLv = (uint)LowDataMgr.GetConfigValue ("Guild_Make_Level");
		
		// Both buttons are re-evaluated, so stepping down from the maximum enables Plus again.
		curJoinLv--;
		JoinCountLbl.text = curJoinLv.ToString ();

		if(curJoinLv == minJoinLv)
		{
			MinusBtn.SetState( UIButtonColor.State.Disabled, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			MinusBtn.SetState( UIButtonColor.State.Normal, true );
			MinusBtn.GetComponent<BoxCollider>().enabled = true;
		}

		uint maxJoinLv = (uint)LowDataMgr.GetAccountExpList ().Count;

		if (curJoinLv == maxJoinLv)
		{
			PlusBtn.SetState (UIButtonColor.State.Disabled, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = false;
		}
		else
		{
			PlusBtn.SetState (UIButtonColor.State.Normal, true);
			PlusBtn.GetComponent<BoxCollider> ().enabled = true;
		}

		JoinCountLbl.text = curJoinLv.ToString ();
	}

}
