// Stand-in for the game's chat server (WebSocket on 127.0.0.1): passes each text message to every connected client.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace GameServerStandIn
{
	/// <summary>
	/// The address comes from a setting (--chat HOST:PORT or GAME_CHAT_ADDRESS); /main hands it out as chat_normal.
	/// Messages are passed on as they came, to every client connected (the sender too), in the order received.
	/// </summary>
	public static class Chat
	{
		public static string Host;
		public static int Port;

		static readonly List<WebSocket> clients = new List<WebSocket>();
		static readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);

		public static void ReadAddress(string[] args)
		{
			string address = Environment.GetEnvironmentVariable("GAME_CHAT_ADDRESS");
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--chat") address = args[i + 1];
			int colon = address == null ? -1 : address.LastIndexOf(':');
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out Port)) return;
			Host = address.Substring(0, colon);
		}

		public static async Task<string> Serve(HttpContext ctx)
		{
			if (!ctx.WebSockets.IsWebSocketRequest)
			{
				ctx.Response.StatusCode = 400;
				return "chat: not a WebSocket request";
			}
			WebSocket socket = await ctx.WebSockets.AcceptWebSocketAsync();
			lock (clients) clients.Add(socket);
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " chat: client connected" + ctx.Request.QueryString);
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
					Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " chat: " + System.Text.Encoding.UTF8.GetString(buffer, 0, length));
					await PassOn(new ArraySegment<byte>(buffer, 0, length));
				}
			}
			catch (WebSocketException) { }
			lock (clients) clients.Remove(socket);
			if (socket.State == WebSocketState.CloseReceived)
				await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
			return "chat: client left";
		}

		static async Task PassOn(ArraySegment<byte> message)
		{
			List<WebSocket> open;
			lock (clients) open = new List<WebSocket>(clients);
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
