/*
 * Shows one shop cell, which is either a store item or a guild buff, and carries out its purchase
 * on click. Init takes the record from _baseData[0], casting it to both record types so at most
 * one of itemdata and buffdata is non-null, and takes the owning MiniShopPanel from _baseData[1].
 * UpdateContent then sets isGuildStore, isBuffItem and bActive, and fills the labels. The click
 * handler set up in Awake branches on those flags: buffs cost guild gold, guild store items cost
 * sapphires and may open a ticket selection panel, and other items go through cash payment. After
 * a successful buy, the handler raises the shop and mail events, asks the parent panel to refresh
 * a currency count and rebuilds the cell.
 */
using UnityEngine;
using System;
/// <summary>
/// UIMgr - MiniShopItem
/// </summary>
public class MiniShopItem : SlotBase 
{
	/// <summary>
	/// Child transforms, including inactive ones, are gathered in Awake before any lookup uses
	/// them.
	/// </summary>
	UnityEngine.Transform[] trn;
	
	UISprite icon;

	//패치아이템
	public GameObject oriGroup;
	//버프아이템
	public GameObject subGroup;
	public GameObject buffGroup;

	public UISprite SubIcon;
	public UISprite BuffIcon;
	public UILabel BuffPercent;

	/// <summary>
	/// Both flags are set by UpdateContent. The click handler checks isBuffItem first, then
	/// isGuildStore, and otherwise treats the cell as a cash item.
	/// </summary>
	bool isBuffItem = false;
	bool isGuildStore = false;
	
	private uint itemid;
	StoreLowData.GuildInfo buffdata;
	StoreLowData.DataInfo itemdata;

	MiniShopPanel parentPanel;
	/// <summary>
	/// Cleared by UpdateContent when a guild store item has reached its purchase limit or is still
	/// cooling down. While it is false, a click shows a notice instead of buying.
	/// </summary>
	bool bActive = true;

