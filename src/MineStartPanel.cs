/*
 * Runs the mine entry screen over a selected building. It shows tickets, gold and the search
 * price, and sends a mine match request when the player searches. Init finds the child elements,
 * wires the buttons and creates the UICameraEvent that moves the camera toward the building.
 * LateInit then reads the optional challenged-mode flag and starts that camera event, whose start
 * callback puts StructureBase.SelectBuild on layer 11. The move, successful search and back paths
 * end the camera event and return the building to layer 0, while Hide only ends the camera event.
 */
using UnityEngine;

/// <summary>
/// UIMgr - 광산 UI
/// </summary>
public class MineStartPanel : UIBasePanel 
{
	public GameObject QuestionBtn;
	
	private UnityEngine.Transform[] trn;

	/// <summary>
	/// Created in Init and used by LateInit, so Init must run first.
	/// </summary>
	private UICameraEvent _UICameraEvent;
	
	public UILabel TicketLabel;
	public UILabel GoldLbl;
	/// <summary>
	/// True when LateInit receives true in parameters[0]. It changes how the camera event starts
	/// and how Prev leaves.
	/// </summary>
	bool ChallengedMode = false;

	public override void Init()
	{
        base.Init();
		trn = gameObject.GetComponentsInChildren<UnityEngine.Transform>(true);
		
		UIEventListener.Get(UIMgr.FindElement(trn, "CloseButton")).onClick = delegate(GameObject go)
		{
			Immortal<UIMgr>.instance.Prev(1);
		};

		UIEventListener.Get(UIMgr.FindElement(trn, "CloseButton2")).onClick = delegate(GameObject go)
		{
			Immortal<UIMgr>.instance.Prev(1);
		};
		
		UIEventListener.Get(UIMgr.FindElement(trn , "MoveButton")).onClick = delegate( GameObject go ) {

			// The camera event is ended and the building dropped back to layer 0 before the
			// village build menu opens.
			_UICameraEvent.SetEnd(); 
			NGUITools.SetLayer(StructureBase.SelectBuild, 0);
			Hide();

			UIMgr.Open("VillagePanel", VillagePanel.eVillage.BuildMenu, 1141u);

		};
		UIEventListener.Get(UIMgr.FindElement(trn , "GoldBtn")).onClick = delegate( GameObject go ) {
				UIMgr.GoToShop(ShopType.Cash, ShopCashType.Gold);
		};

		UIEventListener.Get(UIMgr.FindElement(trn , "SeachButton")).onClick = delegate( GameObject go ) {

			// The search price depends on MineMatchCount. With a price of 5000 and 3200 gold, the
			// popup reports the missing 1800 and offers the gold shop.
			if(Immortal<NetData>.instance.Gold < LowDataMgr.GetBuildMineMatchPrice(Immortal<NetData>.instance.MineMatchCount)) {

				Immortal<UIMgr>.instance.OpenPopup( string.Format(LowDataMgr.GetLocale (50051).desc, LowDataMgr.GetBuildMineMatchPrice(Immortal<NetData>.instance.MineMatchCount) - Immortal<NetData>.instance.Gold), delegate() {
					UIMgr.GoToShop(ShopType.Cash, ShopCashType.Gold);
				}, delegate() {
					return;
				},
				LowDataMgr.GetLocale (50112).title,
				LowDataMgr.GetLocale(1028).title,
				LowDataMgr.GetLocale (50000).title);
				return;
			}

			NetData.DailyTicket DailyTicket = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Mine);
			// A player with no mine ticket record passes this check, and only a record with a
			// count of zero or less blocks the search.
			if(DailyTicket == null)	{
			}
			else {
				if(DailyTicket.daily_ticket_cnt <= 0) {
					Immortal<UIMgr>.instance.OpenPopup( LowDataMgr.GetLocale (50094).desc, null);

					return;
				}
			}

			Singleton<WebSender>.instance.BUILD_MINE_MATCH (false, 0, string.Empty, (TinyJSON.Variant json) => { 
				// Error code E_20110 shows its own popup and skips the success handling.
				if(json["ecode"].ToString() == "E_20110")	{
					Immortal<UIMgr>.instance.OpenPopup( LowDataMgr.GetLocale (1739).desc);

					return;
				}

				if( (bool)json["success"] ) {
					// Counting the match here changes the price that GetBuildMineMatchPrice
					// returns for the next search.
					Immortal<NetData>.instance.MineMatchCount++;
					UIMgr.Open("QuarryPanel", eQuarryType.TARGET);	
					_UICameraEvent.SetEnd(); 
					if(StructureBase.SelectBuild != null) NGUITools.SetLayer(StructureBase.SelectBuild, 0);
					// The mine start time is copied from the config value before the panel hides.
					Immortal<NetData>.instance.MineStartTime = LowDataMgr.GetConfigValue("Build_Mine_Start_time");
					Hide();
				}
			});
				
		};

