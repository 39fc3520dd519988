/*
 * Reads board_pc_gsn from the request JSON and removes every UnitBoardList entry with that value;
 * when nothing matches, the list is unchanged.
 */
using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Deletes a comment.
/// </summary>
public class DeleteNpcBoardModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		uint board_pc_gsn = json["board_pc_gsn"].Make<uint>();

		Immortal<NetData>.instance.UnitBoardList.RemoveAll(data => data.board_pc_gsn == board_pc_gsn);
	}
}
