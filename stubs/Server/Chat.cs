// Stand-in for the game's chat servers (WebSocket on 127.0.0.1): the normal chat passes each text message to every
// connected client; the guild chat, on a port of its own, to the other connected members of the sender's guild.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace GameServerStandIn
{
	/// <summary>
	/// The address comes from a setting (--chat HOST:PORT or GAME_CHAT_ADDRESS); /main hands it out as chat_normal.
	/// Messages are passed on as they came, to every client connected (the sender too), in the order received.
	/// The guild chat listens on a free port of the same host, handed out as chat_guild to guild members; its room is
	/// the guild of the account whose chatkey connects, and the sender's own message is not sent back (the client
	/// shows its own guild messages itself, as GuildWarEndModel does).
	/// </summary>
	public static class Chat
	{
		public static string Host;
		public static int Port;
		public static int GuildPort;

		// Each connected client with its room: 0 for the normal chat, else the guild's gsn.
		static readonly List<KeyValuePair<WebSocket, long>> clients = new List<KeyValuePair<WebSocket, long>>();
		static readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);

		public static void ReadAddress(string[] args)
		{
			string address = Environment.GetEnvironmentVariable("GAME_CHAT_ADDRESS");
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--chat") address = args[i + 1];
			int colon = address == null ? -1 : address.LastIndexOf(':');
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out Port)) return;
			Host = address.Substring(0, colon);
			TcpListener free = new TcpListener(IPAddress.Parse(Host), 0);
			free.Start();
			GuildPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}

		public static async Task<string> Serve(HttpContext ctx, bool guild)
		{
			if (!ctx.WebSockets.IsWebSocketRequest)
			{
				ctx.Response.StatusCode = 400;
				return "chat: not a WebSocket request";
			}
			long room = guild ? Routes.ChatGuild(ctx.Request.Query["chatkey"]) : 0;
			if (guild && room == 0)
			{
				ctx.Response.StatusCode = 403;
				return "guild chat: the chatkey's account is in no guild";
			}
			WebSocket socket = await ctx.WebSockets.AcceptWebSocketAsync();
			KeyValuePair<WebSocket, long> client = new KeyValuePair<WebSocket, long>(socket, room);
			lock (clients) clients.Add(client);
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + (guild ? " guild chat " + room : " chat") + ": client connected" + ctx.Request.QueryString);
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
					if (part.MessageType == WebSocketMessageType.Close) break;
					Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + (guild ? " guild chat " + room : " chat") + ": " + System.Text.Encoding.UTF8.GetString(buffer, 0, length));
					await PassOn(new ArraySegment<byte>(buffer, 0, length), client);
				}
			}
			catch (WebSocketException) { }
			lock (clients) clients.Remove(client);
			if (socket.State == WebSocketState.CloseReceived)
				await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
			return "chat: client left";
		}

		static async Task PassOn(ArraySegment<byte> message, KeyValuePair<WebSocket, long> sender)
		{
			List<WebSocket> open;
			lock (clients) open = clients.FindAll(c => c.Value == sender.Value && (c.Value == 0 || c.Key != sender.Key)).ConvertAll(c => c.Key);
			await sending.WaitAsync();
			try
			{
				foreach (WebSocket client in open)
				{
					if (client.State != WebSocketState.Open) continue;
					try { await client.SendAsync(message, WebSocketMessageType.Text, true, CancellationToken.None); }
					catch (WebSocketException) { }
				}
			}
			finally { sending.Release(); }
		}
	}
}