		UIEventListener.Get(QuestionBtn).onClick = delegate(GameObject sender)
		{
			UIMgr.GoToGameOption(3, eHelpPanelTab.Money);
		};
	
		_UICameraEvent = gameObject.AddComponent<UICameraEvent>();
		// The camera event is anchored on the Center element with two fixed vectors.
		_UICameraEvent.Setup(UIMgr.FindElement(trn, "Center"), new Vector3(13.7f, 6f, 14f), new Vector3(0f, 43f, -1f));
	}

	public override void Hide()
	{
		// Ending the camera event on every hide also covers paths that call Hide without going
		// through Prev.
		base.Hide();

		_UICameraEvent.SetEnd();		
	}
	/// <summary>
	/// Prev UI
	/// </summary>
	public override PrevReturnType Prev () 
	{
		// Back input is ignored while the camera event is still updating, so a running transition
		// is not interrupted.
		if (_UICameraEvent.UpdateActive == false)
		{  
			if (ChallengedMode == false)
			{
				if(StructureBase.SelectBuild != null) NGUITools.SetLayer(StructureBase.SelectBuild, 0);

				// Normal mode lets the camera event finish first and returns to the previous UI
				// only when EndEvent calls back.
				_UICameraEvent.EndEvent (() => {
					Immortal<UIMgr>.instance.SetPrev ();
				});

			}
			else
			{
				// Challenged mode ends the camera at once, returns to the previous UI and turns
				// the building board back on.
				if(StructureBase.SelectBuild != null) NGUITools.SetLayer(StructureBase.SelectBuild, 0);
				_UICameraEvent.SetEnd();
				Immortal<UIMgr>.instance.SetPrev ();
				BuildingBoardPanel.Instance.AllActive(true, true);
			}
		}

		return PrevReturnType.Not;
	}

	public override void LateInit()
	{
        base.LateInit();
        // Without parameters, ChallengedMode keeps its current value, because it is only written
        // here.
        if (parameters != null && parameters.Length > 0)
        {
			ChallengedMode = (bool)parameters[0];
			// Challenged mode selects the mine structure itself as the building to focus on.
			if(ChallengedMode == true) StructureBase.SelectBuild = Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[(uint)eSparringStructure.MINE].obj;
        }
        
        UIHelper.SetMainCameraActive(true);

		NetData.DailyTicket DailyTicket = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Mine);
		// With no ticket record, the label shows 0.
		if(DailyTicket != null)	{
			TicketLabel.text = DailyTicket.daily_ticket_cnt.ToString();
		}
		else {
			TicketLabel.text = "0";
		}

		GoldLbl.text = Immortal<NetData>.instance.Gold.ToString("N0");
		// NormalPanel and NotPanel are exclusive. The first shows when the player occupies at
		// least one mine, and the second when the count is zero.
		UIMgr.FindElement(trn, "NormalPanel").SetActive( Immortal<NetData>.instance.MineOccupyCount > 0 );
		UIMgr.FindElement(trn, "NotPanel").SetActive(Immortal<NetData>.instance.MineOccupyCount == 0);

		// The panel camera stays off until the camera event starts. The start callback then copies
		// the main camera's position and rotation and moves the building to layer 11.
		UIMgr.FindElement(trn, "Camera").SetActive( false );

		// 광물
		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other, false).GetComponent<AssetInfoPanel>().SetTitleName( LowDataMgr.GetLocale(1055).title);		
		
		if(ChallengedMode == false)
		{
			_UICameraEvent.StartEvent(() => {
			UIMgr.FindElement(trn, "Camera").SetActive( true );
			UIMgr.FindElement(trn, "Camera").transform.position = UIHelper.MainCameraObj.transform.position;
			UIMgr.FindElement(trn, "Camera").transform.rotation = UIHelper.MainCameraObj.transform.rotation;
			NGUITools.SetLayer(StructureBase.SelectBuild, 11);
			});
		}
		else
		{
			// Challenged mode assigns the same callback through StartCallBack and then calls
			// SetStart instead of StartEvent.
			_UICameraEvent.StartCallBack = () =>
				{
					UIMgr.FindElement(trn, "Camera").SetActive( true );
					UIMgr.FindElement(trn, "Camera").transform.position = UIHelper.MainCameraObj.transform.position;
					UIMgr.FindElement(trn, "Camera").transform.rotation = UIHelper.MainCameraObj.transform.rotation;
					NGUITools.SetLayer(StructureBase.SelectBuild, 11);
				};
			_UICameraEvent.SetStart();
		}

		// Shows the search price for the current MineMatchCount, which is the same amount the
		// search button checks against gold.
		UIMgr.FindElement(trn , "GoleCountLabel").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma( LowDataMgr.GetBuildMineMatchPrice(Immortal<NetData>.instance.MineMatchCount) );
	}

	void Destroy()
	{
		_UICameraEvent.SetEnd();
		NGUITools.SetLayer(StructureBase.SelectBuild, 0);	
	}
}
