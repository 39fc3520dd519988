// Stand-in for the game's server: the shop routes (store purchases, market orders and receipts, event packages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoProduct = "E_30002";   // no store row for the storeid or product

		// The account field a store row's buyCostType pays with, and the one its sellType adds to.
		static readonly Dictionary<int, string> costField = new Dictionary<int, string>
		{
			[0] = "cash", [1] = "gold", [2] = "cash", [3] = "honor_point", [5] = "sapphire", [7] = "heart",
		};
		static readonly Dictionary<int, string> goodsField = new Dictionary<int, string>
		{
			[3] = "gold", [10] = "energy", [11] = "pvp_sword", [12] = "cash", [13] = "energy",
		};

		static readonly int shopRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/store/buy"] = (route, account, body) =>
			{
				JsonObject row = StoreRow("storeId_ui", body["storeid"]);
				if (row == null) return Fail(route, NoProduct, "no store row for this storeid");
				JsonObject user = account["user_main_info"].AsObject();
				string cost;
				if (costField.TryGetValue((int)row["buyCostType_b"], out cost))
				{
					if ((long)user[cost] < (long)row["buyCost_ui"]) return Fail(route, NotEnough, "not enough " + cost);
					user[cost] = (long)user[cost] - (long)row["buyCost_ui"];
				}
				AddGoods(user, row);
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(user);
				reply["user_product_normal"] = Copy(Bought(account, (uint)row["storeId_ui"]));
				return reply;
			},
			// The market order: the payload the market carries back in its receipt.
			["/store/purchase/ready"] = (route, account, body) =>
			{
				if (StoreRow("storeId_ui", body["storeid"]) == null) return Fail(route, NoProduct, "no store row for this storeid");
				JsonObject reply = Ok(route);
				reply["payload"] = Guid.NewGuid().ToString("N");
				return reply;
			},
			// The market's receipt names the product; its goods go to the account.
			["/store/purchase/normal"] = (route, account, body) =>
			{
				JsonNode receipt = JsonNode.Parse((string)body["receipt_json_str"] ?? "{}");
				JsonObject row = StoreRow("productId_c", receipt["productId"]);
				if (row == null) return Fail(route, NoProduct, "no store row for the receipt's product");
				JsonObject user = account["user_main_info"].AsObject();
				AddGoods(user, row);
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(user);
				return reply;
			},
			// An event package's market order: the account's product the request names.
			["/store/purchase/package/ready"] = (route, account, body) =>
			{
				JsonObject product = Product(account, body["product_gsn"]);
				if (product == null) return Fail(route, NoProduct, "no product for this product_gsn");
				JsonObject reply = Ok(route);
				reply["payload"] = Guid.NewGuid().ToString("N");
				reply["product_id"] = "package_" + product["package_id"];
				return reply;
			},
			// The package's receipt: the purchase counts against the product's buy limit.
			["/store/purchase/package"] = (route, account, body) =>
			{
				JsonObject product = Product(account, body["product_gsn"]);
				if (product == null) return Fail(route, NoProduct, "no product for this product_gsn");
				if (account["user_product_events"] == null) account["user_product_events"] = new JsonArray();
				JsonObject record = null;
				foreach (JsonNode r in account["user_product_events"].AsArray())
				{
					if ((uint)r["product_gsn"] == (uint)product["product_gsn"]) record = r.AsObject();
				}
				if (record == null)
				{
					record = new JsonObject { ["product_gsn"] = Copy(product["product_gsn"]), ["package_id"] = Copy(product["package_id"]), ["buy_cnt"] = 0 };
					account["user_product_events"].AsArray().Add(record);
				}
				record["buy_cnt"] = (int)record["buy_cnt"] + 1;
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				reply["user_product_event"] = Copy(record);
				return reply;
			},
		});

		// The account's event product (the /main reply's products) with the product_gsn the request names.
		static JsonObject Product(JsonObject account, JsonNode productGsn)
		{
			if (account["products"] == null || productGsn == null) return null;
			foreach (JsonNode product in account["products"].AsArray())
			{
				if ((uint)product["product_gsn"] == (uint)productGsn) return product.AsObject();
			}
			return null;
		}

		// The row of data/Store_Data.json whose column holds the value the request names.
		static JsonObject StoreRow(string column, JsonNode value)
		{
			if (value == null) return null;
			foreach (JsonNode row in Table("Store_Data"))
			{
				if (row[column].ToJsonString() == value.ToJsonString()) return row.AsObject();
			}
			return null;
		}

		static void AddGoods(JsonObject user, JsonObject row)
		{
			string goods;
			if (goodsField.TryGetValue((int)row["sellType_b"], out goods))
				user[goods] = (long)user[goods] + (int)row["itemCount_i"] + (int)row["bonus_us"];
		}

		// The account's purchase record of the product (user_product_normals), counted up.
		static JsonObject Bought(JsonObject account, uint storeId)
		{
			if (account["user_product_normals"] == null) account["user_product_normals"] = new JsonArray();
			JsonArray bought = account["user_product_normals"].AsArray();
			JsonObject record = null;
			foreach (JsonNode r in bought)
			{
				if ((uint)r["product_id"] == storeId) record = r.AsObject();
			}
			if (record == null)
			{
				record = new JsonObject { ["product_id"] = storeId, ["buy_cnt"] = 0 };
				bought.Add(record);
			}
			record["buy_cnt"] = (int)record["buy_cnt"] + 1;
			record["last_buy_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return record;
		}
	}
}
