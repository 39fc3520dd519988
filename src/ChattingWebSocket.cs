using System;
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The normal and guild chat connections, opened to the chat host and port the server hands out
/// (NetData.ChatConnectionInfo, GuildChatConnectionInfo). Each message is a ChatDataInfo as JSON;
/// what arrives is handed to ChatData on the next frame.
/// </summary>
public class ChattingWebSocket : Immortal<ChattingWebSocket>
{
	public ClientWebSocket ws;
	public ClientWebSocket ws_guild;

	// Messages received on the sockets' threads, with whether they came on the guild connection.
	readonly ConcurrentQueue<Tuple<bool, string>> received = new ConcurrentQueue<Tuple<bool, string>>();

	// Opens the connection to the given chat address; a failure sets ChatData.bChatErr.
	public void Connect(bool guild, NetData.GuildChatInfo info)
	{
		// A new address (each /main) replaces the connection open before; none (a sign-in out of any guild) closes it.
		ClientWebSocket old = guild ? ws_guild : ws;
		ClientWebSocket socket = info == null || string.IsNullOrEmpty(info.host) ? null : new ClientWebSocket();
		if (guild) ws_guild = socket; else ws = socket;
		if (old != null)
			old.Dispose();
		if (socket == null)
			return;
		Uri uri = new Uri("ws://" + info.host + ":" + info.port + "/?chatkey=" + Uri.EscapeDataString(info.chatkey ?? string.Empty));
		socket.ConnectAsync(uri, CancellationToken.None).ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
				if (socket == (guild ? ws_guild : ws))
					ChatData.bChatErr = true;
			}
			else
				Receive(guild, socket);
		});
	}

	async void Receive(bool guild, ClientWebSocket socket)
	{
		byte[] buffer = new byte[16384];
		try
		{
			while (socket.State == WebSocketState.Open)
			{
				int length = 0;
				WebSocketReceiveResult part;
				do
				{
					part = await socket.ReceiveAsync(new ArraySegment<byte>(buffer, length, buffer.Length - length), CancellationToken.None);
					length += part.Count;
				} while (!part.EndOfMessage && length < buffer.Length);
				if (part.MessageType == WebSocketMessageType.Close)
					break;
				received.Enqueue(Tuple.Create(guild, Encoding.UTF8.GetString(buffer, 0, length)));
			}
		}
		catch (Exception)
		{
			// The connection broke, or was closed (this loop must not throw). Only the connection in use
			// counts: one replaced by Connect is no error.
			if (socket == (guild ? ws_guild : ws))
				ChatData.bChatErr = true;
		}
	}

	void Update()
	{
		Tuple<bool, string> message;
		while (received.TryDequeue(out message))
		{
			ChatData.ChatDataInfo data = TinyJSON.JSON.Load(message.Item2).Make<ChatData.ChatDataInfo>();
			ChatData.AddChatData(message.Item1, data);
		}
	}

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
