using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers shared by the screens: popups, grade and icon sprites, unit models shown in the UI,
/// the main camera, and shop payment.
/// </summary>
public class UIHelper
{
	// The friend last met in PvP, for the result screen's visit button.
	public static string SelectFriendUserKey;

	// Town units whose model has been placed since TownState reset the count.
	public static int CreateTownUnitCount = 0;

	static GameObject mainCameraObj;

	// The main (world) camera, kept once found so it can be switched back on.
	public static GameObject MainCameraObj
	{
		get
		{
			if (mainCameraObj == null && Camera.main != null)
				mainCameraObj = Camera.main.gameObject;
			return mainCameraObj;
		}
	}

	#region Popup

	// Opens the notice popup on the next frame. CloseBtnActive shows its close button.
	public static IEnumerator ErrPopup(string msg, System.Action OKAction = null, System.Action CancelAction = null,
									   string buttonname1 = null, string buttonname2 = null, string titlename = null, bool CloseBtnActive = false)
	{
		yield return null;

		Immortal<UIMgr>.instance.UICamera.enabled = true;
		Popupbase popup = UIMgr.Open("Popup/PopupBase").GetComponent<Popupbase>();
		popup.SetMessage(msg, OKAction, CancelAction, buttonname1, buttonname2, titlename);
		popup.CloseBtn.SetActive(CloseBtnActive);
	}

	// Opens the sell confirmation on the next frame; OKAction runs when the sale is confirmed.
	public static IEnumerator SellPopup(string msg, SellPopupbase.PopupType type, uint gsn, uint price,
										SellPopupbase.CostType costType, System.Action OKAction)
	{
		yield return null;

		SellPopupbase popup = UIMgr.Open("Popup/SellPopupbase").GetComponent<SellPopupbase>();
		popup.SetMessage(msg, type, gsn, price, costType, OKAction);
	}

	// Tells the player that the chat connection failed.
	public static void ChattingPopup()
	{
		Immortal<UIMgr>.instance.OpenPopup("채팅 서버와의 연결이 끊어졌습니다.");
	}

	#endregion

	#region Sprite

	// Star sprite of a grade ("_g" when awakened), at the given scale.
	public static void ChangeGradeSprite(UISprite sprite, long grade, float scale, long awaken = 0, long transcend = 0)
	{
		sprite.spriteName = "n_star_" + grade + (awaken != 0 ? "_g" : "");
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * scale;
	}

	public static void ChangeSprite(UISprite sprite, string spriteName, float scale)
	{
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * scale;
	}

	// The scale that undoes the difference between the screen's aspect and the 1280x720 layout,
	// applied to the width (or, with heightBase, to the height).
	public static Vector3 UIResolutionReveseScale(Vector3 scale, bool heightBase)
	{
		float ratio = ((float)Screen.width / Screen.height) / (1280f / 720f);
		if (heightBase)
			scale.y *= ratio;
		else
			scale.x *= ratio;
		return scale;
	}

	#endregion

	#region Item name

	public static string MakeItemName(uint itemGsn, bool showEnchant = true, bool showGrade = false)
	{
		NetData.ItemData item = Immortal<NetData>.instance.GetItemData(itemGsn);
		string name = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(item.item_id).stringId).title;

