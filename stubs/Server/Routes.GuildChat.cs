// Stand-in for the game's server: the guild a guild chat connection belongs to, and the guild chat address a member is handed.
using System.Text.Json.Nodes;
namespace GameServerStandIn
{
	public static partial class Routes
	{
		// The gsn of the guild the account with this chat key is a member of (0: none).
		public static long ChatGuild(string chatKey)
		{
			JsonObject account = chatKey == null ? null : Accounts.FindByUserKey(chatKey);
			JsonObject guild = account == null ? null : MyGuild(account);
			return guild == null ? 0 : Num(guild["guild_gsn"]);
		}

		// A guild member's guild chat address (chat_guild), on the reply of /main and of the routes that make the
		// account a member (/guild/make, /guild/join, /guild/info after an approval).
		static JsonObject GuildChat(JsonObject reply, JsonObject account)
		{
			if (Chat.GuildPort != 0 && MyGuild(account) != null) reply["chat_guild"] = new JsonObject { ["chatkey"] = Accounts.UserKey(account), ["host"] = Chat.Host, ["port"] = Chat.GuildPort };
			return reply;
		}
	}
}
