// Stand-in for the game's server (HTTP on 127.0.0.1): the game routes and the accounts kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace GameServerStandIn
{
	/// <summary>
	/// Each reply carries the envelope ProtocolModel reads (success, ecode, time in Unix seconds, message,
	/// moduleName) plus the fields of the route's reply model, taken from the request or the account.
	/// No game rule is computed: a route that would need one is not served.
	/// </summary>
	public static partial class Routes
	{
		public const string CookieName = "standin_user";

		// Error codes of this stand-in.
		public const string NotServed = "999";         // unknown route or unreadable body
		public const string NoAccount = "E_20001";     // no account for platform_id, or no one logged in
		public const string AccountExists = "E_20002"; // /user/join with a platform_id that has an account
		public const string NicknameTaken = "E_20003"; // /user/dup/nickname
		public const string NotEnough = "E_30001";     // the account (or its guild) holds less than the cost

		// Routes answered with the bare envelope; the action stores what the request says, when anything.
		static readonly Dictionary<string, Action<JsonObject, JsonObject>> simple = new Dictionary<string, Action<JsonObject, JsonObject>>
		{
			["/user/xigncode/valid"] = null,
			["/user/info/update"] = (account, body) => account["user_introduce"] = Copy(body["info"]),
			["/user/pushtype/update"] = (account, body) => account["account_device"]["push_type"] = Copy(body["pushType"]),
		};

		// Routes of the other files of this class (one file an area): the action gets the account and the request
		// and returns the reply (Ok(route) with the model's fields, or Fail). Each file adds its table with Serve.
		static Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>> served;

		static int Serve(Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>> table)
		{
			if (served == null) served = new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>();
			foreach (KeyValuePair<string, Func<string, JsonObject, JsonObject, JsonObject>> route in table) served[route.Key] = route.Value;
			return table.Count;
		}

		// The account the last login / join / rejoin chose, for clients that send no cookie.
		static JsonObject lastAccount;

		public static async Task<string> Handle(HttpContext ctx, string route)
		{
			JsonObject body;
			try
			{
				string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
				body = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return await Reply(ctx, Fail(route, NotServed, "request body is not a JSON object"));
			}

			JsonObject account;
			switch (route)
			{
				case "/user/xigncode/get":
					JsonObject seed = Ok(route);
					seed["xigncode_seed"] = Guid.NewGuid().ToString("N");
					return await Reply(ctx, seed);

				case "/user/join":
					string platformId = (string)body["platform_id"];
					if (string.IsNullOrEmpty(platformId))
						return await Reply(ctx, Fail(route, NotServed, "platform_id missing"));
					if (Accounts.Find(platformId) != null)
						return await Reply(ctx, Fail(route, AccountExists, "an account with this platform_id exists"));
					return await Reply(ctx, Ok(route), LogIn(ctx, Accounts.Add(body)));

				case "/user/login":
				case "/user/rejoin":
					account = Accounts.Find((string)body["platform_id"]);
					if (account == null)
						return await Reply(ctx, Fail(route, NoAccount, "no account for this platform_id"));
					return await Reply(ctx, Ok(route), LogIn(ctx, account));

				case "/user/dup/nickname":
					if (Accounts.FindByNickname((string)body["nickname"]) != null)
						return await Reply(ctx, Fail(route, NicknameTaken, "nickname in use"));
					return await Reply(ctx, Ok(route));

				case "/main":
					account = Current(ctx);
					if (account == null)
						return await Reply(ctx, Fail(route, NoAccount, "not logged in"));
					JsonObject main = Ok(route);
					foreach (KeyValuePair<string, JsonNode> field in account)
					{
						main[field.Key] = Copy(field.Value);
					}
					// The honor deck (the account's user_honor), and the pvp and arena decks: empty ones before their lobby is first opened.
					main["user_honor_battle"] = Copy(account["user_honor"]) ?? new JsonObject();
					main["user_pvp"] ??= new JsonObject();
					main["user_arena"] ??= new JsonObject();
					if (Chat.Port != 0) main["chat_normal"] = new JsonObject { ["chatkey"] = Accounts.UserKey(account), ["host"] = Chat.Host, ["port"] = Chat.Port };
					GuildChat(main, account);
					return await Reply(ctx, main, account);
			}

			Action<JsonObject, JsonObject> action;
			if (simple.TryGetValue(route, out action))
			{
				account = Current(ctx);
				if (account == null)
					return await Reply(ctx, Fail(route, NoAccount, "not logged in"));
				if (action != null) action(account, body);
				return await Reply(ctx, Ok(route), account);
			}

			Func<string, JsonObject, JsonObject, JsonObject> areaRoute;
			if (served != null && served.TryGetValue(route, out areaRoute))
			{
				account = Current(ctx);
				if (account == null)
					return await Reply(ctx, Fail(route, NoAccount, "not logged in"));
				string note = await Reply(ctx, areaRoute(route, account, body), account);
				AsRead(account);
				return note;
			}

			return await Reply(ctx, Fail(route, NotServed, "route not served by the server stand-in"));
		}

		// The values a route wrote (a uint, a long, a string) read back as any number type, as the values read from
		// account.json do: each part of the account is made again from its JSON text.
		static void AsRead(JsonObject account)
		{
			foreach (string key in new List<string>(((IDictionary<string, JsonNode>)account).Keys))
			{
				if (account[key] != null) account[key] = JsonNode.Parse(account[key].ToJsonString());
			}
		}

		static JsonObject LogIn(HttpContext ctx, JsonObject account)
		{
			lastAccount = account;
			ctx.Response.Cookies.Append(CookieName, Accounts.UserKey(account), new CookieOptions { Path = "/" });
			return account;
		}

		// The account of the request's cookie, else the last one logged in.
		static JsonObject Current(HttpContext ctx)
		{
			string userKey;
			if (ctx.Request.Cookies.TryGetValue(CookieName, out userKey))
			{
				JsonObject account = Accounts.FindByUserKey(userKey);
				if (account != null) return account;
			}
			return lastAccount;
		}

		// The rows of a table file of the data folder (readable form), by its name without ".json".
		static JsonArray Table(string name)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(Program.DataPath, name + ".json"))).AsArray();
		}

		// The row of data/TABLE.json whose idField is id, or null.
		static JsonObject TableRow(string table, string idField, uint id)
		{
			foreach (JsonNode row in Table(table))
				if (row[idField] != null && (uint)Num(row[idField]) == id) return row.AsObject();
			return null;
		}

		// One more than the highest field (a gsn) of the rows, 1 for none.
		static long NextGsn(JsonArray rows, string field)
		{
			long next = 1;
			foreach (JsonNode row in rows) next = Math.Max(next, (long)row[field] + 1);
			return next;
		}

		// The pc_id the account shows as its own (rep_pc_id of the rows of other players): its first unit's, 0 for none.
		static long RepUnit(JsonObject account)
		{
			JsonArray units = account["user_pcs"] as JsonArray;
			return units != null && units.Count > 0 ? Num(units[0]["pc_id"]) : 0;
		}

		// A number of a request, a row or the kept state, whichever numeric type (or string) it was stored with; 0 when absent.
		static long Num(JsonNode node)
		{
			return node == null ? 0 : (long)double.Parse(node.ToString(), System.Globalization.CultureInfo.InvariantCulture);
		}

		// The account's daily ticket of the id (daily_ticket of the /main reply), added with no use.
		static JsonObject DailyTicket(JsonObject account, uint id)
		{
			JsonArray tickets = account["daily_ticket"] as JsonArray;
			if (tickets == null) account["daily_ticket"] = tickets = new JsonArray();
			foreach (JsonNode t in tickets)
				if ((uint)Num(t["daily_ticket_id"]) == id) return t.AsObject();
			JsonObject ticket = new JsonObject { ["daily_ticket_id"] = id, ["daily_ticket_cnt"] = 0, ["last_ticket_use_dt"] = 0 };
			tickets.Add(ticket);
			return ticket;
		}

		// The account's daily ticket of the id, one more used today.
		static JsonNode UseTicket(JsonObject account, int id)
		{
			JsonObject ticket = DailyTicket(account, (uint)id);
			ticket["daily_ticket_cnt"] = Num(ticket["daily_ticket_cnt"]) + 1;
			ticket["last_ticket_use_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return ticket.DeepClone();
		}

		// Config_Data's value_f of name (0 when the table has no such row).
		static double ConfigValue(string name)
		{
			JsonNode row = Row("Config_Data", c => (string)c["name_c"] == name);
			return row == null ? 0 : (double)row["value_f"];
		}

		// The first row of a table that matches, or null.
		static JsonNode Row(string table, Func<JsonNode, bool> match)
		{
			foreach (JsonNode row in Table(table))
			{
				if (match(row)) return row;
			}
			return null;
		}

		static JsonObject Ok(string route)
		{
			return Envelope(route, true, "0", string.Empty);
		}

		static JsonObject Fail(string route, string ecode, string message)
		{
			return Envelope(route, false, ecode, message);
		}

		static JsonObject Envelope(string route, bool success, string ecode, string message)
		{
			return new JsonObject
			{
				["success"] = success,
				["ecode"] = ecode,
				["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["message"] = message,
				["moduleName"] = route,
			};
		}

		static async Task<string> Reply(HttpContext ctx, JsonObject reply, JsonObject account = null)
		{
			await Program.WriteJson(ctx, reply);
			string note = "ecode " + reply["ecode"];
			if ((bool)reply["success"] == false) note += " (" + reply["message"] + ")";
			if (account != null) note += " account " + Accounts.UserKey(account);
			return note;
		}

		public static JsonNode Copy(JsonNode node)
		{
			return node == null ? null : node.DeepClone();
		}
	}

	/// <summary>
	/// data/account.json: { "accounts": [ ... ], "new_account": { ... } }. Each account holds the fields of the
	/// /main reply (MainInfoModel); account_info carries userkey, nickname, platform_id and platform_type.
	/// /user/join copies new_account and fills in what the request says. Changes stay in memory.
	/// </summary>
	public static class Accounts
	{
		public const string FileName = "account.json";

		static JsonArray accounts;
		static JsonObject newAccount;

		public static int Count { get { return accounts.Count; } }

		public static void Load(string file)
		{
			JsonObject root = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			accounts = root["accounts"].AsArray();
			newAccount = root["new_account"].AsObject();
		}

		public static string UserKey(JsonObject account)
		{
			return (string)account["account_info"]["userkey"];
		}

		public static IEnumerable<JsonObject> All()
		{
			foreach (JsonNode account in accounts) yield return account.AsObject();
		}

		public static JsonObject Find(string platformId)
		{
			return FindBy("platform_id", platformId);
		}

		public static JsonObject FindByNickname(string nickname)
		{
			return FindBy("nickname", nickname);
		}

		public static JsonObject FindByUserKey(string userKey)
		{
			return FindBy("userkey", userKey);
		}

		static JsonObject FindBy(string field, string value)
		{
			if (value == null) return null;
			foreach (JsonNode account in accounts)
			{
				JsonNode info = account["account_info"];
				if (info != null && info[field] != null && info[field].ToString() == value) return account.AsObject();
			}
			return null;
		}

		// The request's platform_id, platform_type, nickname and push_type; its pc_id is the first unit's.
		public static JsonObject Add(JsonObject request)
		{
			int number = accounts.Count + 1;
			while (FindByUserKey("u" + number) != null) number++;

			JsonObject account = newAccount.DeepClone().AsObject();
			// A join that names no nickname or unit keeps new_account's.
			string nickname = (string)request["nickname"];
			if (string.IsNullOrEmpty(nickname)) nickname = (string)newAccount["account_info"]["nickname"];
			// Nicknames stay one an account (the guild's member rows are matched by nickname): a taken one gets the number.
			if (FindByNickname(nickname) != null) nickname += number;
			account["account_info"] = new JsonObject
			{
				["userkey"] = "u" + number,
				["nickname"] = nickname,
				["platform_id"] = Routes.Copy(request["platform_id"]),
				["platform_type"] = Routes.Copy(request["platform_type"]),
			};
			if (account["account_device"] == null) account["account_device"] = new JsonObject();
			account["account_device"]["push_type"] = Routes.Copy(request["push_type"]);

			JsonArray units = account["user_pcs"] as JsonArray;
			if (units != null && units.Count > 0 && request["pc_id"] != null && (uint)request["pc_id"] != 0)
			{
				units[0]["pc_id"] = Routes.Copy(request["pc_id"]);
			}
			accounts.Add(account);
			return account;
		}
	}
}
