// Stand-in for the game's server: the mail routes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoMail = "E_30001"; // the mail named is not in the account's mailbox (taken already)

		// The account's fields a reward type of Mail_Data adds its value to.
		static readonly Dictionary<int, string> mailAssets = new Dictionary<int, string>
		{
			[3] = "gold", [5] = "cash", [6] = "heart", [10] = "energy", [11] = "pvp_sword", [12] = "sapphire", [16] = "raid_ticket",
		};

		static readonly int mailRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/mail/list"] = (route, account, body) => { JsonObject r = Ok(route); r["user_mails"] = Copy(Mails(account)); return r; },

			// Mails whose reward is an asset, an item, a material or a hero of the table; a choice mail needs its own route.
			["/mail/receive"] = (route, account, body) =>
			{
				JsonObject reply = Ok(route);
				foreach (JsonNode gsn in body["mail_gsn_arr"].AsArray())
				{
					JsonObject mail = TakeMail(account, (long)gsn);
					if (mail == null) return Fail(route, NoMail, "no such mail");
					JsonObject row = MailRow((int)mail["mail_id"]);
					int type = (int)row["rewardType_b"];
					uint link = (uint)row["itemLink_ui"];
					if (type == 2) reply["user_item"] = NewItem(account, link);
					else if (type == 1) reply["user_pcs"] = new JsonArray(AddUnit(account, link));
					else if (type == 7) reply["user_materials"] = AddMaterial(account, link, (uint)row["value_ui"]);
					else AddAsset(account, type, (uint)row["value_ui"]);
				}
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},

			// Every mail of an asset; the others stay in the mailbox.
			["/mail/receive/all"] = (route, account, body) =>
			{
				JsonArray mails = Mails(account);
				for (int i = mails.Count - 1; i >= 0; i--)
				{
					JsonObject row = MailRow((int)mails[i]["mail_id"]);
					if ((int)mails[i]["mail_type"] != 0 || !mailAssets.ContainsKey((int)row["rewardType_b"])) continue;
					AddAsset(account, (int)row["rewardType_b"], (uint)row["value_ui"]);
					mails.RemoveAt(i);
				}
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},

			["/mail/receive/item/choice"] = (route, account, body) => TakeChoice(route, account, body, "user_item", () => NewItem(account, (uint)body["item_id"])),
			["/mail/receive/pc/choice"] = (route, account, body) => TakeChoice(route, account, body, "user_pc", () => AddUnit(account, (uint)body["pc_id"])),
		});

		// The chosen item or hero is the request's; nothing is given for a mail the account does not hold.
		static JsonObject TakeChoice(string route, JsonObject account, JsonObject body, string field, Func<JsonObject> give)
		{
			if (TakeMail(account, (long)body["mail_gsn"]) == null) return Fail(route, NoMail, "no such mail");
			JsonObject reply = Ok(route);
			reply[field] = give();
			reply["user_main_info"] = Copy(account["user_main_info"]);
			return reply;
		}

		static JsonArray Mails(JsonObject account)
		{
			if (account["mails"] == null) account["mails"] = new JsonArray();
			return account["mails"].AsArray();
		}

		// A new mail of the Mail_Data row mailId in the account's mailbox.
		static void SendMail(JsonObject account, JsonNode mailId)
		{
			JsonArray mails = Mails(account);
			mails.Add(new JsonObject { ["mail_gsn"] = NextGsn(mails, "mail_gsn"), ["mail_id"] = Copy(mailId), ["mail_type"] = 0, ["reg_dt"] = 0, ["expire_dt"] = 0 });
		}

		static JsonObject TakeMail(JsonObject account, long gsn)
		{
			JsonArray mails = Mails(account);
			for (int i = 0; i < mails.Count; i++)
			{
				if ((long)mails[i]["mail_gsn"] != gsn) continue;
				JsonObject mail = mails[i].AsObject();
				mails.RemoveAt(i);
				return mail;
			}
			return null;
		}

		// The row of data/Mail_Data.json the mail names.
		static JsonObject MailRow(int mailId)
		{
			foreach (JsonNode row in Table("Mail_Data"))
			{
				if ((int)row["index_us"] == mailId) return row.AsObject();
			}
			return new JsonObject { ["rewardType_b"] = 0, ["itemLink_ui"] = 0, ["value_ui"] = 0 };
		}

		static void AddAsset(JsonObject account, int rewardType, uint value)
		{
			string field;
			if (!mailAssets.TryGetValue(rewardType, out field)) return;
			JsonNode info = account["user_main_info"];
			info[field] = (uint)info[field] + value;
		}

		static JsonObject NewItem(JsonObject account, uint itemId)
		{
			JsonArray items = account["user_items"].AsArray();
			JsonObject item = new JsonObject
			{
				["item_gsn"] = NextGsn(items, "item_gsn"), ["item_id"] = itemId, ["star_grade"] = 1, ["enchant_grade"] = 0, ["equip_part"] = 1,
				["equip_target_gsn"] = 0, ["item_lock_state"] = 0, ["gem_slot_1"] = 0, ["main_opt_id_arr"] = new JsonArray(),
				["main_opt_value_arr"] = new JsonArray(), ["sub_opt_id"] = 0, ["sub_opt_value"] = 0,
			};
			items.Add(item);
			return (JsonObject)item.DeepClone();
		}
	}
}
