using UnityEngine;
using static NetData;

public class GuildBoarInsertdModel : ProtocolModel
{
	private GuildBoardInfo board = null;

	public override void ReceiveProcess(string request)
	{
		// The new post is listed once, matched by board_guild_gsn like the board list.
		if (board != null && Immortal<NetData>.instance.GuildBoardList.FindIndex(data => data.board_guild_gsn == board.board_guild_gsn) < 0)
		{
			Immortal<NetData>.instance.GuildBoardList.Add(board);
		}
	}
}
