using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The normal and guild chat connections. The server hands out the chat host and port
/// (NetData.ChatConnectionInfo) but the game's code has no chat wire protocol, so nothing opens
/// these sockets: they stay null and sends report "not connected".
/// </summary>
public class ChattingWebSocket : Immortal<ChattingWebSocket>
{
	public ClientWebSocket ws;
	public ClientWebSocket ws_guild;

	public bool IsConnected(bool guild)
	{
		ClientWebSocket socket = guild ? ws_guild : ws;
		return socket != null && socket.State == WebSocketState.Open;
	}

	public bool Send(bool guild, string msg)
	{
		if (!IsConnected(guild))
		{
			Debug.LogWarning("Chat not connected: message not sent.");
			return false;
		}

		ClientWebSocket socket = guild ? ws_guild : ws;
		socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(msg)), WebSocketMessageType.Text, true, CancellationToken.None);
		return true;
	}
}