		if (showEnchant && item.enchant_grade > 0)
			name = "+" + item.enchant_grade + " " + name;
		if (showGrade)
			name = GetItemGradeName(item) + " " + name;
		return name;
	}

	// The item as it is linked in chat: its name in brackets.
	public static string MakeItemNameforChat(NetData.ItemData item)
	{
		return "[" + LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(item.item_id).stringId).title + "]";
	}

	public static string GetItemGradeName(NetData.ItemData item)
	{
		return item.star_grade + "성";
	}

	#endregion

	#region Unit model

	// Loads the model of a unit (own units, or the visited/enemy team's for ENERMEY) and places it
	// under parent at the given scale. loaded gets the model, or null when it could not be loaded.
	public static void CreateAndPlacementUnit(uint unitGsn, Transform parent, float scale, System.Action<GameObject> loaded,
											  eTeamType teamType = eTeamType.ALLY, uint dummy = 0)
	{
		NetData.UnitData unitData = teamType == eTeamType.ENERMEY
			? Immortal<NetData>.instance.GetTargetUnitData(unitGsn)
			: Immortal<NetData>.instance.GetUnitData(unitGsn);
		CreateAndPlacementUnit(unitData, parent, scale, loaded, teamType, dummy);
	}

	public static void CreateAndPlacementUnit(NetData.UnitData unitData, Transform parent, float scale, System.Action<GameObject> loaded,
											  eTeamType teamType = eTeamType.ALLY, uint dummy = 0)
	{
		if (unitData == null)
		{
			loaded(null);
			return;
		}

		UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type);
		ResourceLowData.UnitInfo res = LowDataMgr.GetUnitResourceData(gradeInfo.resource);

		AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform(res.modelFile, ".assetbundle"), (GameObject asset) =>
		{
			if (asset == null || parent == null)
			{
				loaded(null);
				return;
			}

			GameObject go = GameObject.Instantiate(asset) as GameObject;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one * scale;

			if (dummy != 0)
				GK_ModelCreator.SetupExtraModels(go.transform, dummy);

			loaded(go);
		});
	}

	// Places a town unit's model under parent and counts it: a walking unit the player can tap, kept in
	// VillageUnitDic by its gsn.
	public static void CreateTownUnit(uint unitGsn, GameObject parent)
	{
		CreateAndPlacementUnit(unitGsn, parent.transform, 1f, (GameObject go) =>
		{
			if (go == null)
				return;

			CreateTownUnitCount++;
			go.AddComponent<Navitest>();
			go.AddComponent<InputTownUnit>().Init(Immortal<NetData>.instance.GetUnitData(unitGsn));
			NetData.VillageUnitInfo info = new NetData.VillageUnitInfo();
			info.obj = go;
			Immortal<NetData>.instance.VillageUnitDic[unitGsn] = info;
		});
	}

	// Attaches the extra parts of the unit's form for the awaken state.
	public static void SetAwakenModel(GameObject model, long awaken, uint pcId)
	{
		UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(pcId, (int)awaken);
		ResourceLowData.UnitInfo res = LowDataMgr.GetUnitResourceData(gradeInfo.resource);
		GK_ModelCreator.SetupExtraModels(model.transform, res.dummyId);
	}

	// Gives the models the rim shader in the unit rim colour.
	public static void SetRimShaderColor(SkinnedMeshRenderer[] renderers)
	{
		Shader rim = Shader.Find("Custom/RimSpec2");
		for (int i = 0; i < renderers.Length; i++)
		{
			for (int j = 0; j < renderers[i].materials.Length; j++)
			{
				if (rim != null)
					renderers[i].materials[j].shader = rim;
				renderers[i].materials[j].SetColor("_RimColor", GameDefine.UnitRimColor);
			}
		}
	}

	#endregion

	// Switches the world camera on or off (off while a full-screen panel covers it).
	public static void SetMainCameraActive(bool active)
	{
		if (MainCameraObj != null)
			MainCameraObj.SetActive(active);
	}

	// Goes to the friend's town.
	public static void FriendVisit(string userkey)
	{
		SelectFriendUserKey = userkey;
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_FRIEND_TOWN);
	}

	#region Payment

	// In-app purchase of a shop product: the server opens the order, the market takes the
	// payment, and the market's receipt goes back to the server, which hands over the goods.
	public static void Payment(uint storeId, string productId, StoreLowData.DataInfo data, System.Action<bool> EndCallBack)
	{
		Singleton<WebSender>.instance.P_CASHBUY_START(storeId, (json) =>
		{
			MarketPayment(json, productId, (receipt, signature, callback) => Singleton<WebSender>.instance.P_CASHBUY_END(receipt, signature, callback), EndCallBack);
		});
	}

	// In-app purchase of an event package; as Payment, with the market product the order names.
	public static void PaymentPackage(uint productGsn, System.Action<bool> EndCallBack)
	{
		Singleton<WebSender>.instance.P_PACKAGE_BUY(productGsn, (json) =>
		{
			MarketPayment(json, (string)json["product_id"], (receipt, signature, callback) => Singleton<WebSender>.instance.P_PACKAGE_END(productGsn, receipt, signature, callback), EndCallBack);
		});
	}

	// The market's part of a payment, once the server has answered the order (ready): the
	// market's answer is "receipt json*signature*purchase token", and the purchase is consumed once
	// the server has taken the receipt.
	static void MarketPayment(TinyJSON.Variant ready, string productId, System.Action<string, string, NetCallBack> sendReceipt, System.Action<bool> EndCallBack)
	{
		if ((string)ready["ecode"] != "0")
		{
			EndCallBack(false);
			return;
		}

		Immortal<MinNativeMgr>.instance.SetGoogleBilling(productId, (string)ready["payload"], (native) =>
		{
			string[] receipt = native.InfoStr.Split('*');
			if (native.Success == false || receipt.Length < 3)
			{
				EndCallBack(false);
				return;
			}

			sendReceipt(receipt[0], receipt[1], (json) =>
			{
				if ((string)json["ecode"] != "0")
				{
					EndCallBack(false);
					return;
				}
				Immortal<MinNativeMgr>.instance.GoogleBillingConsume(receipt[2]);
				EndCallBack(true);
			});
		});
	}

	#endregion
}
