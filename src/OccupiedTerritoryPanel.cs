/*
 * Popup titled with the guild's occupied territories; the confirm and close buttons both just
 * close it, and LateInit fills the embedded territory list.
 */
using UnityEngine;

public class OccupiedTerritoryPanel : UIBasePanel {

	public OccupiedTerritoryList occupiedTerritoryList;

	public UIButton ConfirmBtn, CloseBtn;


	public UILabel TitleLbl;


	public override void Init ()
	{
		base.Init ();

		TitleLbl.text = "내 길드 점령지";

		UIEventListener.Get(ConfirmBtn.gameObject).onClick = OnClickClose;
		UIEventListener.Get(CloseBtn.gameObject).onClick = OnClickClose;
	}






	public override void LateInit ()
	{
		base.LateInit ();
		occupiedTerritoryList.ShowList(0);
	}



	void OnClickClose(GameObject sender)
	{
		Close();
	}






	
}
