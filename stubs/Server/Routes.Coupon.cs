// Stand-in for the game's server: the coupon route (the account's coupons kept in memory).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoCoupon = "E_30021"; // the code is none of the account's coupons, or it was used

		static readonly int couponRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// A coupon of the account (data/account.json's "coupons") is used once: its gift mail goes to the mailbox
			// and the reply carries its message.
			["/store/coupon"] = (route, account, body) =>
			{
				JsonNode coupon = null;
				if (account["coupons"] != null)
				{
					foreach (JsonNode c in account["coupons"].AsArray())
						if ((string)c["coupon"] == (string)body["coupon"] && c["used"] == null) coupon = c;
				}
				if (coupon == null) return Fail(route, NoCoupon, "unknown or used coupon");
				coupon["used"] = true;
				JsonArray mails = Mails(account);
				mails.Add(new JsonObject { ["mail_gsn"] = NextGsn(mails, "mail_gsn"), ["mail_id"] = Copy(coupon["mail_id"]), ["mail_type"] = 0, ["reg_dt"] = 0, ["expire_dt"] = 0 });
				JsonObject reply = Ok(route);
				reply["coupon"] = new JsonObject { ["Msg"] = Copy(coupon["Msg"]) };
				return reply;
			},
		});
	}
}
