using System.Collections.Generic;

/// <summary>
/// Chat state: the block list, the error and ban flags UIMgr watches, the guild chat view, and the
/// announcements the game sends to chat.
/// </summary>
public class ChatData
{
	public class ChatDataInfo
	{
		public int type;
		public int guildsubtype;
		public string userkey;
		public string nickname;
		public string msg;
		public string guildName;
		public uint AccountExp;
		public int my_rank;
		public NetData.UnitData LeaderUnitData;
		public NetData.UnitData unitData;
		public NetData.ItemData itemData;
		public NetData.PVPDeckInfo DeffenseData;
		public NetData.GuildReceveData receveData;
	}

	public class NoticeData
	{
	}

	// Users whose messages are hidden; saved per account in PlayerPrefs by the chat screens.
	public static List<NetData.ChatBlackListInfo> ChatBlackList = new List<NetData.ChatBlackListInfo>();

	// Set when the chat connection fails; UIMgr shows the error popup in town.
	public static bool bChatErr = false;

	// Set with its message when an operator ends the game; UIMgr shows it and quits.
	public static bool GameEndActive = false;
	public static string GameEndMsg = string.Empty;

	// The guild chat messages shown in the chat view.
	public static List<ChatDataInfo> ViewGuildChatList = new List<ChatDataInfo>();

	// The normal chat messages received, oldest first.
	public static List<ChatDataInfo> ChatList = new List<ChatDataInfo>();

	// A message from the chat server: dropped when its sender is on the block list, else kept in its
	// list, and the chat screen is told ("OnChatMessage").
	public static void AddChatData(bool guild, ChatDataInfo data)
	{
		if (ChatBlackList.Exists(u => u.userkey == data.userkey))
			return;

		if (guild)
			AddViewGuildChatData(data);
		else
			ChatList.Add(data);
		Singleton<EventListner>.instance.TriggerEvent("OnChatMessage", data);
	}

	public static bool SendMsg(ChatType type, ChatDataInfo data)
	{
		data.type = (int)type;
		return Immortal<ChattingWebSocket>.instance.Send(type == ChatType.Guild, TinyJSON.JSON.Dump(data));
	}

	public static void AddViewGuildChatData(ChatDataInfo data)
	{
		ViewGuildChatList.Add(data);
	}

	// Announces a successful enchant.
	public static void EquipmentEnchantMsg(NetData.ItemData item, bool success)
	{
		if (!success)
			return;

		ChatDataInfo data = MakeMyData();
		data.itemData = item;
		SendMsg(ChatType.EnchantItem, data);
	}

	// Announces a unit gained by evolution, composition, awakening or an event.
	public static void UnitUpgradeMsg(NetData.UnitData unit, bool success, ChatType type)
	{
		if (!success)
			return;

		ChatDataInfo data = MakeMyData();
		data.unitData = unit;
		SendMsg(type, data);
	}

	// Sends a line of normal chat from this account.
	public static void SendChatMsg(string msg)
	{
		ChatDataInfo data = MakeMyData();
		data.msg = msg;
		SendMsg(ChatType.Normal, data);
	}

	// Sends a line of guild chat from this account; the guild chat server passes it to the other members only,
	// so it is shown here as GuildWarEndModel shows its own guild message.
	public static void SendGuildChatMsg(string msg)
	{
		ChatDataInfo data = MakeMyData();
		data.msg = msg;
		data.guildsubtype = (int)EGuildChatSubType.NORMAL;
		if (SendMsg(ChatType.Guild, data))
			AddChatData(true, data);
	}

	static ChatDataInfo MakeMyData()
	{
		NetData netData = Immortal<NetData>.instance;
		ChatDataInfo data = new ChatDataInfo();
		data.userkey = netData.ChatConnectionInfo.chatkey;
		data.nickname = netData.Nickname;
		data.LeaderUnitData = netData.GetLeaderUnitData();
		data.AccountExp = netData.userInfo.account_exp;
		data.guildName = netData.MyGuildInfoData.guildData.guild_name;
		data.DeffenseData = netData.pvpDeffenseDeckInfo;
		return data;
	}
}