	void Awake()
	{
		trn = gameObject.GetComponentsInChildren<UnityEngine.Transform>(true);
		icon = UIMgr.FindElement(trn, "moneyType").GetComponent<UISprite>();

		UIEventListener.Get(gameObject).onClick = delegate (GameObject go){
			//버프아이템
			if(isBuffItem == true)
			{
				// The buy is refused before any request when the buff's guild gold cost is above
				// the guild's current gold.
				if(buffdata.guildGold > Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gold)
				{
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(6517).title, delegate (){
							return;
						}, true);
					return;
				}
				
				Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(6514).title, LowDataMgr.GetLocale(buffdata.stringId).title),
				 delegate()
				{
					// The request is sent only after the player confirms. Any nonzero error code
					// ends the callback without refreshing anything.
					Singleton<WebSender>.instance.P_GUILD_BUFF_BUY((uint)buffdata.storeId, (TinyJSON.Variant json) => {
						
						if((string)json ["ecode"] != "0")
						{	
								return;
						}
						
						Singleton<EventListner>.instance.TriggerEvent("ShopCellUpdate");
						Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
						Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2571).title, delegate()
													 {
														
														return;
													 }, false);
						parentPanel.GuildGoldCountUpdate();
						
						
						// The pending buff callback runs once and is then cleared, so a later
						// purchase does not call it again.
						if(UIMgr.BuffItemBuyCall != null)
						{
							UIMgr.BuffItemBuyCall();
							UIMgr.BuffItemBuyCall = null;
						}
					
						UpdateContent();
					});
				},
				delegate()
				{
					return;
				},
				
				LowDataMgr.GetLocale(50079).title,
				LowDataMgr.GetLocale(1028).title,
				LowDataMgr.GetLocale(6520).title);
			}
			//영웅장의 신전(북마크)
			else if(isGuildStore == true)
			{
				if(bActive == false)
				{
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(6516).title, delegate (){
							return;
						}, true);
					return;
				}
				
				if(itemdata.buyCost > Immortal<NetData>.instance.userInfo.sapphire)
				{
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(6515).title, delegate (){
						return;
					}, true);
					
					return;
				}
				
				Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(6514).title, LowDataMgr.GetLocale(itemdata.stringId).title), 
				 delegate()
				 {
					// These six store ids buy through a selection panel instead of a direct shop
					// purchase.
					if(itemdata.storeId == (uint)eShopDataKey.BH_NORMAL_TICKET01
						|| itemdata.storeId == (uint)eShopDataKey.BH_NORMAL_TICKET02
						|| itemdata.storeId == (uint)eShopDataKey.IN_NORMAL_TICKET01
						|| itemdata.storeId == (uint)eShopDataKey.IN_NORMAL_TICKET02
						|| itemdata.storeId == 4002
						|| itemdata.storeId == 4003)
					{
						// The check keeps ten inventory slots in reserve: with 100 slots, 91 used
						// slots block the purchase and 90 do not.
						if(Immortal<NetData>.instance.ItemInvenSlot > Immortal<NetData>.instance.item_slot_cnt - 10)
						{
							Immortal<UIMgr>.instance.OpenPopup("인벤토리가 가득 찼습니다", delegate()
													 {
															return;
													 });
							return;		 
						}

						//선택권
						System.Action<int> onButtonAction = delegate(int _id) 
						{
							Singleton<WebSender>.instance.P_SHOP_ITEM_BUY((int)itemdata.storeId, _id, delegate (TinyJSON.Variant response) {
								
								if ((string)response["ecode"] != "0")
								{	
						
										return;
								}
								
								UIMgr.Open("SelectTicket/SelectTicketResultPanel");

								Singleton<EventListner>.instance.TriggerEvent("ShopCellUpdate");
								Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
								// 사파이어 보유개수 갱신
								parentPanel.SapphierCountUpdate();
								UpdateContent ();//재갱신 

							});
						};

						object[] param = new object[4];
						param[0] = (uint)0;
						param[1] = SelectTicketPanel.PanelType.Gacha;
						// The selection state is 1 for BH_NORMAL_TICKET01, IN_NORMAL_TICKET01 and
						// 4002, and 2 for the other three ids.
						param[2] = (SelectTicketPanel.SelectItemState)((itemdata.storeId == (uint)eShopDataKey.BH_NORMAL_TICKET01
																		|| itemdata.storeId == (uint)eShopDataKey.IN_NORMAL_TICKET01
																		|| itemdata.storeId == 4002) 
																		? (uint)1 : (uint)2);
						param[3] = onButtonAction;

						GameObject ticketPanel = UIMgr.Open("SelectTicket/SelectTicketPanel", param);						
					}
					else
					{
						Singleton<WebSender>.instance.P_SHOP_BUY((int)itemdata.storeId, delegate (TinyJSON.Variant json) {
							
							if((string)json ["ecode"] != "0")
							{	
								return;
							}
							Singleton<EventListner>.instance.TriggerEvent("ShopCellUpdate");
							Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
							Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2571).title, delegate()
														 {
															return;
														 }, false);
													// 사파이어 보유개수 갱신
							parentPanel.SapphierCountUpdate();
							UpdateContent ();//재갱신 

						});
					}
					
				},
				delegate()
				{
					return;
				},
				
				LowDataMgr.GetLocale(50079).title,
				LowDataMgr.GetLocale(1028).title,
				LowDataMgr.GetLocale(6520).title);
				
				return;
			}
			else
			{
				// With payments switched off, a toast is shown and no purchase popup opens.
				if(GameDefine.PaymentActive == false) 
				{
					Immortal<UIMgr>.instance.OpenToastPanel( LowDataMgr.GetLocale(6513).title);
					return;
				}
				
				StoreLowData.DataInfo data = LowDataMgr.GetStoreData(itemid);
				// Cash
				string UnderTitle = string.Format(LowDataMgr.GetLocale(50067).desc, data.buyCost);
				
				Immortal<UIMgr>.instance.OpenPopup(UnderTitle, delegate() {

					// Guest players first get three choices: one opens the game options, one runs
					// the same payment as below, and one does nothing.
					if(Immortal<NetData>.instance.GuestLogin == true)
					{
						Immortal<UIMgr>.instance.OpenThreeBtnPopup(LowDataMgr.GetLocale(1012).desc, delegate()
						{
							UIMgr.GoToGameOption(0, 0);
						},
						delegate()
						{
							// The product id is the iOS one on the iOS market and the general one
							// elsewhere. A true result shows a popup and refreshes the parent's
							// cash count.
							UIHelper.Payment(data.storeId, GameDefine.MaketType == eMaketType.IOS ? data.iOSproductId : data.productId, data, delegate(bool Endvalue)
							{
								if(Endvalue == true) 
								{
									Immortal<UIMgr>.instance.OpenPopup( LowDataMgr.GetLocale(2568).desc);

									parentPanel.CashCountUpdate();
								}
							});
						},
						delegate()
						{
							return;
						},
						LowDataMgr.GetLocale(1011).title,
						LowDataMgr.GetLocale(1010).title,
						LowDataMgr.GetLocale(1008).title,
						null);
						return;
					}

					UIHelper.Payment(data.storeId, GameDefine.MaketType == eMaketType.IOS ? data.iOSproductId : data.productId, data, delegate(bool Endvalue)
					{        	
						if(Endvalue == true) 
						{   
							Immortal<UIMgr>.instance.OpenPopup( LowDataMgr.GetLocale(2568).desc);
						
							parentPanel.CashCountUpdate();			
						}        	
					});
					
				});
			}	
		};
	}
	
	public override void Init( params object[] _baseData )
	{
		base.Init(_baseData);
		// bActive is reset on every Init because UpdateContent only clears it on the guild store
		// path.
		bActive = true;
		// With as casts, the wrong type yields null instead of throwing, and UpdateContent chooses
		// its branch by which field is set.
		itemdata = _baseData[0] as StoreLowData.DataInfo;
		buffdata = _baseData[0] as StoreLowData.GuildInfo;
		// _baseData[1] must be the owning MiniShopPanel, because this direct cast throws
		// otherwise.
		parentPanel = (MiniShopPanel)_baseData[1];
		UpdateContent();
	}

	void UpdateContent()
	{
		UILabel LimitLabel = UIMgr.FindElement(trn, "LimitLabel").GetComponent<UILabel>();
		// The limit label is blanked first so that text from an earlier record does not remain.
		LimitLabel.text = string.Empty;
		UILabel ItemName = UIMgr.FindElement(trn, "ItemName").GetComponent<UILabel>();
		UILabel ValueLabel = UIMgr.FindElement(trn, "ValueLabel").GetComponent<UILabel>();
		UISprite buildbackImg = UIMgr.FindElement(trn, "buildback").GetComponent<UISprite>();

		// 기본 (상점 아이템)
		if(itemdata != null)
		{
			oriGroup.SetActive(true);
			subGroup.SetActive(false);
			buffGroup.SetActive(false);

			// Guild store items show their raw buyCost in sapphires. Other store items use the
			// country-specific cost from SetCountryCost.
			isGuildStore = (itemdata.category == (uint)eShopCategory.GUILD_SHOP);
			isBuffItem = false;
			
			itemid = itemdata.storeId;
			ItemName.text =  LowDataMgr.GetLocale(itemdata.stringId).title;
			

		   	buildbackImg.spriteName = itemdata.icon;

			//영웅장의신전(북마크)은 사파이어로 구매
			if(isGuildStore == false)
			{
				UIMgr.SetCountryCost(ValueLabel, itemdata);
			}

			if(isGuildStore == true)
			{
				ValueLabel.text = itemdata.buyCost.ToString();
	
				NetData.ShopData shopitem = Immortal<NetData>.instance.shopInfoList.Find (u => u.product_id == itemdata.storeId);   
				if(shopitem != null)
				{
					if (itemdata.preLimit > 0)
					{
						// Once buy_cnt reaches preLimit, the cell is locked and the rest of the
						// update is skipped, including the currency icon lines at the end.
						if (shopitem.buy_cnt >= itemdata.preLimit) // 상점 오픈조건 만족한 유저 구매 제한 초과한 케이스
						{
							bActive = false;
							LimitLabel.text = LowDataMgr.GetLocale (2575).title;
							return;
						}
					}

					// last_buy_dt is in milliseconds, and dividing by 1000 gives Unix seconds. The
					// cool-down ends buyTime days after the last purchase, minus one minute.
					DateTime shopitem_dt = UIMgr.UnixTimeToDateTime((ulong)(((float)shopitem.last_buy_dt)/1000));
					shopitem_dt = shopitem_dt.AddDays(itemdata.buyTime);
					shopitem_dt =  shopitem_dt.AddMinutes(-1);
				
					DateTime DateTimeNow = UIMgr.UnixTimeToDateTime( (ulong)Immortal<TimeMgr>.instance.RealTime); 
					TimeSpan resttime = shopitem_dt.Subtract(DateTimeNow);
					
					// With 1 day and 3 hours left, the day count is shown, and with 45 minutes
					// left, the minute count. A positive remainder under one minute falls to the
					// last branch and unlocks the cell.
					if(resttime.TotalSeconds <= 0)
					{
						bActive = true;
					}
					else if(resttime.Days > 0 || resttime.Hours > 0 || resttime.Minutes > 0)
					{
						if(resttime.Days > 0)
						{
						LimitLabel.text = resttime.Days + LowDataMgr.GetLocale (2585).title;	
						}
						else if(resttime.Hours > 0)
						{
						LimitLabel.text = resttime.Hours + LowDataMgr.GetLocale (2576).title;	
						}
						else if(resttime.Minutes > 0)
						{
						LimitLabel.text = resttime.Minutes + LowDataMgr.GetLocale (2577).title;	
						}
						bActive = false;
					}
					else
					{
						bActive = true;
					}

				}
				else
				{
					bActive = true;
				}

				// 북마크 필수조건 안내
				if (bActive == true)
				{
					// 조건이 있을경우
					if (itemdata.preLimit > 0)
					{
						// With preLimit 5 and 2 prior purchases, the count shown is 3. Without a
						// shop record, the full preLimit is shown.
						string countString = string.Format(LowDataMgr.GetLocale (3014).title, itemdata.preLimit);
						if (shopitem != null)                   // 상점 데이터가 있을경우
						{
							if (shopitem.buy_cnt < itemdata.preLimit) // 상점 오픈조건 만족하지 못했을때
							{
								countString = string.Format(LowDataMgr.GetLocale (3014).title, itemdata.preLimit - shopitem.buy_cnt);
							}
						}
						LimitLabel.text =  string.Format("{0} {1}", countString, LowDataMgr.GetLocale (2578).title);
					}
					else
					{
						LimitLabel.text = LowDataMgr.GetLocale (2578).title;
					}
				}
			}
		}
		else if(buffdata != null)
		{
			oriGroup.SetActive(false);
			subGroup.SetActive(false);
			buffGroup.SetActive(true);

			isBuffItem = true;
			
			ItemName.text = LowDataMgr.GetLocale(buffdata.stringId).title;
			
			string buffType = string.Empty;

			// Buff types other than these three leave the icon unchanged and the type text empty.
			switch(buffdata.buffType)
			{
				case (int)eShopBuffDataKey.ATK_BUFF: 
				{
					BuffIcon.spriteName = "icon_skill_buff_atkup_01"; 
					buffType = LowDataMgr.GetLocale(10001).title;
				}
					break;

				case (int)eShopBuffDataKey.DEF_BUFF: 
				{
					BuffIcon.spriteName = "icon_skill_buff_defup_01";
					buffType = LowDataMgr.GetLocale(10002).title;
				}
					break;

				case (int)eShopBuffDataKey.HEALTH_BUFF: 
				{
					BuffIcon.spriteName = "icon_skill_buff_new_durationheal";
					buffType = LowDataMgr.GetLocale(10003).title;
				}
					break;
			}

			uint time = buffdata.buffTime;
			// buffTime is treated as seconds and split into hours and minutes. For example, 5400
			// gives 90 total minutes, shown as 1 and 30.
			uint totalMin = time / 60;
			uint min = totalMin % 60;
			uint hour = totalMin / 60;

			LimitLabel.text = string.Format(LowDataMgr.GetLocale(6518).title, hour, min.ToString("00"));

			// value is scaled so that 1000000 means 100 percent. For example, 150000 shows +15%,
			// truncated by the int cast.
			BuffPercent.text = string.Format("{2} {0} +{1}%", LowDataMgr.GetLocale(5672).title, (int)(buffdata.value /1000000.0 * 100.0), buffType);

			ValueLabel.GetComponent<UILabel>().text = buffdata.guildGold.ToString("##,##0");
		}

		// The currency icon shows only for guild store and buff cells: a sapphire sprite for the
		// guild store and the shop sprite for buffs.
		icon.gameObject.SetActive(isGuildStore == true || isBuffItem == true);
		icon.spriteName = (isGuildStore == true) ?  "n_icon_sapphire" : "n_icon_shop_01";
	}
}
