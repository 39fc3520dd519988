/*
 * Holds the guild and guild war records that server replies are read into, plus the locally
 * assembled state of the player's own guild in MyGuildInfo. Set methods copy a reply's fields into
 * an existing object. The date properties turn the stored millisecond values into DateTime values
 * through UIMgr. MyGuildInfo derives the manager count, the manager check, the absent-master check
 * and a sorted member list from its fields, and Clear returns it to an empty guild.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Guild and guild war data formats: the field names are the JSON names of the replies.
/// </summary>
public partial class NetData
{
	public class GuildData
	{
		public uint guild_gsn;
		public string guild_name;
		public string guild_notice;
		public string guild_introduce;
		public ulong guild_exp;
		public ulong guild_gold;
		public int guild_member_cnt;
		public int join_type;
		public ushort join_accept_level;

		public int JoinAcceptLevel
		{
			get { return join_accept_level; }
		}

		public string JoinTypeString
		{
			// The locale id moves with join_type: join_type 2 reads id 5577.
			get { return LowDataMgr.GetLocale((uint)(5575 + join_type)).title; }
		}

		public void Set(GuildData data)
		{
			// A null reply leaves every field unchanged.
			if (data == null)
				return;
			guild_gsn = data.guild_gsn;
			guild_name = data.guild_name;
			guild_notice = data.guild_notice;
			guild_introduce = data.guild_introduce;
			guild_exp = data.guild_exp;
			guild_gold = data.guild_gold;
			guild_member_cnt = data.guild_member_cnt;
			join_type = data.join_type;
			join_accept_level = data.join_accept_level;
		}
	}

	public class MyGuildData
	{
		public uint guild_gsn;
		public int guild_position;
		public uint contribution_point;
		public int donation_amount;
		public ulong guild_join_dt;

		public static GuildMemberPosition MyGuildMemberPos
		{
			// Static: reads the position from the NetData singleton's MyGuildInfoData, so it
			// always describes the player's own guild.
			get { return (GuildMemberPosition)Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position; }
		}
	}

	public class GuildMemberData
	{
		public string userkey;
		public string nickname;
		public uint rep_pc_id;
		public uint exp;
		public uint honor_rank;
		public int guild_position;
		public uint contribution_point;
		public int donation_amount;
		public ulong last_conn_dt;
		public ulong last_donation_dt;
		public ulong donation_reg_dt;
		public ulong list_guild_donation_gsn;
		public bool is_me;

		public GuildMemberPosition MemberType
		{
			get { return (GuildMemberPosition)guild_position; }
		}

		public DateTime LastConnDT
		{
			// The stored value is divided by 1000 with integer division before conversion, so
			// 5,999 becomes 5 and the sub-second part is dropped.
			get { return UIMgr.UnixTimeToDateTime(last_conn_dt / 1000); }
		}

		public DateTime DonateLastDT
		{
			get { return UIMgr.UnixTimeToDateTime(last_donation_dt / 1000); }
		}

		public DateTime DonateRegDT
		{
			get { return UIMgr.UnixTimeToDateTime(donation_reg_dt / 1000); }
		}
	}

	public class GuildStandByData
	{
		public string userkey;
		public string nickname;
		public uint rep_pc_id;
		public uint exp;
		public ulong last_conn_dt;

		public DateTime LastConnDT
		{
			get { return UIMgr.UnixTimeToDateTime(last_conn_dt / 1000); }
		}
	}

	public class GuildBuffData
	{
		public uint guild_buff_id;
		public ulong guild_buff_expire_dt;
	}

	public class GuildBoardInfo : UnitBoardInfo
	{
		public string userkey;
	}

	public class OtherGuildInfo
	{
		public string guild_name;
		public int guild_member_cnt;
		public List<GuildMemberData> guildMemberDataList = new List<GuildMemberData>();
	}

	public class MyGuildInfo
	{
		public GuildData guildData = new GuildData();
		public MyGuildData myGuildData = new MyGuildData();
		public List<GuildMemberData> guildMemberList = new List<GuildMemberData>();
		public List<GuildMemberData> donationHistoryList = new List<GuildMemberData>();
		public List<GuildBuffData> guildBuffList = new List<GuildBuffData>();
		public string guild_master_nickname;
		public ulong guild_master_lastdt;
		public int guild_my_position;
		public uint guild_exp_rank;
		public int MyRank;

		public int guild_member_cnt;
		public int Guild_Manager_Cnt
		{
			// Counts only SubMaster members; unlike IsManager, it leaves out the Master.
			get { return guildMemberList.FindAll(m => m.MemberType == GuildMemberPosition.SubMaster).Count; }
		}

		public bool IsManager
		{
			get { return myGuildData.guild_position == (int)GuildMemberPosition.Master || myGuildData.guild_position == (int)GuildMemberPosition.SubMaster; }
		}

		/// <summary>
		/// The guild master has not logged in for 7 days.
		/// </summary>
		public bool IsGMNotLogin7Day
		{
			// 7*24*60*60 is 604,800 seconds: with guild_master_lastdt at 1,000,000,000 (1,000,000
			// seconds), the flag turns true once GameTimeSec reaches 1,604,800.
			get { return GameTimeSec - guild_master_lastdt / 1000 >= 7 * 24 * 60 * 60; }
		}

		/// <summary>
		/// Members by position (master first), then by contribution.
		/// </summary>
		public List<GuildMemberData> SortedMemberList
		{
			get
			{
				// Sorts a copy, so guildMemberList keeps its order. Members tied on both keys may
				// come out in any order, because List.Sort is not stable.
				List<GuildMemberData> list = new List<GuildMemberData>(guildMemberList);
				list.Sort((a, b) =>
				{
					// Both comparisons put b before a, which gives descending order. Positions 3
					// and 1 sort 3 first, and two members at the same position sort the higher
					// contribution_point first, so 90 comes before 50.
					if (a.guild_position != b.guild_position)
						return b.guild_position.CompareTo(a.guild_position);
					return b.contribution_point.CompareTo(a.contribution_point);
				});
				return list;
			}
		}

		public void Clear()
		{
			// guildData and myGuildData are replaced with new objects, so anything still holding
			// the old ones keeps the old values. The lists below are emptied in place, so every
			// holder sees them empty.
			guildData = new GuildData();
			myGuildData = new MyGuildData();
			guildMemberList.Clear();
			donationHistoryList.Clear();
			guildBuffList.Clear();
			guild_master_nickname = null;
			guild_master_lastdt = 0;
			guild_my_position = 0;
			guild_exp_rank = 0;
			MyRank = 0;
		}
	}

	public class GuildBattleTerritoryData
	{
		public uint territory_id;
		public uint guild_gsn;
		public string guild_name;
		public double occupation_rate;

		public void Set(GuildBattleTerritoryData data)
		{
			// data must not be null, since its fields are read directly.
			territory_id = data.territory_id;
			guild_gsn = data.guild_gsn;
			guild_name = data.guild_name;
			occupation_rate = data.occupation_rate;
		}
	}

	public class GuildDefenseTerritoryData
	{
		public uint territory_id;
		public uint guild_gsn;
		public string guild_name;
		public ulong occupation_dt;
		public ulong last_reward_dt;

		public DateTime OccupationDT
		{
			get { return UIMgr.UnixTimeToDateTime(occupation_dt / 1000); }
		}

		public DateTime LastRewardDT
		{
			get { return UIMgr.UnixTimeToDateTime(last_reward_dt / 1000); }
		}
	}

	public class GuildWarAttackerCampData
	{
		public uint territory_id;
		public uint camp_id;
		public string userkey;
		public string user_nickname;
		public uint user_rep_id;
		public ulong occupation_start_dt;
	}

	public class GuildWarDefenderCampData
	{
		public uint territory_id;
		public uint camp_id;
		public string user_nickname;
		public uint user_rep_id;
		public int user_level;
	}

	public class GuildWarRankData
	{
		public uint guild_gsn;
		public string guild_name;
		public int score;
	}

	public class GuildReceveData
	{
		public uint terrId;
		public uint campId;
		public GuildWarAttackerCampData campData;

		public void Clear()
		{
			// Resets the selection to territory and camp ids 0 with no camp data.
			terrId = 0;
			campId = 0;
			campData = null;
		}
	}

	public class GuildWarStartData
	{
		public GuildDeckInfo deck;
		public GuildData target_guild;
		public List<GuildBuffData> target_buffs;
		public List<UnitData> target_pcs;
		public List<BuildInfo> target_builds;
		public List<ItemData> target_items;
	}
}
