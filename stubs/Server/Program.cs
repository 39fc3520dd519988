// Stand-in for the game's server (HTTP on 127.0.0.1): start-up, request log, updater check, file lists and table files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServerStandIn
{
	/// <summary>
	/// One catch-all handler: requests sent through http_proxy arrive in absolute form and are served by their path.
	///   /1/updatechecker.aspx          the updater check: Code "0", Url "<game server>||<asset base>"
	///   /cdn/.../json/file_list*.json   the table files of the data folder (FileListModel rows)
	///   /cdn/.../asset/file_list*.json  the asset bundle list: empty, there are none on this host
	///   /cdn/.../json/NAME              the table file NAME from the data folder, as stored
	///   /resource/upload                a table file posted by the makers' converter (dir "json"): stored in
	///                                   the data folder and served from then on
	///   anything else                   a game route (Routes)
	/// </summary>
	public static class Program
	{
		public const int DefaultPort = 18080;

		public static int Port;
		public static string DataPath;

		public static string GameServerUrl { get { return "http://127.0.0.1:" + Port; } }
		public static string AssetUrl { get { return GameServerUrl + "/cdn/"; } }

		public static int Main(string[] args)
		{
			Port = ReadPort(args);
			Chat.ReadAddress(args);
			DataPath = FindDataPath();
			if (DataPath == null)
			{
				Console.Error.WriteLine("server: no data folder with " + Accounts.FileName + " found (set GAME_DATA_PATH)");
				return 2;
			}
			Accounts.Load(Path.Combine(DataPath, Accounts.FileName));

			WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.ClearProviders();
			builder.WebHost.ConfigureKestrel(options =>
			{
				options.Listen(IPAddress.Loopback, Port);
				if (Chat.Port != 0) options.Listen(IPAddress.Parse(Chat.Host), Chat.Port);
				if (Chat.GuildPort != 0) options.Listen(IPAddress.Parse(Chat.Host), Chat.GuildPort);
			});
			WebApplication app = builder.Build();
			app.UseWebSockets();
			app.Run(Handle);

			Console.WriteLine("server: listening on " + GameServerUrl + ", data " + DataPath + ", " + Accounts.Count + " account(s)");
			app.Run();
			return 0;
		}

		// --port N, or a bare number, or GAME_SERVER_PORT; else 18080.
		static int ReadPort(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				int port;
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) return port;
				if (int.TryParse(args[i], out port)) return port;
			}
			int envPort;
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out envPort)) return envPort;
			return DefaultPort;
		}

		// GAME_DATA_PATH, else the nearest data/ folder holding account.json, walking up from the current folder.
		static string FindDataPath()
		{
			string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);

			for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "data");
				if (File.Exists(Path.Combine(candidate, Accounts.FileName))) return candidate;
			}
			return null;
		}

		static async Task Handle(HttpContext ctx)
		{
			string path = ctx.Request.Path.Value ?? "/";
			string note;

			if (Chat.Port != 0 && (ctx.Connection.LocalPort == Chat.Port || ctx.Connection.LocalPort == Chat.GuildPort))
			{
				note = await Chat.Serve(ctx, ctx.Connection.LocalPort == Chat.GuildPort);
			}
			else if (HttpMethods.IsConnect(ctx.Request.Method))
			{
				// No tunnels: only plain http requests are served.
				ctx.Response.StatusCode = 501;
				note = "no tunnels";
			}
			else if (path.Equals("/1/updatechecker.aspx", StringComparison.OrdinalIgnoreCase))
			{
				note = await Updater(ctx);
			}
			else if (path.StartsWith("/cdn/", StringComparison.Ordinal))
			{
				note = await Files(ctx, path);
			}
			else if (path.Equals("/resource/upload", StringComparison.Ordinal) && ctx.Request.HasFormContentType)
			{
				note = await Upload(ctx);
			}
			else
			{
				note = await Routes.Handle(ctx, path);
			}

			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + ctx.Request.Method + " " + ctx.Request.Host + path
				+ ctx.Request.QueryString + " -> " + ctx.Response.StatusCode + " " + note);
		}

		static async Task<string> Updater(HttpContext ctx)
		{
			JsonObject reply = new JsonObject
			{
				["Code"] = "0",
				["Url"] = GameServerUrl + "||" + AssetUrl,
				["Msg"] = string.Empty,
				["data"] = new JsonObject { ["versionStatus"] = "0" },
			};
			await WriteJson(ctx, reply);
			return "updater: " + reply["Url"];
		}

		static async Task<string> Files(HttpContext ctx, string path)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string name = parts[parts.Length - 1];
			string folder = parts.Length >= 2 ? parts[parts.Length - 2] : string.Empty;
			bool assetFolder = folder.Equals("asset", StringComparison.OrdinalIgnoreCase);

			if (name.StartsWith("file_list", StringComparison.Ordinal) && name.EndsWith(".json", StringComparison.Ordinal))
			{
				JsonArray list = new JsonArray();
				if (!assetFolder)
				{
					foreach (KeyValuePair<string, string> file in TableFiles())
					{
						FileInfo info = new FileInfo(file.Value);
						list.Add(new JsonObject
						{
							["path"] = Path.GetRelativePath(DataPath, info.DirectoryName).Replace('\\', '/').TrimStart('.'),
							["frontname"] = Path.GetFileNameWithoutExtension(info.Name),
							["extname"] = info.Extension.TrimStart('.'),
							["time"] = new DateTimeOffset(info.LastWriteTimeUtc).ToUnixTimeMilliseconds().ToString(),
							["filename"] = info.Name,
							["length"] = info.Length,
						});
					}
				}
				await WriteJson(ctx, list);
				return (assetFolder ? "asset" : "json") + " file list: " + list.Count + " file(s)";
			}

			string found;
			if (!assetFolder && TableFiles().TryGetValue(name, out found))
			{
				ctx.Response.ContentType = "application/octet-stream";
				await ctx.Response.SendFileAsync(found);
				return "table file " + found;
			}

			ctx.Response.StatusCode = 404;
			return "no such file";
		}

		// The form's files, by their file name, over the table file of that name (or beside the accounts).
		static async Task<string> Upload(HttpContext ctx)
		{
			IFormCollection form = await ctx.Request.ReadFormAsync();
			JsonObject reply = new JsonObject { ["success"] = false };
			if (form["dir"] != "json" || form.Files.Count == 0)
			{
				ctx.Response.StatusCode = 400;
				await WriteJson(ctx, reply);
				return "upload: not a table file";
			}
			List<string> names = new List<string>();
			foreach (IFormFile file in form.Files)
			{
				string name = Path.GetFileName(file.FileName.Replace('\\', '/'));
				string target;
				if (!TableFiles().TryGetValue(name, out target)) target = Path.Combine(DataPath, name);
				using (FileStream stream = File.Create(target))
				{
					await file.CopyToAsync(stream);
				}
				names.Add(name);
			}
			reply["success"] = true;
			await WriteJson(ctx, reply);
			return "upload: " + string.Join(", ", names);
		}

		// Every file under the data folder except the accounts, by file name (the first in path order wins).
		static Dictionary<string, string> TableFiles()
		{
			Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.Ordinal);
			string accounts = Path.Combine(DataPath, Accounts.FileName);
			foreach (string file in Directory.EnumerateFiles(DataPath, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string name = Path.GetFileName(file);
				if (file == accounts || name.StartsWith(".", StringComparison.Ordinal) || files.ContainsKey(name)) continue;
				files.Add(name, file);
			}
			return files;
		}

		public static async Task WriteJson(HttpContext ctx, JsonNode body)
		{
			ctx.Response.ContentType = "application/json; charset=utf-8";
			await ctx.Response.WriteAsync(body.ToJsonString());
		}
	}
}
