using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero's description from the collection, with the hero's comment board: the players'
/// comments, a new one added from the input, the account's own deleted. Opened with the unit id
/// and, optionally, its awaken state.
/// </summary>
public class AssessmentPanel : UIBasePanel
{
	public UILabel NameLbl;
	public UILabel DescLbl;
	public GameObject CollectionBtn;
	public GameObject CloseBtn;
	public UIInput CommentInput;
	public GameObject AddBtn;
	public UIGrid BoardGrid;
	// Row made per comment: NameLbl, CommentLbl and DeleteBtn.
	public GameObject BoardRow;

	uint unitId;
	List<GameObject> rows = new List<GameObject>();

	// Runs after the collection button has closed this panel.
	public System.Action CallGoCollection;
	// Runs after the close button has closed this panel.
	public System.Action PrevCallBack;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CollectionBtn).onClick = (sender) =>
		{
			Close();

			if (CallGoCollection != null)
				CallGoCollection();
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();

			if (PrevCallBack != null)
				PrevCallBack();
		};

		UIEventListener.Get(AddBtn).onClick = (sender) =>
		{
			if (string.IsNullOrEmpty(CommentInput.value))
				return;

			Singleton<WebSender>.instance.P_UNIT_BOARD_ADD(unitId, CommentInput.value, (response) =>
			{
				if ((string)response["ecode"] != "0")
					return;

				CommentInput.value = string.Empty;
				ShowBoard();
			});
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		unitId = (uint)parameters[0];
		uint awaken = parameters.Length > 1 ? (uint)parameters[1] : 0;

		LocaleLowData.DataInfo locale = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(unitId, (int)awaken).stringId);
		NameLbl.text = locale.title;
		DescLbl.text = locale.desc;

		Immortal<NetData>.instance.UnitBoardList.Clear();
		ShowBoard();
		Singleton<WebSender>.instance.P_UNIT_BOARD(unitId, 0, 0, 0, (response) =>
		{
			if ((string)response["ecode"] == "0")
				ShowBoard();
		});
	}

	void ShowBoard()
	{
		for (int i = 0; i < rows.Count; i++)
			Destroy(rows[i]);
		rows.Clear();

		List<NetData.UnitBoardInfo> board = Immortal<NetData>.instance.UnitBoardList;
		for (int i = 0; i < board.Count; i++)
		{
			NetData.UnitBoardInfo info = board[i];
			GameObject row = Instantiate(BoardRow) as GameObject;
			row.transform.AttachTo(BoardGrid.transform);
			row.name = "Comment" + i;
			row.SetActive(true);
			row.transform.Find("NameLbl").GetComponent<UILabel>().text = info.nickname;
			row.transform.Find("CommentLbl").GetComponent<UILabel>().text = info.comment;

			GameObject deleteBtn = row.transform.Find("DeleteBtn").gameObject;
			deleteBtn.SetActive(info.is_me);
			UIEventListener.Get(deleteBtn).onClick = (sender) =>
			{
				Singleton<WebSender>.instance.P_UNIT_BOARD_DELETE(unitId, info.board_pc_gsn, (response) =>
				{
					if ((string)response["ecode"] == "0")
						ShowBoard();
				});
			};
			rows.Add(row);
		}
		BoardGrid.Reposition();
	}
}
