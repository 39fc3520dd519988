using UnityEngine;
using static NetData;

/// <summary>
/// Adds a comment.
/// </summary>
public class AddNpcBoardModel : ProtocolModel
{
	private UnitBoardInfo board;

	public override void ReceiveProcess(string request)
	{
		// The new comment is listed once, matched by board_pc_gsn like the board list.
		if (board != null && Immortal<NetData>.instance.UnitBoardList.FindIndex(data => data.board_pc_gsn == board.board_pc_gsn) < 0)
			Immortal<NetData>.instance.UnitBoardList.Add(board);
	}
}
