// Stand-in for the game's server: the guild a guild chat connection belongs to.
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
	}
}
