/*
 * Builds the client's requests to the game server, one public method per server route: accounts,
 * battles, items, buildings, guilds, arenas, quests, friends, the shop and asset utilities. Every
 * method takes the same path: clear the shared cmd dictionary, add that route's fields, serialize
 * it with ToJson, and pass the route, the JSON and the caller's NetCallBack to the private
 * SendData. SendData's type argument names the response model for the route. The sender is a
 * singleton that takes the NetworkBase instance when it is built and registers its own
 * WebReceiver's error handler there. cmd is one instance field reused by every method, so its
 * contents only matter between a method's Clear and its ToJson call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton facade over NetworkBase. Callers never build JSON themselves; they call a P_ or BUILD_
/// method with typed arguments and receive the server's answer through the NetCallBack they pass. A
/// null callback is forwarded unchanged.
/// </summary>
public class WebSender : Singleton<WebSender>
{
	/// <summary>
	/// Resolved once from the Immortal holder when this singleton is constructed. Every request in
	/// this class goes through this one NetworkBase instance.
	/// </summary>
	private NetworkBase netBase = Immortal<NetworkBase>.instance;
	/// <summary>
	/// Owned by this sender and created together with it. Only its ErrorReceiver is used here,
	/// handed to NetworkBase in the constructor.
	/// </summary>
	private WebReceiver webReceiver = new WebReceiver();
	/// <summary>
	/// Scratch request body shared by all methods. Each method calls Clear before adding keys, so
	/// keys from the previous request do not leak into the next. Dictionary.Add throws on a
	/// duplicate key, so a method must add each key at most once per request.
	/// </summary>
	private Dictionary<string, object> cmd = new Dictionary<string, object>();

	//플랫폼 번호 (0:GOOGLE,1:NSTORE,2:KAKAO,3:FACEBOOK,4:LINE,5:APPLE,6:GUEST,7:PC)
	public const string Platform = "0";
    //웹서버(1 Release / A Dev)
	public const string ServerIndicator = "A";

	/// <summary>
	/// Private, so the only instance is the one the Singleton base creates.
	/// </summary>
	private WebSender()
	{
        // Field initializers run before this body, so netBase and webReceiver are already set when
        // the error handler is registered. After this, NetworkBase reports request errors to this
        // sender's WebReceiver.
        netBase.SetErrorReceiver(webReceiver.ErrorReceiver);
	}

    /// <summary>
    /// Single funnel to NetworkBase.SendData. The ProtocolModel-constrained type argument is
    /// forwarded unchanged, and each public method picks the model matching its route, for example
    /// MainInfoModel for /main. The info string is already serialized when it arrives, so later
    /// reuse of cmd does not change it.
    /// </summary>
    void SendData<T>(string protocolName, string info, NetCallBack callback) where T : ProtocolModel
    {
        netBase.SendData<T>(protocolName, info, callback);
    }

    #region 계정

    //계정생성	/user/join
    public void P_USER_REGIST(string id, string nickName, uint unitId, byte pushType, byte sms_type, NetCallBack callback = null)
    {
    	// Collects every join field before touching cmd. The push token is read from PlayerPrefs
    	// under "GCM_REGID", which yields an empty string when nothing has been stored.
    	string buildVersion = GameDefine.BuildVersion;
    	string gcmregid = PlayerPrefs.GetString("GCM_REGID");
    	// join_os_type is fixed at 2 on every call; the device is not inspected.
    	int os = 2;
        os = 2;

    	string countryCode = GameDefine.CountryType.ToString();
    	byte platType = (byte)GameDefine.LoginPlatformType;
		// On a PC build the login platform is overridden. For example, if LoginPlatformType is
		// GUEST but PlatformType is PC, platform_type is sent as PC's value. The same override
		// appears in login and rejoin but not in P_USER_GEAR.
		if (GameDefine.PlatformType == ePlatformType.PC)
		{
			platType = (byte)ePlatformType.PC;
		}
        // Sent as join_market_type. It is cast to int, while platform_type goes out as a byte.
        int marketType = (int)GameDefine.MaketType;

        // Cleared after the local values are computed. None of them read cmd, so the order does
        // not matter here, but cmd must be cleared before the first Add.
        cmd.Clear();
        cmd.Add("clientVersionCode", buildVersion);
        cmd.Add("platform_id", id);
        cmd.Add("nickname", nickName);
        cmd.Add("pc_id", unitId);
        cmd.Add("push_token", gcmregid);
        cmd.Add("push_type",  pushType);
        cmd.Add("sms_type",   sms_type);
        cmd.Add("platform_type", platType);
        cmd.Add("join_os_type", os);
        cmd.Add("join_country", countryCode);
        cmd.Add("join_market_type", marketType);
        
        // ad_id is optional. It is added only when NetData holds a non-empty GoogleAdId, so
        // requests from devices without one carry no ad_id key at all.
        if (Immortal<NetData>.instance.GoogleAdId != string.Empty)
        {
            cmd.Add("ad_id", Immortal<NetData>.instance.GoogleAdId);
        }

        // cmd.ToJson() is evaluated before SendData runs, so the body is a finished string by the
        // time the request is queued.
        SendData<ProtocolModel>("/user/join", cmd.ToJson (), callback);
    }

    //로그인	/user/login
    public void P_USER_LOGIN(string Id, string xingkey, NetCallBack callback = null)
    {
    	// login_os_type is fixed at 2, the same value that join sends as join_os_type.
    	int os = 2;
        os = 2;
    	
    	string gcmregid = PlayerPrefs.GetString("GCM_REGID");
    	int marketType = (int)GameDefine.MaketType;
        // Same platform rule as registration: the login platform's byte, replaced by PC's value on
        // PC builds.
        byte platType = (byte)GameDefine.LoginPlatformType;

		if (GameDefine.PlatformType == ePlatformType.PC)
		{
			platType = (byte)ePlatformType.PC;
		}
    	
        cmd.Clear();
        cmd.Add("clientVersionCode", GameDefine.BuildVersion);
        cmd.Add("login_os_type", os);
        cmd.Add("platform_id", Id);
        cmd.Add("push_token", gcmregid);
        cmd.Add("login_market_type", marketType);
        cmd.Add("platform_type", platType);
        // phone_number is taken from NetData at the moment of the call, whatever it currently
        // holds, with no empty check, unlike ad_id below.
        cmd.Add("phone_number", Immortal<NetData>.instance.PhoneNumber);
        // The caller's xingkey is sent under xigncode_seed. This is the key name
        // P_XIGNCODE_COOKIE_VALIDATION also uses.
        cmd.Add("xigncode_seed", xingkey);
        
        if (Immortal<NetData>.instance.GoogleAdId != string.Empty)
        {
            cmd.Add("ad_id", Immortal<NetData>.instance.GoogleAdId);
        }

        SendData<ProtocolModel>("/user/login", cmd.ToJson(), callback);
    }

    //탈퇴 /user/leave
    public void P_USER_LEAVE(NetCallBack callback = null)
    {
        // Sends no fields; the route alone names the request. The body is still produced through
        // ToJson on the emptied cmd.
        cmd.Clear();
        SendData<ProtocolModel>("/user/leave", cmd.ToJson(), callback);
    }

    //유저기어 /user/gear
    public void P_USER_GEAR(NetCallBack callback)
    {
        cmd.Clear();
        // Unlike join, login and rejoin, this sends the raw LoginPlatformType with no PC override.
        // platform_id comes from NetData.PlatformID instead of a parameter.
        cmd.Add("platform_type", (byte)GameDefine.LoginPlatformType);
        cmd.Add("platform_id", Immortal<NetData>.instance.PlatformID);

        SendData<ProtocolModel>("/user/gear", cmd.ToJson(), callback);
    }

    // 재접속
    public void P_USER_REJOIN(string platform_id, NetCallBack callback = null)
    {
        // Same PC override as login. The platform id is supplied by the caller rather than read
        // from NetData.
        byte platType = (byte)GameDefine.LoginPlatformType;
		if (GameDefine.PlatformType == ePlatformType.PC)
		{
			platType = (byte)ePlatformType.PC;
		}

        cmd.Clear();
        cmd.Add("platform_type", platType);
        cmd.Add("platform_id", platform_id);

        SendData<ProtocolModel>("/user/rejoin", cmd.ToJson(), callback);
    }
	#endregion

	#region 통합메시지
	public void P_CHANGE_INFOMSG(string msg, NetCallBack callback = null)
	{
		// The message text is sent under "info" as given; no length or content check is made here.
		cmd.Clear();
		cmd.Add("info",msg);
		
		SendData<ProtocolModel>("/user/info/update", cmd.ToJson(), callback);
	}
	#endregion

	#region 메인

	//메인정보	/main
    public void P_MAIN(NetCallBack callback = null)
    {
        // Empty body. The response is typed MainInfoModel.
        cmd.Clear();
        SendData<MainInfoModel>("/main", cmd.ToJson(), callback);
    }
    public void P_EVENT_PRODUCT(NetCallBack callback = null)
    {
        // Empty body, typed EventProductModel for /main/products.
        cmd.Clear();
        SendData<EventProductModel>("/main/products", cmd.ToJson(), callback);
    }
    //시드키 요청	/user/xigncode/get
    public void P_GET_XIGNCODE_SEED(NetCallBack callback)
    {
        // Asks the server for a seed value and expects XignCodeSeedModel back. The callback
        // receives it.
        cmd.Clear();
        SendData<XignCodeSeedModel>("/user/xigncode/get", cmd.ToJson(), callback);
    }
    //시드키 검증 /user/xigncode/valid
    public void P_XIGNCODE_COOKIE_VALIDATION(string xigncode_seed,NetCallBack callback)
    {
        // Sends one seed string back for validation under the same key name that login uses.
        cmd.Clear();
        cmd.Add("xigncode_seed", xigncode_seed);
        SendData<ProtocolModel>("/user/xigncode/valid", cmd.ToJson(), callback);
    }
    //영웅 추가슬롯	/user/pc/slot/add - 오리진받침 캐시 구매
    public void P_UNIT_SLOT_ADD(NetCallBack callback = null)
    {
        // Empty body. Shares SlotAddModel with the item slot and stack slot expansions.
        cmd.Clear();
        SendData<SlotAddModel>("/user/pc/slot/add", cmd.ToJson(), callback);
    }

    //아이템인벤토리 추가슬롯	/user/item/slot/add - 오리진받침아이템 캐시 구매
    public void P_ITEM_SLOT_ADD(NetCallBack callback = null)
    {
        // Same shape as the unit slot expansion, only the route differs.
        cmd.Clear();
        SendData<SlotAddModel>("/user/item/slot/add", cmd.ToJson(), callback);
    }

    //보물상자	/main/treasure - 보물상자 변경
    public void P_TREASURE_OPEN(uint id, NetCallBack callback = null)
    {
        cmd.Clear();
        // The caller's id goes out under index_ui.
        cmd.Add("index_ui", id);
        SendData<TreasureModel>("/main/treasure", cmd.ToJson(), callback);
    }

    //출석체크   /main/attend
    public void P_CHECK_ATTEND(NetCallBack callback)
    {
        // No body; attendance is identified by the route alone. The callback is required here
        // because it has no default.
        cmd.Clear();
        SendData<ProtocolModel>("/main/attend", cmd.ToJson(),callback);
    }

	#endregion

	#region 유닛배치
	
	//팀유닛 지정	/user/attack/deck
    public void P_SAVE_ATTACKDECK(uint contents_type, List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // contents_type tells the server which deck the list belongs to. pc_gsn_arr is sent
        // exactly as passed, including any zero entries; stage start is the method that strips
        // zeros.
        cmd.Clear();
        cmd.Add("contents_type", contents_type);
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<ProtocolModel>("/user/attack/deck", cmd.ToJson(), callback);
    }

    //영웅교체조합슬롯 확장	/user/stackslot/add
    public void P_ADD_UNITCHANGESLOT(NetCallBack callback)
    {
        cmd.Clear();

        // Empty body, response typed SlotAddModel like the other slot expansions.
        SendData<SlotAddModel>("/user/stackslot/add", cmd.ToJson(), callback);
    }

	#endregion

	#region 전투

	//스테이지	/stage/start	전투시작
    public void P_PLAY_STAGE_START(uint stageId, List<uint> pcGsnList, List<uint> item_id_arr, string friendUserKey, int hot_time_ver, int[] hot_time_arr, NetCallBack callback = null)
    {
		// Mutates the caller's list in place: {12, 0, 7} becomes {12, 7} both in the request and
		// in the caller's own list afterwards. A null list skips the filter and is added to cmd as
		// null.
		if(null != pcGsnList)
		pcGsnList.RemoveAll( gsn => gsn == 0 );
		
        cmd.Clear();
        cmd.Add("stageid", stageId);
        cmd.Add("pc_gsn_arr", pcGsnList);
        cmd.Add("item_id_arr", item_id_arr);
        // friendUserKey is added even when null. Whether the server accepts that depends on how
        // ToJson writes it.
        cmd.Add("userkey", friendUserKey);
        
        // hot_time_ver is sent only when non-zero, so 0 means that no hot-time version is
        // reported.
        if (hot_time_ver != 0) { cmd.Add("hot_time_ver", hot_time_ver); }
        // Reads element 0 unguarded, so hot_time_arr must be non-null with at least one element.
        // The whole array is sent only when its first entry is non-zero: {0, 5} is dropped, {3, 0}
        // is sent.
        if (hot_time_arr[0] != 0)
        {
            cmd.Add("hot_time_arr", hot_time_arr);
        }

        // Response typed StageStartModel, which raid, secret raid and mine starts also use.
        SendData<StageStartModel>("/stage/start", cmd.ToJson(), callback);
    }

    //스테이지	/stage/revive	부활
    public void P_PLAY_STAGE_REVIVE(NetCallBack callback = null)
    {
        cmd.Clear();
        // Empty body; the server resolves which stage to revive from its own state.
        SendData<ReviveModel>("/stage/revive", cmd.ToJson(), callback);
    }

	//스테이지	/stage/end	전투종료(웨이브 도달, 스킬 소진, 전투 이탈 등)
	//clear_type는 1: 승리	2: 패배	3: 스테이지 이탈
    public void P_PLAY_STAGE_END(uint clearGrade, ulong stageTime, uint[] unit_num_arr,int box_count, bool UserEndGame, uint[] pog_arr, int hot_time_ver, int[] hot_time_arr,NetCallBack callback = null)
    {
		cmd.Clear();
		// clearGrade does double duty: it is sent as clear_rank and also decides clear_type below.
		cmd.Add("clear_rank",clearGrade);
		cmd.Add("total_play_sec",stageTime);
        cmd.Add("unit_num_arr", unit_num_arr);
        cmd.Add("box_count", box_count);
        cmd.Add("pog_arr", pog_arr);
	    
        // A user-ended game takes precedence, so it is reported as UserEndGame even if clearGrade
        // is non-zero.
        if(UserEndGame)
	    {
	    	cmd.Add("clear_type",(int)eClearType.UserEndGame);
	    }
	    else
	    {
		    // Otherwise a grade of 0 means Defeated and any other grade means Victory. For
		    // example, clearGrade 3 without UserEndGame gives clear_type Victory; clearGrade 0
		    // gives Defeated.
		    if(clearGrade == 0 )
		    	cmd.Add("clear_type",(int)eClearType.Defeated);
		    else
			    cmd.Add("clear_type",(int)eClearType.Victory);
 	    }

        // Same hot-time rules as stage start: version only when non-zero, the array only when its
        // first entry is non-zero, and the array must hold at least one element.
        if (hot_time_ver != 0) { cmd.Add("hot_time_ver", hot_time_ver); }
        if (hot_time_arr[0] != 0)
        {
            cmd.Add("hot_time_arr", hot_time_arr);
        }
        SendData<StageEndModel>("/stage/end", cmd.ToJson(), callback);
    }

	//푸시빈도 변경	/user/pushtype/update
	public void P_SET_PUSH(byte pushType, NetCallBack callback = null)
    {
        cmd.Clear();
        // The key is camelCase pushType, unlike the snake_case push_type sent at registration.
        cmd.Add("pushType", pushType);

        SendData<ProtocolModel>("/user/pushtype/update", cmd.ToJson(), callback);
    }

	//공략	/raid/start	전투시작
    public void P_PLAY_RAID_START(uint raidId, List<uint> item_id_arr, List<uint> pcGsnList, bool expend_cash = false, NetCallBack callback = null)
    {
        // expend_cash defaults to false. It is always sent, so the server sees an explicit false
        // rather than a missing key.
        cmd.Clear();
        cmd.Add("raidid", raidId);
        cmd.Add("item_id_arr", item_id_arr);
        cmd.Add("pc_gsn_arr", pcGsnList);
        cmd.Add("expend_cash", expend_cash);

        // Reuses StageStartModel for the raid response.
        SendData<StageStartModel>("/raid/start", cmd.ToJson(), callback);

    }
	//공략	/raid/end	전투종료
	//clear_type는 1: 승리	2: 패배	3: 스테이지 이탈
	public void P_PLAY_RAID_END(bool bClear, double raid_time,double starttime,double endtime, bool UserEndGame, NetCallBack callback = null)
    {
		cmd.Clear();
		// bClear is sent as success and also drives clear_type, mirroring how stage end uses
		// clearGrade.
		cmd.Add("success",bClear);
		cmd.Add("total_play_sec",raid_time);
        cmd.Add("starttime", starttime);
        cmd.Add("endtime", endtime);
        // UserEndGame wins over bClear. Otherwise false maps to Defeated and true to Victory; for
        // example, bClear true with UserEndGame false gives Victory.
        if(UserEndGame)
	    {
	    	cmd.Add("clear_type",(int)eClearType.UserEndGame);
	    }
	    else
	    {
		    if(!bClear )
		    	cmd.Add("clear_type",(int)eClearType.Defeated);
		    else
			    cmd.Add("clear_type",(int)eClearType.Victory);
 	    }
	    
        SendData<RaidEndModel>("/raid/end", cmd.ToJson(), callback);
    }

    /// <summary>
    /// Same fields as the regular raid start except expend_cash, which this route never sends.
    /// </summary>
    public void P_PLAY_RAID_SECRET_START(uint raidId,List<uint> item_id_arr, List<uint> pcGsnList, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("raidid", raidId);
        cmd.Add("item_id_arr", item_id_arr);
        cmd.Add("pc_gsn_arr", pcGsnList);

        SendData<StageStartModel>("/raid/secret/start", cmd.ToJson(), callback);
    }
    /// <summary>
    /// Body and clear_type rules are the same as P_PLAY_RAID_END. Only the route differs, and it
    /// shares RaidEndModel.
    /// </summary>
    public void P_PLAY_RAID_SECRET_END(bool bClear, double raid_time, double starttime, double endtime, bool UserEndGame, NetCallBack callback = null)
    {
	    cmd.Clear();
	    cmd.Add("success", bClear);
	    cmd.Add("total_play_sec", raid_time);
	    cmd.Add("starttime", starttime);
	    cmd.Add("endtime", endtime);
	    
	    if (UserEndGame)
	    {
		    cmd.Add("clear_type", (int) eClearType.UserEndGame);
	    }
	    else
	    {
		    if (!bClear)
			    cmd.Add("clear_type", (int) eClearType.Defeated);
		    else
			    cmd.Add("clear_type", (int) eClearType.Victory);
	    }

	    SendData<RaidEndModel>("/raid/secret/end", cmd.ToJson(), callback);
    }
	
    //공략	/raid/revive	PvE 부활
    public void P_PLAY_RAID_REVIVE(NetCallBack callback = null)
    { 
		// Empty body, response typed ReviveModel like the stage revive.
		cmd.Clear();
        SendData<ReviveModel>("/raid/revive", cmd.ToJson(), callback);
    }

	#endregion

	#region	연금술(강화,승급)
	//영웅	/pc/force	강화
    public void P_NPC_ENCHANT(uint targetNpcGsn, List<uint> assistNpcGsns, NetCallBack callback = null)
    {
        // Sends one target unit and the units consumed as material. The material list goes out as
        // mpc_gsn_arr exactly as given.
        cmd.Clear();
        cmd.Add("pc_gsn", targetNpcGsn);
        cmd.Add("mpc_gsn_arr", assistNpcGsns);

        SendData<NpcEnchantModel>("/pc/force", cmd.ToJson(), callback);
    }
	//영웅	/pc/upgrade	승급
    public void P_NPC_UPGRADE(uint npcGsn, List<uint> assistNpcGsns, NetCallBack callback = null)
    {
        // Same body shape as enchant (pc_gsn plus mpc_gsn_arr); only the route and response model
        // differ.
        cmd.Clear();
        cmd.Add("pc_gsn", npcGsn);
        cmd.Add("mpc_gsn_arr", assistNpcGsns);

        SendData<NpcUpgradeModel>("/pc/upgrade", cmd.ToJson(), callback);
    }

    //영웅	/pc/comp	조합
    public void P_NPC_COMP(uint pc_gsn, List<uint> mpc_gsn_arr, NetCallBack callback = null)
    {
        // Same pc_gsn and mpc_gsn_arr shape as enchant and upgrade, typed NpcComposeModel.
        cmd.Clear();
        cmd.Add("pc_gsn", pc_gsn);
        cmd.Add("mpc_gsn_arr", mpc_gsn_arr);

        SendData<NpcComposeModel>("/pc/comp", cmd.ToJson(), callback);
    }

    //영웅	/pc/transcend	초월
    public void P_NPC_TRANSCEND(uint pc_gsn, List<uint> mpc_gsn_arr, NetCallBack callback = null)
    {
        // Fourth method with the pc_gsn and mpc_gsn_arr body, routed to /pc/transcend.
        cmd.Clear();
        cmd.Add("pc_gsn", pc_gsn);
        cmd.Add("mpc_gsn_arr", mpc_gsn_arr);

        SendData<NpcTranscendModel>("/pc/transcend", cmd.ToJson(), callback);
    }
    
    #endregion

	#region 건물

	//훈련소	/build/training	훈련소 가동
    public void P_NPC_TRAINING(uint npcGsn, int slot_number, NetCallBack callback = null)
    {
        // slot_number links this start to P_NPC_TRAINING_COMPLETE, which names the same slot to
        // collect the result.
        cmd.Clear();
        cmd.Add("pc_gsn", npcGsn);   
        cmd.Add("slot_number", slot_number);

        SendData<NpcTrainingModel>("/build/training", cmd.ToJson(), callback);
    }

    //훈련소	/build/training/result	훈련소 결과 확인
    public void P_NPC_TRAINING_COMPLETE(int slot_number, NetCallBack callback = null)
    {
        // Only the slot is sent; the server knows which unit it holds from the earlier training
        // call.
        cmd.Clear();
        cmd.Add("slot_number", slot_number);

        SendData<NpcTrainingCompleteModel>("/build/training/result", cmd.ToJson(), callback);
    }

	#endregion

	#region 인벤토리
	
	//아이템 판매	/item/sell
	//복수의 아이템 판매가 가능하다.
	public void P_ITEM_SELL(List<uint> itemSn_arr, NetCallBack callback = null)
    {
        cmd.Clear();
		// Several items can go in one request; the list is sent as is under item_gsn_arr.
		cmd.Add("item_gsn_arr",itemSn_arr);
        
        SendData<ItemSellModel>("/item/sell", cmd.ToJson(), callback);
    }

	//장착	/item/equip
	//지정 슬롯이 있을 경우 슬롯 번호와 함께, 없을 경우 슬롯 번호 없이 호출한다.

    public void P_ITEM_EQUIP(uint pc_gsn,uint item_gsn,int slot_number, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("pc_gsn", pc_gsn);
        cmd.Add("item_gsn", item_gsn);

		// Only a positive slot_number is sent. Passing 0 or any negative value leaves the key out
		// and lets the server choose the slot.
		if(0 < slot_number)
        	cmd.Add("slot_number", slot_number);

        SendData<UnitItemEquip>("/item/equip", cmd.ToJson(), callback);
    }

    //해제	/item/unequip
    public void P_ITEM_UNEQUIP(uint item_gsn, NetCallBack callback = null)
    {
        cmd.Clear();
        // Only the item is named; no unit or slot is needed to unequip.
        cmd.Add("item_gsn", item_gsn);

        SendData<UnitItemUnEquip>("/item/unequip", cmd.ToJson(), callback);
    }

    //보석판매   /item/gem/sell
    public void P_GEM_SELL(uint material_id, int cnt, NetCallBack callback = null)
    {
        cmd.Clear();
        // cnt is an int, so the sign and range of the quantity are left to the server.
        cmd.Add("material_id", material_id);
        cmd.Add("cnt", cnt);

        SendData<GemSellModel>("/item/gem/sell", cmd.ToJson(), callback);
    }

    //보석장착   /item/gem/equip
    public void P_GEM_EQUIP(uint item_gsn, uint material_id, NetCallBack callback = null)
    {
        cmd.Clear();
        // Puts the material identified by material_id onto the given item.
        cmd.Add("item_gsn", item_gsn);
        cmd.Add("material_id", material_id);

        SendData<GemEquip>("/item/gem/equip", cmd.ToJson(), callback);
    }

    //아이템 강화	/item/force
    public void P_ITEM_ENCHANT(uint item_gsn, NetCallBack callback = null)
    {
        cmd.Clear();
        // The item alone identifies the enchant; no materials are sent from the client.
        cmd.Add("item_gsn", item_gsn);

        SendData<ItemEnchantReceiver>("/item/force", cmd.ToJson(), callback);
    }

    //아이템 승급	/item/transcend
    public void P_ITEM_TRANSCEND(uint item_gsn, List<int> item_id_arr, NetCallBack callback = null)
    {
        cmd.Clear();
        // item_id_arr is a List of int here, while most other id lists in this class are uint.
        cmd.Add("item_gsn", item_gsn);
        cmd.Add("item_id_arr", item_id_arr);

        SendData<ItemTranscendReceiver>("/item/transcend", cmd.ToJson(), callback);
    }

    //유닛 재료 아이템 리스트	/user/material/get
    public void P_MATERIALITEM_GET(NetCallBack callback = null)
    {
        // Always sends this same fixed seven-entry array; no argument affects the request body.
        uint[] gradeitem = new uint[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000 };

        cmd.Clear();
        cmd.Add("material_arr", gradeitem);

        SendData<MaterialItemGet>("/user/material/get",cmd.ToJson(), callback);
    }

	#endregion

	#region 메일

	//우편 리스트 /mail/list
	public void P_MAIL_LIST(NetCallBack callback = null)
    {
        // Empty body; the mail list comes back typed MailList.
        cmd.Clear();

        SendData<MailList>("/mail/list", cmd.ToJson(), callback);
    }

    //우편 받기 /mail/receive
    public void P_GET_MAIL(int[] gsns, NetCallBack callback = null)
    {
        cmd.Clear();
        // Mail ids go out as an int array, unlike the uint lists used elsewhere.
        cmd.Add("mail_gsn_arr", gsns);

        SendData<MailGetResult>("/mail/receive", cmd.ToJson(), callback);
    }

	//우편 받기(선택아이템) /mail/receive/item/choice
    public void P_GET_MAIL_CHOICEITEM(int mail_gsn,int item_id, NetCallBack callback = null)
    {
        cmd.Clear();
        // Claims one mail, choosing which item to take from it. This shares MailGetResult with the
        // plain receive.
        cmd.Add("mail_gsn", mail_gsn);
        cmd.Add("item_id", item_id);

        SendData<MailGetResult>("/mail/receive/item/choice", cmd.ToJson(), callback);
    }
	//우편 받기(선택영웅) /mail/receive/pc/choice
    public void P_GET_MAIL_CHOICEPC(int mail_gsn, uint pc_id, NetCallBack callback = null)
    {
        cmd.Clear();
        // Like the item choice, but picks a unit by pc_id and expects MailGetPcChoice.
        cmd.Add("mail_gsn", mail_gsn);
        cmd.Add("pc_id", pc_id);

        SendData<MailGetPcChoice>("/mail/receive/pc/choice", cmd.ToJson(), callback);
    }

	//우편 전체 받기 /mail/receive/all
    public void P_GET_AllMAIL(NetCallBack callback = null)
    {
        // No ids are sent; the route asks for every mail at once.
        cmd.Clear();

        SendData<MailAllGetResult>("/mail/receive/all", cmd.ToJson(), callback);
    }

	//우편 하트 주기 /mail/heart/send
    public void P_MAIL_SENDHEART(string userkey,NetCallBack callback = null)
    {
        cmd.Clear();
        // Names the recipient by userkey only.
        cmd.Add("userkey", userkey);

        SendData<ProtocolModel>("/mail/heart/send", cmd.ToJson(), callback);
    }

	#endregion

	#region 추가작업

	//아이템 잠금
    public void P_ITEM_LOCK(uint itemGsn, NetCallBack callback = null)
    {
        cmd.Clear();
        // Sends only the item; the response model ItemLockModel carries the outcome.
        cmd.Add("item_gsn", itemGsn);

        SendData<ItemLockModel>("/item/lock", cmd.ToJson(), callback);
    }

    //아이템 추출
    public void P_ITEM_EXTRACT(List<uint> itemSn_arr,NetCallBack callback = null)
    {
        cmd.Clear();
        // Same item_gsn_arr list shape as item sell, routed to /item/extract.
        cmd.Add("item_gsn_arr", itemSn_arr);

        SendData<ItemExtractModel>("/item/extract",cmd.ToJson(),callback);
    }
	#endregion

	#region 건물

	//건물 슬롯 추가
    public void P_BUILD_ADD_SLOT(uint buildid,NetCallBack callback = null)
    {
        cmd.Clear();
        // The building is identified under id_ui, the key the other building calls also use.
        cmd.Add("id_ui", buildid);

        SendData<BuildSlotAddModel>("/build/slot/add", cmd.ToJson(), callback);
    }
	//건물 업그레이드
    public void P_BUILD_UPGRADE(uint buildid,NetCallBack callback = null)
    {
        // Normal level-up on /build/levelup; the cash variant below targets /build/upgrade/just
        // with the same id_ui body.
        cmd.Clear();
        cmd.Add("id_ui", buildid);

        SendData<BuildUpgradeReceiver>("/build/levelup",cmd.ToJson(),callback);
    }
	//건물 업그레이드(캐쉬)
    public void P_BUILD_CWALUPGRADE(uint buildid,NetCallBack callback = null)
    {
        // Same body as P_BUILD_UPGRADE, sent to a different route and read as
        // BuildCwalUpgradeReceiver.
        cmd.Clear();
        cmd.Add("id_ui", buildid);

        SendData<BuildCwalUpgradeReceiver>("/build/upgrade/just",cmd.ToJson(),callback);
    }

    //소환건물	소환하기
    public void P_BUILD_SUMMON(byte summontype,NetCallBack callback = null)
    {
        // summonType is camelCase and sent as a byte.
        cmd.Clear();
	    cmd.Add("summonType",summontype);

        SendData<BuildSummonTen>("/build/summon",cmd.ToJson(), callback);
    }
    //소환건물   소환하기 하트 10스톤
    public void P_BUILD_SUMMON_TEN(byte summontype, NetCallBack callback = null)
    {
        // Builds the same summonType body and uses the same route and response model as
        // P_BUILD_SUMMON, so to the server the two calls differ only in the summontype value
        // passed.
        cmd.Clear();
        cmd.Add("summonType",summontype);

        SendData<BuildSummonTen>("/build/summon", cmd.ToJson(), callback);
    }
    //채굴건물	/mine/make
    public void BUILD_MAKE_MINE(NetCallBack callback = null)
    {
        // Empty body. The response is the base ProtocolModel.
        cmd.Clear();

        SendData<ProtocolModel>("/mine/make", cmd.ToJson(), callback);
    }

    //채굴건물	/mine/info
    public void BUILD_GET_MINEINFO(NetCallBack callback = null)
    {
        // Empty body, typed BuildMineInfoReceiver.
        cmd.Clear();

        SendData<BuildMineInfoReceiver>("/mine/info", cmd.ToJson(), callback);
    }
    
    //채굴건물 덱 저장	/mine/deck
    public void BUILD_MINE_SETDECK(int floor_number, long[] pc_gsn_arr, NetCallBack callback = null)
    {
        // pc_gsn_arr is a long array for the mine calls, unlike the uint lists used by the other
        // decks.
        cmd.Clear();
        cmd.Add("floor_number", floor_number);
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<MineDeckSetting>("/mine/deck", cmd.ToJson(), callback);
    }

    //채굴건물	/mine/take/start
    public void BUILD_MINE_START(int floor_number,long[] pc_gsn_arr, NetCallBack callback = null)
    {
        // Same floor_number and pc_gsn_arr body as the deck save; only the route and response
        // differ.
        cmd.Clear();
        cmd.Add("floor_number",floor_number);
        cmd.Add("pc_gsn_arr",pc_gsn_arr);

        SendData<BuildMineStart>("/mine/take/start", cmd.ToJson(), callback);
    }

	//채굴건물	/mine/take/end
	public void BUILD_MINE_RESULT(bool win,float playingTime, NetCallBack callback = null)
    {
        cmd.Clear();
        // playingTime is a float here, while stage end sends a ulong and honor result an int under
        // the same total_play_sec key.
        cmd.Add("win", win);
        cmd.Add("total_play_sec", playingTime);

        SendData<BuildMineResult>("/mine/take/end", cmd.ToJson(), callback);
    }

    //채굴건물	/mine/harvest
    public void BUILD_MINE_GETITEM(int floor_number, NetCallBack callback = null)
    {
        cmd.Clear();
        // Collects from the given floor only.
        cmd.Add("floor_number",floor_number);

        SendData<BuildMineGetItem>("/mine/harvest", cmd.ToJson(), callback);
    }

    //채굴건물	/mine/pvp/match
    public void BUILD_MINE_MATCH(bool revenge, ulong list_mine_loot_gsn, string userkey,NetCallBack callback = null)
    {
        // revenge is always sent, whatever the other arguments are.
        cmd.Clear();
        cmd.Add("revenge", revenge);
        // A loot id of 0 drops both list_mine_loot_gsn and userkey. A userkey passed with a zero
        // id is therefore never sent.
        if (list_mine_loot_gsn != 0)
        {
            cmd.Add("list_mine_loot_gsn", list_mine_loot_gsn);
            cmd.Add("userkey", userkey);
        }
        SendData<BuildMineMatch>("/mine/pvp/match", cmd.ToJson(), callback);
    }

	//채굴건물	/mine/pvp/start
	public void BUILD_MINE_MATCHSTART(int floor_number,long[] pc_gsn_arr, NetCallBack callback = null)
    {
        // Same body as BUILD_MINE_START, sent to the PvP route and read with the same
        // BuildMineStart model.
        cmd.Clear();
        cmd.Add("floor_number",floor_number);
        cmd.Add("pc_gsn_arr",pc_gsn_arr);

        SendData<BuildMineStart>("/mine/pvp/start", cmd.ToJson(), callback);
    }

	//채굴건물	/mine/pvp/end
	public void BUILD_MINE_MATCHRESULT(bool win,float playingTime, NetCallBack callback = null)
    {
        // Same win and total_play_sec body as BUILD_MINE_RESULT, routed to /mine/pvp/end.
        cmd.Clear();
        cmd.Add("win", win);
        cmd.Add("total_play_sec", playingTime);

        SendData<BuildMineMatchResult>("/mine/pvp/end", cmd.ToJson(), callback);
    }

    //유닛제작소	/build/recipe
    public void BUILD_UNITMIX(uint id, uint[] arrlist, NetCallBack callback = null)
    {
		// The recipe building's id goes under id_ui, and the units to combine under pc_gsn_arr.
		cmd.Clear();
		cmd.Add("id_ui", id);
		cmd.Add("pc_gsn_arr", arrlist);
		
		 SendData<BuildUnitMix>("/build/recipe", cmd.ToJson(), callback);
    }
    
	//신성한 저수지 /build/extract
	public void BUILD_EXTRACT(uint[] arrlist, NetCallBack callback = null)
    {
		// Only the unit array is sent, with no building id.
		cmd.Clear();
		cmd.Add("pc_gsn_arr", arrlist);
		
		 SendData<BuildExtract>("/build/extract", cmd.ToJson(), callback);
    }
    
    //기도의 제단	/build/pray
	public void BUILD_PRAY(bool cash,NetCallBack callback = null)
    {
		// The cash flag is always sent under expend_cash, whether true or false.
		cmd.Clear();
		cmd.Add("expend_cash", cash);
		
		 SendData<BuildPray>("/build/pray", cmd.ToJson(), callback);
    }

	//엘프의 연금소	/build/forge
	public void BUILD_FORGE(byte type,NetCallBack callback = null)
	{
		cmd.Clear();
		// The forge mode is sent as a byte under forgetype.
		cmd.Add("forgetype",type);

		 SendData<ForgeModel>("/build/forge", cmd.ToJson(), callback);
	}

    //신비의 상점	/build/magicstore
    public void BUILD_MAGICSTORE(bool refresh = false, NetCallBack callback = null)
    {
        // refresh defaults to false, so a plain call fetches the store without asking for new
        // stock.
        cmd.Clear();
        cmd.Add("refresh", refresh);

        SendData<MagicStore>("/build/magicstore", cmd.ToJson(), callback);
    }

    //신비의 상점 아이템 구매 /build/magicstore/buy
    public void BUILD_MAGICSTORE_BUY(int slot_number, uint gacha_magic_id, NetCallBack callback = null)
    {
        // Names both the slot and the expected entry id, so the server can match the two when
        // buying.
        cmd.Clear();
        cmd.Add("slot_number", slot_number);
        cmd.Add("gacha_magic_id", gacha_magic_id);

        SendData<MagicStoreBuy>("/build/magicstore/buy", cmd.ToJson(), callback);
    }

    //신비의 상점 구매 슬롯오픈 /build/magicstore/slot/add
    public void BUILD_MAGICSTORE_SLOT_ADD(NetCallBack callback = null)
    {
        // Empty body; the server decides which slot opens next.
        cmd.Clear();

        SendData<MagicStoreAddSlot>("/build/magicstore/slot/add", cmd.ToJson(), callback);
    }

    //건물 최초 구매 /build/buy
    public void BUILD_BUY(uint buildid,NetCallBack callback = null)
    {
        // Same id_ui key as the other building calls; this route is used to buy a building for the
        // first time.
        cmd.Clear();
        cmd.Add("id_ui",buildid);

        SendData<BuildBuy>("/build/buy", cmd.ToJson(), callback);
    }

	#endregion

	#region 영웅 상세
	
	//영웅상세	/board/pc
	public void P_UNIT_BOARD(uint unitId, ulong board_pc_gsn = 0, int type = 0, uint like_cnt = 0, NetCallBack callback = null)
    {
        // pc_id, type and like_cnt are always sent. Their zero defaults are sent as explicit
        // zeros.
        cmd.Clear();
        cmd.Add("pc_id", unitId);
        // board_pc_gsn is sent only when non-zero, so the default 0 leaves the key out.
        if (board_pc_gsn != 0)
        {
            cmd.Add("board_pc_gsn", board_pc_gsn);
        }
        cmd.Add("type", type);
        cmd.Add("like_cnt", like_cnt);

        SendData<NpcBoardModel>("/board/pc", cmd.ToJson(), callback);

    }

	//코멘트 추가	/board/pc/insert
    public void P_UNIT_BOARD_ADD(uint npc_id, string comment, NetCallBack callback = null)
    {
        // The comment text is sent unchanged under comment.
        cmd.Clear();
        cmd.Add("pc_id", npc_id);
        cmd.Add("comment", comment);

        SendData<AddNpcBoardModel>("/board/pc/insert", cmd.ToJson(), callback);
    }

	//코멘트 좋아요	/board/pc/like
    public void P_UNIT_BOARD_LIKE(ulong _id, NetCallBack callback = null)
    {
        // Only the board entry id is sent; the unit is not needed to like an entry.
        cmd.Clear();
        cmd.Add("board_pc_gsn", _id);

        SendData<SetNpcBoardModel>("/board/pc/like", cmd.ToJson(), callback);
    }

    //코멘트 삭제	/board/pc/del
    public void P_UNIT_BOARD_DELETE(uint pc_id, ulong _id, NetCallBack callback = null)
    {
        // Deletion names both the unit and the entry.
        cmd.Clear();
        cmd.Add("pc_id", pc_id);
        cmd.Add("board_pc_gsn", _id);

        SendData<DeleteNpcBoardModel>("/board/pc/del", cmd.ToJson(), callback);
    }

	#endregion

	#region 유닛

	//판매	/pc/sell
    public void P_UNIT_SELL(List<uint> pc_sn_arr, NetCallBack callback = null)
    {
        // The unit list goes out as pc_gsn_arr, the same key the deck and start calls use.
        cmd.Clear();
		cmd.Add("pc_gsn_arr",pc_sn_arr);

        SendData<PcSellModel>("/pc/sell",cmd.ToJson(),callback);
    }

	//강화
    public void P_UNIT_MAXLEVEL(int idx, NetCallBack callback = null)
    {
        // The int argument is sent as pc_gsn.
        cmd.Clear();
        cmd.Add("pc_gsn", idx);

        SendData<UnitMaxLevel>("/pc/level/max", cmd.ToJson(), callback);
    }

	//성급
    public void P_UNIT_STARUP(int idx, NetCallBack callback = null)
    {
        // Same body as P_UNIT_MAXLEVEL and reuses the UnitMaxLevel response model; only the route
        // differs.
        cmd.Clear();
        cmd.Add("pc_gsn", idx);

        SendData<UnitMaxLevel>("/pc/upstar", cmd.ToJson(), callback);
    }

	//각성
    public void P_UNIT_AWAKEN(uint gsn, NetCallBack callback = null)
    {
        // Takes a uint gsn, where the two methods above take an int.
        cmd.Clear();
        cmd.Add("pc_gsn", gsn);

        SendData<UnitAwaken>("/pc/awaken", cmd.ToJson(), callback);
    }

    //대표유닛 변경 /pc/rep/switch
    public void P_UNIT_LEADER_SWITCH(uint orginUnitGsn, uint newUnitGsn, NetCallBack callback = null)
    {
        // Both the current and the new leader are sent so the server can swap them.
        cmd.Clear();
        cmd.Add("org_rep_pc_gsn", orginUnitGsn);
        cmd.Add("new_rep_pc_gsn", newUnitGsn);

        SendData<UnitLeaderSwitchingModel>("/pc/rep/switch", cmd.ToJson(), callback);
    }

    //영웅 잠금 /pc/lock
    public void P_UNIT_LOCK(uint unitGsn, NetCallBack callback = null)
    {
        // Only one unit per call, unlike keep and unkeep, which take arrays.
        cmd.Clear();
        cmd.Add("pc_gsn", unitGsn);

        SendData<UnitLockModel>("/pc/lock", cmd.ToJson(), callback);
    }

    //영웅 낙인하기 /pc/keep
    public void P_UNIT_KEEP(uint[] unitGsn, NetCallBack callback = null)
    {
        // Several units go out under pc_gsn_arr.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", unitGsn);

        SendData<ProtocolModel>("/pc/keep", cmd.ToJson(), callback);
    }

    //영웅 낙인풀기 /pc/unkeep
    public void P_UNIT_UNKEEP(uint[] unitGsn, NetCallBack callback = null)
    {
        // Mirror of keep with the same array body, routed to /pc/unkeep.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", unitGsn);

        SendData<ProtocolModel>("/pc/unkeep", cmd.ToJson(), callback);
    }

    //영웅 스킬순서변경 /pc/skill/order
    public void P_UNIT_SKILL_ORDER(uint unitGsn, string skillorder, NetCallBack callback = null)
    {
        // skill_order is a single string. Its format is whatever the caller builds.
        cmd.Clear();
        cmd.Add("pc_gsn", unitGsn);
        cmd.Add("skill_order", skillorder);

        SendData<UnitSkillOrderModel>("/pc/skill/order", cmd.ToJson(), callback);
    }
	#endregion

	#region 골드 상점

	//골드상점 구매	/store/buy
    public void P_SHOP_BUY(int storeid, NetCallBack callback = null)
    {
        // storeid only; the product is implied by the store entry.
        cmd.Clear();
        cmd.Add("storeid", storeid);

        SendData<ShopBuy>("/store/buy", cmd.ToJson(), callback);
    }

	//골드상점 구매	/store/item/buy
	public void P_SHOP_ITEM_BUY(int storeid, int item_id, NetCallBack callback = null)
    {

        // Adds item_id alongside storeid, which is what separates it from P_SHOP_BUY.
        cmd.Clear();
        cmd.Add("storeid", storeid);
        cmd.Add("item_id", item_id);

        SendData<ShopItemBuy>("/store/item/buy", cmd.ToJson(), callback);
    }

    #endregion

	#region 캐쉬상점

	//캐쉬상점 패키지구매(캐쉬)	/store/purchase/package/ready
    public void P_PACKAGE_BUY(uint product_gsn, NetCallBack callback = null)
    {
        // Only the product id is sent under product_gsn.
        cmd.Clear();
        cmd.Add("product_gsn", product_gsn);

        SendData<EventShopBuy>("/store/purchase/package/ready", cmd.ToJson(), callback);
    }

	//캐시상점 패키지구매(마켓) 안드로이드 /store/purchase/package
	public void P_PACKAGE_END(uint product_gsn, string receipt_json_str, string signature, NetCallBack callback)
	{
		// Carries the market's receipt JSON together with its signature.
		cmd.Clear();
		cmd.Add("product_gsn", product_gsn);
		cmd.Add("receipt_json_str", receipt_json_str);
		cmd.Add("signature", signature);

		SendData<CashBuyEnd>("/store/purchase/package", cmd.ToJson (), callback);
	}

	/// <summary>
	/// Overload for the same route that sends receipt_str and no signature key. The argument list
	/// chooses which body is sent.
	/// </summary>
	public void P_PACKAGE_END(uint product_gsn, string receipt_str, NetCallBack callback)
	{
		cmd.Clear();
		cmd.Add("product_gsn", product_gsn);
		cmd.Add("receipt_str", receipt_str);

		SendData<CashBuyEnd>("/store/purchase/package", cmd.ToJson (), callback);
	}

	//캐쉬상점 일반구매(캐쉬)	/store/purchase/ready
    public void P_CASHBUY_START(uint storeid, NetCallBack callback)
    {
        // storeid is a uint here, while the gold shop takes an int.
        cmd.Clear();
        cmd.Add("storeid", storeid);

        SendData<CashBuyStart>("/store/purchase/ready", cmd.ToJson(), callback);
    }
	//캐시상점 일반구매(마켓) 안드로이드 /store/purchase/normal
	public void P_CASHBUY_END(string receipt_json_str, string signature, NetCallBack callback)
	{
		// Two-field receipt body (receipt_json_str and signature), like the package variant but
		// without a product id.
		cmd.Clear();
		cmd.Add("receipt_json_str", receipt_json_str);
		cmd.Add("signature", signature);

		SendData<CashBuyEnd>("/store/purchase/normal", cmd.ToJson (), callback);
	}

	/// <summary>
	/// Single-field receipt overload sent to the same /store/purchase/normal route.
	/// </summary>
	public void P_CASHBUY_END(string receipt_str, NetCallBack callback)
	{
		cmd.Clear();
		cmd.Add("receipt_str", receipt_str);

		SendData<CashBuyEnd>("/store/purchase/normal", cmd.ToJson (), callback);
	}

    /// <summary>
    /// The coupon text is sent as given and the result is typed CouponEnd.
    /// </summary>
    public void P_COUPON_START(string coupon, NetCallBack callback)
    {
        cmd.Clear();
        cmd.Add("coupon", coupon);

        SendData<CouponEnd>("/store/coupon", cmd.ToJson(), callback);
    }

    #endregion

	#region Arena

	//Arena 오픈 /arena/open
    public void P_ARENA_OPEN(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // Same body and response model as the deck save below; only the route differs.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<ArenaDeckSettingModel>("/arena/open", cmd.ToJson(), callback);
    }

    //Arena 덱 저장	/arena/deck
    public void P_ARENA_DECK_SETTING(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // Saves the deck without opening anything, using the same pc_gsn_arr key.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<ArenaDeckSettingModel>("/arena/deck", cmd.ToJson(), callback);
    }
    //Arena	/arena/info 
    public void P_ARENA_MAIN(NetCallBack callback = null)
    {
        // Empty body, typed ArenaMainModel.
        cmd.Clear();

        SendData<ArenaMainModel>("/arena/info", cmd.ToJson(), callback);
    }

    //Arena	/arena/match 매칭 
    public void P_ARENA_MATCH(string userkey, ulong list_arena_battle_gsn = 0, bool revenge = false, NetCallBack callback = null)
    {
        // Each optional field is decided separately. A battle id of 0 is left out, and userkey is
        // sent whenever it is non-null, even without a battle id.
        cmd.Clear();
        if (list_arena_battle_gsn != 0)
        {
            cmd.Add("list_arena_battle_gsn", list_arena_battle_gsn);
        }
        // Only null is filtered; an empty string is still sent as userkey.
        if (userkey != null)
        {
            cmd.Add("userkey", userkey);
        }
        // revenge is always present and defaults to false.
        cmd.Add("revenge", revenge);

        SendData<ArenaMatchModel>("/arena/match", cmd.ToJson(), callback);
    }
    /// <summary>
    /// The route is /arena/attack and the only field is the attacking deck.
    /// </summary>
    public void P_ARENA_START(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("pc_gsn_arr",pc_gsn_arr);

        SendData<ArenaStartModel>("/arena/attack", cmd.ToJson(), callback);
    }
    //Arena	종료 /arena/result
    public void P_ARENA_END(bool isWin, float playingTime,NetCallBack callback = null)
    {
        // win and a float playing time are sent, the same shape the PvP and mine results use.
        cmd.Clear();
        cmd.Add("win", isWin);
        cmd.Add("total_play_sec", playingTime);
        
        SendData<ArenaEndModel>("/arena/result", cmd.ToJson(), callback);
    }

    //지난주 1빠 체크 /arena/info/latest
    public void P_ARENA_LATEST(NetCallBack callback = null)
    {
        // Empty body, typed ArenaLatestModel.
        cmd.Clear();

        SendData<ArenaLatestModel>("/arena/info/latest", cmd.ToJson(), callback);
    }

	#endregion

	#region 챌린지 투기장

    //pvp 오픈 /pvp/open
    public void P_PVP_OPEN(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // PvP counterpart of arena open, with the same body shape but its own route and model.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<PvpDeckSettingModel>("/pvp/open", cmd.ToJson(), callback);
    }

    //pvp 덱 저장	/pvp/deck
    public void P_PVP_DECK_SETTING(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // Same pc_gsn_arr body as P_PVP_OPEN, sent to /pvp/deck.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<PvpDeckSettingModel>("/pvp/deck", cmd.ToJson(), callback);
    }
    //pvp	/pvp/info
    public void P_PVP_MAIN(NetCallBack callback = null)
    {
        // Empty body, typed PvpMainModel.
        cmd.Clear();

        SendData<PvpMainModel>("/pvp/info", cmd.ToJson(), callback);
    }
    //pvp	/pvp/match 매칭
    public void P_PVP_MATCH(string userkey, ulong list_pvp_battle_gsn = 0, bool revenge = false, NetCallBack callback = null)
    {
        // Same optional-field rules as arena matching. The battle id key is list_pvp_battle_gsn,
        // sent only when non-zero.
        cmd.Clear();
        if (list_pvp_battle_gsn != 0)
        {
            cmd.Add("list_pvp_battle_gsn", list_pvp_battle_gsn);
        }
        if (userkey != null)
        {
            cmd.Add("userkey", userkey);
        }
        cmd.Add("revenge", revenge);

        SendData<PvpMatchModel>("/pvp/match", cmd.ToJson(), callback);
    }
    /// <summary>
    /// Routed to /pvp/attack. P_FRIEND_PVPSTART reuses the same PVPStartModel.
    /// </summary>
    public void P_PVP_START(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<PVPStartModel>("/pvp/attack", cmd.ToJson(), callback);
    }

    //pvp	종료 /pvp/result
    public void P_PVP_END(bool isWin, float playingTime, NetCallBack callback = null)
    {
        // Same win and total_play_sec body as the arena end.
        cmd.Clear();
        cmd.Add("win", isWin);
        cmd.Add("total_play_sec", playingTime);

        SendData<PVPEndModel>("/pvp/result", cmd.ToJson(), callback);
    }
    //지난주 1빠 체크 /pvp/info/latest
    public void P_PVP_LATEST(NetCallBack callback = null)
    {
        // Empty body, typed PVPLatestModel.
        cmd.Clear();

        SendData<PVPLatestModel>("/pvp/info/latest", cmd.ToJson(), callback);
    }
    #endregion

	#region 길드 관련

	//출정덱 등록	/guild/deck
	public void P_GUILD_DECK(List<uint> gsnlist, NetCallBack callback = null)
    {
        // Registers a deck for the guild under pc_gsn_arr and expects only the base ProtocolModel
        // back.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", gsnlist);

        SendData<ProtocolModel>("/guild/deck", cmd.ToJson(), callback);
    }

	//길드생성	/guild/make
    public void P_GUILD_MAKE(string guildname, byte jointype, ushort joinacceptlv, string notice, string intro, NetCallBack callback = null)
    {
        // join_type goes out as a byte here, but as a ushort in P_GUILD_JOINTYPE_CHANGE.
        cmd.Clear();
        cmd.Add("guildname", guildname);
        cmd.Add("join_type", jointype);
        cmd.Add("join_accept_level", joinacceptlv);
        cmd.Add("guild_notice", notice);
        cmd.Add("guild_introduce", intro);

        SendData<GuildInfoModel>("/guild/make", cmd.ToJson(), callback);
    }

	//길드정보	/guild/info
	public void P_GUILD_INFO(NetCallBack callback = null)
    {
        // Empty body; the answer shares GuildInfoModel with guild creation.
        cmd.Clear();

        SendData<GuildInfoModel>("/guild/info", cmd.ToJson(), callback);
    }

	//길드멤버리스트	/guild/members
	public void P_GUILD_MEMBER_LIST(NetCallBack callback = null)
    {
        // Own guild's members; no guild id is sent.
        cmd.Clear();

        SendData<GuildMemberListModel>("/guild/members", cmd.ToJson(), callback);
    }

    //다른 길드 멤버 리스트	/guild/etc/members
    public void P_GUILD_OTHER_MEMBER_LIST(uint guildgsn, NetCallBack callback = null)
    {
        // Same response model as the own-guild member list, with the other guild named by
        // guild_gsn.
        cmd.Clear();
        cmd.Add("guild_gsn", guildgsn);

        SendData<GuildMemberListModel>("/guild/etc/members", cmd.ToJson(), callback);
    }

	//최근 길드 리스트	/guild/list/lately
	public void P_GUILD_LATELY(uint guildgsn, NetCallBack callback = null)
    {
        // A guild_gsn is sent even though the route lists recent guilds.
        cmd.Clear();
        cmd.Add("guild_gsn", guildgsn);

        SendData<LatelyGuildInfoModel>("/guild/list/lately", cmd.ToJson(), callback);
    }

	//길드명 혹은 길드인덱스로 검색	/guild/search
    public void P_GUILD_SEARCH(uint guildgsn, string guildname, NetCallBack callback = null)
    {
        // Both the id and the name are always sent, so a caller searching by one passes a
        // placeholder for the other.
        cmd.Clear();
        cmd.Add("guild_gsn", guildgsn);
        cmd.Add("guild_name", guildname);

        SendData<TempGuildDataModel>("/guild/search", cmd.ToJson(), callback);
    }

	//길드가입신청	/guild/join
    public void P_GUILD_JOIN(uint guildgsn, NetCallBack callback = null)
    {
        // Only the target guild is sent.
        cmd.Clear();
        cmd.Add("guild_gsn", guildgsn);

        SendData<GuildDefaultModel>("/guild/join", cmd.ToJson(), callback);
    }

	//길드 가입 대기 리스트	/guild/join/list
	public void P_GUILD_JOIN_LIST(NetCallBack callback = null)
    {
        // Empty body, typed GuildStandByListModel.
        cmd.Clear();

        SendData<GuildStandByListModel>("/guild/join/list", cmd.ToJson(), callback);
    }

	//길드가입취소	/guild/cancel
	public void P_GUILD_CANCEL(NetCallBack callback = null)
    {
        // Empty body; the pending application is identified on the server side.
        cmd.Clear();

        SendData<GuildDefaultModel>("/guild/cancel", cmd.ToJson(), callback);
    }

	//길드원승인	/guild/approve
    public void P_GUILD_APPROVE(string userkey, NetCallBack callback = null)
    {
        // The applicant is named by userkey.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<GuildDefaultModel>("/guild/approve", cmd.ToJson(), callback);
    }

	//길드원 거절	/guild/reject
    public void P_GUILD_REJECT(string userkey, NetCallBack callback = null)
    {
        // Same userkey body as approve, sent to /guild/reject.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<GuildDefaultModel>("/guild/reject", cmd.ToJson(), callback);
    }

	//길드탈퇴	/guild/leave
    public void P_GUILD_LEAVE(NetCallBack callback = null)
    {
        // Shares GuildExitMode with guild deletion.
        cmd.Clear();

        SendData<GuildExitMode>("/guild/leave", cmd.ToJson(), callback);
    }

	//길드홍보변경	/guild/notice/change
    public void P_GUILD_NOTICE_CHANGE(string guildnotice, NetCallBack callback = null)
    {
        // The new text is sent whole under guild_notice.
        cmd.Clear();
        cmd.Add("guild_notice", guildnotice);

        SendData<GuildDefaultModel>("/guild/notice/change", cmd.ToJson(), callback);
    }

	//길드소개변경	/guild/introduce/change
	public void P_GUILD_INTRODUCE_CHANGE(string guildintroduce,NetCallBack callback = null)
    {
        // The new text is sent whole under guild_introduce.
        cmd.Clear();
        cmd.Add("guild_introduce", guildintroduce);

        SendData<GuildDefaultModel>("/guild/introduce/change", cmd.ToJson(), callback);
    }

	//길드 가입 방식 변경	/guild/jointype/change
	public void P_GUILD_JOINTYPE_CHANGE(ushort jointype, ushort joinacceptlevel, NetCallBack callback = null)
    {
        // Both join_type and join_accept_level are sent together; neither can be changed alone
        // through this call.
        cmd.Clear();
        cmd.Add("join_type", jointype);
        cmd.Add("join_accept_level", joinacceptlevel);

        SendData<GuildDefaultModel>("/guild/jointype/change", cmd.ToJson(), callback);
    }

	//길드금액 기부	/guild/donate
    public void P_GUILD_CONTRIBUTION(uint gold, NetCallBack callback = null)
    {
        // The response is typed GuildMakeModel rather than a donation-specific model.
        cmd.Clear();
        cmd.Add("gold", gold);

        SendData<GuildMakeModel>("/guild/donate", cmd.ToJson(), callback);
    }

	//길드 기부 리스트	/guild/donate/history
	public void P_GUILD_DONATE_HISTORY(ulong lastIdx, NetCallBack callback = null, int limit = 30)
    {
        // lastIdx is always sent, including 0.
        cmd.Clear();
        cmd.Add("list_guild_donation_gsn", lastIdx);
        // A lastIdx of 0 empties NetData's donation history before the request, so the first page
        // starts from an empty list. Non-zero pages leave the cached list untouched.
        if (lastIdx == 0)
        {
            Immortal<NetData>.instance.MyGuildInfoData.donationHistoryList.Clear();
        }

        SendData<GuildDonateHistoryModel>("/guild/donate/history", cmd.ToJson(), callback);
    }

	//길마 임명하기	/guild/master/change
    public void P_GUILD_MASTER_CHANGE(string userkey, NetCallBack callback = null)
    {
        // The new master is named by userkey.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<GuildDefaultModel>("/guild/master/change", cmd.ToJson(), callback);
    }

    //길마 사칙이양	/guild/master/assign
    public void P_GUILD_MASTER_ASSIGN(NetCallBack callback = null)
    {
        // Empty body, sent to /guild/master/assign.
        cmd.Clear();

        SendData<GuildDefaultModel>("/guild/master/assign", cmd.ToJson(), callback);
    }

	//장로-부길마 임명하기, 일반-장로 임명하기	/guild/position/change
    public void P_GUILD_POSITION_CHANGE(string userkey, NetCallBack callback = null)
    {
        // Only the member is named; the target position is not sent.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<GuildDefaultModel>("/guild/position/change", cmd.ToJson(), callback);
    }

	//길드원 강퇴	/guild/ban
    public void P_GUILD_BAN(string userkey, NetCallBack callback = null)
    {
        // The member to remove is named by userkey.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<GuildDefaultModel>("/guild/ban", cmd.ToJson(), callback);
    }

	//길드해산	/guild/delete
    public void P_GUILD_DELETE(NetCallBack callback = null)
    {
        // Empty body; the caller's guild is implied.
        cmd.Clear();

        SendData<GuildExitMode>("/guild/delete", cmd.ToJson(), callback);
    }

    #region 길드 경험치 상점
    //길드 경험치 상점 /guild/buff/buy
    public void P_GUILD_BUFF_BUY(uint storeid, NetCallBack callback = null)
    {
        // storeid is sent alone under the guild buff route.
        cmd.Clear();
        cmd.Add("storeid", storeid);

        SendData<GuildBuffBuyModel>("/guild/buff/buy", cmd.ToJson(), callback);
    }

	//길드/채팅/게시판/자유대화	/board/guild
    public void P_GUILD_BOARD(uint id, NetCallBack callback = null)
    {
        // A non-zero id requests a page after that post. An id of 0 clears NetData.GuildBoardList
        // and omits the key, so the list is refilled from an empty start.
        cmd.Clear();
        if (id != 0)
        {
            cmd.Add("board_guild_gsn", id);
        }
        else
        {
            Immortal<NetData>.instance.GuildBoardList.Clear();
        }

        SendData<GuildBoardModel>("/board/guild", cmd.ToJson(), callback);
    }

	//자유대화 게시물 추가	/board/guild/insert
    public void P_GUILD_BOARD_INSERT(string title, string comment, NetCallBack callback = null)
    {
        // Title and body are sent unchanged.
        cmd.Clear();
        cmd.Add("title", title);
        cmd.Add("comment", comment);

        SendData<GuildBoarInsertdModel>("/board/guild/insert", cmd.ToJson(), callback);
    }

	//자유대화 게시물 삭제	/board/guild/del
	public void P_GUILD_BOARD_DELETE(ulong id,NetCallBack callback = null)
    {
        // The post id is a ulong here, while the board read takes a uint.
        cmd.Clear();
        cmd.Add("board_guild_gsn", id);

        SendData<GuildDefaultModel>("/board/guild/del", cmd.ToJson(), callback);
    }

    #endregion
	#region 길드전

	//길드전 메인 길드점령전 메인화면 보여줄 정보 	/guild/war/info
	public void P_GUILD_WAR_INFO(NetCallBack callback = null)
    {
        // Empty body, typed GuildWarMainModel.
        cmd.Clear();

        SendData<GuildWarMainModel>("/guild/war/info", cmd.ToJson(), callback);
    }

	//캠프보기	/guild/war/camps
	public void P_GUILD_WAR_CAMPS(uint territoryid, NetCallBack callback = null)
    {
        // Only territory_id is sent to list its camps.
        cmd.Clear();
        cmd.Add("territory_id", territoryid);

        SendData<GuildWarCampModel>("/guild/war/camps", cmd.ToJson(), callback);
    }

	//스테이지 선택시(전투시작)	/guild/war/attack
	//expend_cash: false는 프리, true는 캐쉬
	public void P_GUILD_WAR_START(uint territoryid, uint campid, uint terrguildgsn,List<uint> npcList, NetCallBack callback = null)
    {
        cmd.Clear();
        // expend_cash is not a parameter. It is true only when NetData's GuildWarTicketPaidRuby
        // equals PAID and false for any other value.
        cmd.Add("expend_cash", Immortal<NetData>.instance.GuildWarTicketPaidRuby == NetData.GuildWarPaidType.PAID ? true : false);
        cmd.Add("territory_id", territoryid);
        cmd.Add("camp_id", campid);
        cmd.Add("terr_guild_gsn",terrguildgsn);
		// The attacking units go last under pc_gsn_arr, the same key every other deck uses.
		cmd.Add("pc_gsn_arr",npcList);

        SendData<GuildWarStartModel>("/guild/war/attack", cmd.ToJson(), callback);
    }

	//전투종료	/guild/war/attack/result
	public void P_GUILD_WAR_END(bool bwin, NetCallBack callback = null)
    {
        // Only the outcome is sent; the battle is identified on the server side.
        cmd.Clear();
        cmd.Add("win", bwin);

        SendData<GuildWarEndModel>("/guild/war/attack/result", cmd.ToJson(), callback);
    }

	//보상받기	/guild/war/reward/take
	public void P_GUILD_WAR_REWARD(uint territoryid, NetCallBack callback = null)
    {
        // Only territory_id is sent to claim the reward.
        cmd.Clear();
        cmd.Add("territory_id", territoryid);

        SendData<GuildDefaultModel>("/guild/war/reward/take", cmd.ToJson(), callback);
    }

	//캠프 포기	/guild/war/giveup
	public void P_GUILD_WAR_GIVEUP(uint territoryid, NetCallBack callback = null)
    {
        // Same territory_id body as the reward call, sent to /guild/war/giveup.
        cmd.Clear();
        cmd.Add("territory_id", territoryid);

        SendData<GuildDefaultModel>("/guild/war/giveup", cmd.ToJson(), callback);
    }

	//전투준비	/guild/war/ready
	public void P_GUILD_WAR_READY(uint territoryid, uint campid, NetCallBack callback = null)
    {
        // territory_id and camp_id are sent, without a guild id or deck.
        cmd.Clear();
        cmd.Add("territory_id", territoryid);
        cmd.Add("camp_id", campid);

        SendData<GuildWarReadyModel>("/guild/war/ready", cmd.ToJson(), callback);
    }

	//전투가 끝나고 이겼을때 호출해 줘야할 api	/guild/war/attack/empty
	public void P_GUILD_WAR_START_EMPTY(uint terriid, uint campid, uint terrguildgsn, NetCallBack callback = null)
    {
        // Same territory, camp and guild keys as P_GUILD_WAR_START, but without a deck or
        // expend_cash.
        cmd.Clear();
        cmd.Add("territory_id", terriid);
        cmd.Add("camp_id", campid);
        cmd.Add("terr_guild_gsn", terrguildgsn);

        SendData<GuildWarStartEmptyModel>("/guild/war/attack/empty", cmd.ToJson(), callback);
    }

	/// <summary>
	/// Sends guild_gsn and territory_id, typed GuildWarOccupyModel.
	/// </summary>
	public void P_GUILD_WAR_OCCUPY(uint guildgsn, uint terrid, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("guild_gsn", guildgsn);
        cmd.Add("territory_id", terrid);

        SendData<GuildWarOccupyModel>("/guild/war/occupy", cmd.ToJson(), callback);
    }
    //점령전 캠프 정보	/guild/war/dcamps
	public void P_GUILD_WAR_OCCUPY_USER(uint guildgsn, uint terrid, NetCallBack callback = null)
    {
        // Same two fields as P_GUILD_WAR_OCCUPY in the opposite insertion order, routed to
        // /guild/war/dcamps.
        cmd.Clear();
        cmd.Add("territory_id", terrid);
        cmd.Add("guild_gsn", guildgsn);

        SendData<GuildWarOccupyUserModel>("/guild/war/dcamps", cmd.ToJson(), callback);
    }

	#endregion

	#region 길드 매일 출석

	//매일 출석 /guild/attend
	public void P_GUILD_ATTEND(NetCallBack callback = null)
    {
        // Empty body, typed GuildAttendModel.
        cmd.Clear();

        SendData<GuildAttendModel>("/guild/attend", cmd.ToJson(), callback);
    }

	//길드원 랭킹 /guild/ranks
	public void P_GUILD_RANK(NetCallBack callback = null)
    {
        // Empty body, typed GuildRankModel.
        cmd.Clear();

        SendData<GuildRankModel>("/guild/ranks", cmd.ToJson(), callback); 
    }

	#endregion

	#endregion

	#region 명예의 전쟁

	//명예의 전쟁 오픈 /honor/battle/open
    public void P_HONOR_OPEN(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // Same pc_gsn_arr body as the honor deck save, sharing HonorDeckSettingModel.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<HonorDeckSettingModel>("/honor/battle/open", cmd.ToJson(), callback);
    }

	//명예의 전쟁 출정덱 세팅	/honor/battle/deck
	public void P_HONOR_DECK_SETTING(List<uint> pc_gsn_arr, NetCallBack callback = null)
    {
        // Saves the honor deck without the open step.
        cmd.Clear();
        cmd.Add("pc_gsn_arr", pc_gsn_arr);

        SendData<HonorDeckSettingModel>("/honor/battle/deck", cmd.ToJson(), callback);
    }
    //명예의 전쟁 메인	/honor/battle/info
    public void P_HONOR_MAIN(NetCallBack callback = null)
    {
        // Empty body, typed HonorMainModel.
        cmd.Clear();

        SendData<HonorMainModel>("/honor/battle/info", cmd.ToJson(), callback);
    }

	//명예의 전쟁 매칭	/honor/battle/match
    public void P_HONOR_MATCH(NetCallBack callback = null)
    {
        // Unlike arena and PvP matching, this sends no fields at all.
        cmd.Clear();

        SendData<HonorMatchModel>("/honor/battle/match", cmd.ToJson(), callback);
    }

	//명예의 전쟁 전투 시작 /honor/battle/attack
    public void P_HONOR_START(string strTargetUserKey, List<uint> pc_gsn_arr,int nUserRank, int nTargetRank, NetCallBack callback = null)
    {
        // Both ranks are supplied by the caller and sent alongside the target's userkey.
        cmd.Clear();
        cmd.Add("userkey", strTargetUserKey);
        cmd.Add("pc_gsn_arr", pc_gsn_arr);
        cmd.Add("user_rank", nUserRank);
        cmd.Add("target_rank", nTargetRank);
        SendData<HonorStartModel>("/honor/battle/attack", cmd.ToJson(), callback);
    }

	//결과 전송	/honor/battle/result
    public void P_FAME_RESULT(bool win, int total_play_sec, int user_rank, int target_rank, NetCallBack callback = null)
    {
        // total_play_sec is an int here. The same rank pair is echoed back as user_rank and
        // target_rank.
        cmd.Clear();
        cmd.Add("win", win);
        cmd.Add("total_play_sec", total_play_sec);
        cmd.Add("user_rank", user_rank);
        cmd.Add("target_rank", target_rank);

        SendData<FameResultModel>("/honor/battle/result", cmd.ToJson(), callback);

    }

	//명예의 전쟁 최근 1빠	/honor/battle/info/latest
    public void P_HONOR_LATEST(NetCallBack callback = null)
    {
        // Empty body, typed HonorLatestModel.
        cmd.Clear();

        SendData<HonorLatestModel>("/honor/battle/info/latest", cmd.ToJson(), callback);
    }

	//명예의 전쟁 상점	/honor/battle/store
    public void P_HONOR_SHOP(bool refresh,NetCallBack callback)
    {
        // Both refresh and callback are required; neither has a default.
        cmd.Clear();
        cmd.Add("refresh", refresh);

        SendData<HonorShopModel>("/honor/battle/store", cmd.ToJson(), callback);
    }

	//명예의 전쟁 구매	/honor/battle/store/buy
    public void P_HONOR_SHOP_BUY(int slot_number, uint gacha_honor_id, NetCallBack callback)
    {
        // Same slot and entry pairing as the magic store purchase, under gacha_honor_id.
        cmd.Clear();
        cmd.Add("slot_number", slot_number);
        cmd.Add("gacha_honor_id", gacha_honor_id);

        SendData<HonorShopBuyModel>("/honor/battle/store/buy", cmd.ToJson(), callback);
    }
    #endregion

	#region 월드보스

	//월드보스 정보
    public void P_WORLDBOSS_INFO(uint worldbossStageId_ui, NetCallBack callback = null)
    {
        // The stage id goes under the camelCase key worldbossStageId_ui.
        cmd.Clear();
        cmd.Add("worldbossStageId_ui", worldbossStageId_ui);

        SendData<WorldBossInfoModel>("/worldboss/info", cmd.ToJson(), callback);
    }
	//월드보스 기록 보기
    public void P_WORLDBOSS_BEST(uint worldbossStageId_ui, NetCallBack callback = null)
    {
        // Same single-key body as the info call, routed to /worldboss/best.
        cmd.Clear();
        cmd.Add("worldbossStageId_ui", worldbossStageId_ui);

        SendData<WorldBossBestModel>("/worldboss/best", cmd.ToJson(), callback);
    }
	//월드보스 이벤트 참여
    public void P_WORLDBOSS_START(uint worldbossStageId_ui, List<uint> pc_gsn_arr, List<uint> item_id_arr,bool expend_cash = false, NetCallBack callback = null)
    {
        // Sends the stage, the deck, the item list and the cash flag together; expend_cash
        // defaults to false.
        cmd.Clear();
        cmd.Add("worldbossStageId_ui", worldbossStageId_ui);
        cmd.Add("pc_gsn_arr", pc_gsn_arr);
        cmd.Add("item_id_arr", item_id_arr);
        cmd.Add("expend_cash", expend_cash);
        SendData<WorldBossStartModel>("/worldboss/start", cmd.ToJson(), callback);
    }

    /// <summary>
    /// damage is a ulong, so large totals fit; the play time is an int.
    /// </summary>
    public void P_WORLDBOSS_END(ulong damage, int total_play_sec, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("damage", damage);
        cmd.Add("total_play_sec", total_play_sec);

        SendData<WorldBossEndModel>("/worldboss/end", cmd.ToJson(), callback);
    }

    #endregion

    ///UTIL테스트
    #region TEST
    public void P_DAILYTICKET_RESET_TEST(uint daily_ticket_id, ushort daily_ticket_cnt, NetCallBack callback = null)
    {
        // Sends a ticket id with a ushort count to /item/ticket/init.
        cmd.Clear();
        cmd.Add("daily_ticket_id", daily_ticket_id);
        cmd.Add("daily_ticket_cnt", daily_ticket_cnt);

        SendData<DailyTicketResetTest>("/item/ticket/init", cmd.ToJson(), callback);
    }
    #endregion

	#region 업적 관련
	//업적	
	public void P_QUEST_ADD(List<uint> questidarr,List<uint> addstatearr, NetCallBack callback = null)
	{
		// The two lists are sent as separate arrays, quest_id_arr and add_state_arr.
		cmd.Clear();
        cmd.Add("quest_id_arr", questidarr);
        cmd.Add("add_state_arr", addstatearr);

		SendData<QuestInfoModel>("/quest/add", cmd.ToJson(), callback);
	}
	
	//업적	보상

	public void P_QUEST_CLEAR(uint questid, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("quest_id", questid);
        // The caller's callback is not passed to SendData directly. The response is wrapped in an
        // action handed to MissionManager.AddQuestUpdate, so the caller's code runs whenever that
        // manager invokes the action.
        NetCallBack netClearCallBack = delegate(TinyJSON.Variant json)
        {
            Immortal<MissionManager>.instance.AddQuestUpdate(
                () =>
                {                    
                    // callback defaults to null, so the wrapper checks it before forwarding the
                    // same json it received.
                    if (callback != null)
                        callback(json);
                }
                );
        };
        SendData<QuestClearModel>("/quest/clear", cmd.ToJson(), netClearCallBack);
    }

    /// <summary>
    /// Bulk form of P_QUEST_CLEAR with the same MissionManager wrapping, sending several ids under
    /// quest_id_arr.
    /// </summary>
    public void P_QUEST_CLEARS(List<uint> questidarr, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("quest_id_arr", questidarr);
        NetCallBack netClearCallBack = delegate (TinyJSON.Variant json)
        {
            Immortal<MissionManager>.instance.AddQuestUpdate(
                () =>
                {
                    if (callback != null)
                        callback(json);
                }
                );
        };
        SendData<QuestAllClearModel>("/quest/clears", cmd.ToJson(), netClearCallBack);
    }
    
    //일일 업적 보상 /quest/clear/all
    public void P_QUEST_ALL(NetCallBack callback = null)
    {
        // Unlike the two clear calls above, this passes the callback straight through without
        // MissionManager.
        cmd.Clear();

        SendData<QuestAllClearModel>("/quest/clear/all", cmd.ToJson(), callback);
    }
     //업적 업데이트
	public void P_QUEST_UPDATE (NetCallBack callback = null)
	{
		// The route is /quest/list and the response is typed QuestUpdate.
		cmd.Clear();
		
		SendData<QuestUpdate>("/quest/list", cmd.ToJson(), callback);
	}
    #endregion

	#region 친구
	//추천친구 /friend/recommand
    public void P_FRIEND_RECOMMAND(NetCallBack callback = null)
    {
        // Empty body, typed RecommandFriendModel.
        cmd.Clear();

        SendData<RecommandFriendModel>("/friend/recommand", cmd.ToJson(), callback);
    }
    //친구목록  /friend/list
    public void P_FRIEND_LIST(NetCallBack callback = null)
    {
        // Empty body, typed FriendListModel.
        cmd.Clear();
        
        SendData<FriendListModel>("/friend/list", cmd.ToJson(), callback);
    }
	//친구요청 /friend/request
    public void P_FRIEND_REQUEST(string userkey, NetCallBack callback = null)
    {
        // The other user is named by userkey.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendRequestModel>("/friend/request", cmd.ToJson(), callback);
    }
    //친구요청취소 /friend/request/cancel
    public void P_FRIEND_REQUEST_CANCEL(string userkey, NetCallBack callback = null)
    {
        // Same userkey body, routed to /friend/request/cancel.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendRequestCancelModel>("/friend/request/cancel", cmd.ToJson(), callback);
    }
    //친구 허락 /friend/accept
    public void P_FRIEND_ACCEPT(string userkey, NetCallBack callback = null)
    {
        // Same userkey body, typed FriendAcceptModel.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendAcceptModel>("/friend/accept", cmd.ToJson(), callback);
    }
    //친구거절   /friend/reject
    public void P_FRIEND_REJECT(string userkey, NetCallBack callback = null)
    {
        // Rejection reuses FriendDeleteModel, the same model friend deletion uses.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendDeleteModel>("/friend/reject", cmd.ToJson(), callback);
    }
    //친구 삭제  /friend/cancel
    public void P_FRIEND_DELETE(string userkey, NetCallBack callback = null)
    {
        // Routed to /friend/cancel while named delete.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendDeleteModel>("/friend/cancel", cmd.ToJson(), callback);
    }
    //친구 검색 /friend/find
    public void P_FRIEND_SEARCH(string nickname, NetCallBack callback = null)
    {
        // The search goes by nickname rather than userkey.
        cmd.Clear();
        cmd.Add("nickname", nickname);

        SendData<FriendSearchModel>("/friend/find", cmd.ToJson(), callback);
    }
    //받은 요청 리스트 /friend/takes
    public void P_FRIEND_TAKES(byte type, NetCallBack callback = null)
    {
        // A byte type selects which list of requests to return.
        cmd.Clear();
        cmd.Add("type", type);

        SendData<FriendTakesModel>("/friend/takes", cmd.ToJson(), callback);
    }

	//친구 정보 보기 /main/visit
    public void P_FRIEND_VISIT(string userkey,NetCallBack callback = null)
    {
        // Named by userkey and routed under /main.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendVisitModel>("/main/visit", cmd.ToJson(), callback);
    }

	//친구 자랑하기-pvp정보가져오기 /main/showdown
	public void P_FRIEND_PVPINFO(string userkey, NetCallBack callback = null)
    {
        // Fetches the friend's PvP data before a showdown.
        cmd.Clear();
        cmd.Add("userkey", userkey);

        SendData<FriendPvpInfo>("/main/showdown", cmd.ToJson(), callback);
    }

	//친구 자랑하기-pvp시작 /main/showdown/start
	public void P_FRIEND_PVPSTART(NetCallBack callback = null)
    {
        // Empty body; the opponent is implied by the earlier showdown call. This reuses
        // PVPStartModel.
        cmd.Clear();

        SendData<PVPStartModel>("/main/showdown/start", cmd.ToJson(), callback);
    }

	//친구 자랑하기-pvp결과 /main/showdown/result
	public void P_FRIEND_PVPEND(bool win, NetCallBack callback = null)
    {
        // Only the outcome is sent.
        cmd.Clear();
        cmd.Add("win", win);

        SendData<ProtocolModel>("/main/showdown/result", cmd.ToJson(), callback);
    }

	//최근대전기록	/main/showdown/history
	public void P_FRIEND_PVPHISTORY(NetCallBack callback = null)
    {
        // Empty body, typed FriendPvpHistory.
        cmd.Clear();

        SendData<FriendPvpHistory>("/main/showdown/history", cmd.ToJson(), callback);
    }

	//전체 하트 돌려주기	/mail/heart/send/all
	public void P_FRIEND_SEND_ALLHEART(NetCallBack callback = null)
    {
        // No recipients are listed; the route covers all of them.
        cmd.Clear();

        SendData<ProtocolModel>("/mail/heart/send/all", cmd.ToJson(), callback);
    }
	#endregion

	#region 서버랭킹

	//주간 경험치순 랭킹	/rank/exp/account/weekly
	public void P_RANK_WEEK(NetCallBack callback = null)
    {
        // Empty body, typed RankWeekModel.
        cmd.Clear();

        SendData<RankWeekModel>("/rank/exp/account/weekly", cmd.ToJson(), callback);
    }

	//명예 랭킹	/rank/honor
	public void P_RANK_HONOR(NetCallBack callback = null)
    {
        // Empty body, typed RankHonorModel.
        cmd.Clear();

        SendData<RankHonorModel>("/rank/honor", cmd.ToJson(), callback);
    }
	#endregion

	#region 무한의 탑
	
	//무한탑	/infinitytower
	public void P_INFINITE_MAIN(NetCallBack callback = null)
    {
        // Empty body, typed InfiniteMainModel.
        cmd.Clear();

        SendData<InfiniteMainModel>("/infinitytower", cmd.ToJson(), callback);
    }

	//시작	/infinitytower/start
	public void P_INFINITE_START(uint id,List<uint> gsnList, List<uint> item_id_arr,NetCallBack callback = null)
    {
        // The floor or stage id goes under id_ui, with the deck and item list beside it.
        cmd.Clear();
        cmd.Add("id_ui", id);
        cmd.Add("pc_gsn_arr", gsnList);
        cmd.Add("item_id_arr", item_id_arr);

        SendData<InfiniteStartModel>("/infinitytower/start", cmd.ToJson(), callback);
    }

	//종료	/infinitytower/end
	public void P_INFINITE_END(bool bclear,ulong battletime,ulong starttime,ulong endtime, bool UserEndGame, NetCallBack callback = null)
    {
        // The outcome key here is clear, not success as in the raid ends, and the times are
        // ulongs.
        cmd.Clear();
        cmd.Add("clear", bclear);
        cmd.Add("total_play_sec", battletime);
        cmd.Add("starttime", starttime);
        cmd.Add("endtime", endtime);
	    // Same precedence as the other end calls: UserEndGame first, then false maps to Defeated
	    // and true to Victory.
	    if(UserEndGame)
	    {
	    	cmd.Add("clear_type",(int)eClearType.UserEndGame);
	    }
	    else
	    {
		    if(!bclear )
		    	cmd.Add("clear_type",(int)eClearType.Defeated);
		    else
			    cmd.Add("clear_type",(int)eClearType.Victory);
 	    }

        SendData<InfiniteEndModel>("/infinitytower/end", cmd.ToJson(), callback);
    }

	#endregion

	#region 닉네임 변경과 중복 확인

	//닉네임 중복 체크	/user/dup/nickname
	public void P_NICK_DUP(string nickname, NetCallBack callback = null)
    {
        // Only the nickname is sent; the answer uses the base ProtocolModel.
        cmd.Clear();
        cmd.Add("nickname", nickname);

        SendData<ProtocolModel>("/user/dup/nickname", cmd.ToJson(), callback);
    }

	//닉네임 변경	/user/nickname/update
    public void P_NICK_UPDATE(string nickname, NetCallBack callback = null)
    {
        // Same nickname body, typed NickNameUpdateModel.
        cmd.Clear();
        cmd.Add("nickname", nickname);

        SendData<NickNameUpdateModel>("/user/nickname/update", cmd.ToJson(), callback);
    }

	#endregion

	#region 임시 API

	//영웅	/pc/get
    public void P_UNIT_GET(uint pc_id, NetCallBack callback = null)
    {
        // Sends a unit id and reads the result as ItemResouceGet.
        cmd.Clear();
        cmd.Add("pc_id", pc_id);

        SendData<ItemResouceGet>("pc/get", cmd.ToJson(), callback);
    }

	//아이템	/item/get
    public void P_ITEM_GET(uint id_ui, int grade, uint enchant_grade, NetCallBack callback = null)
    {
        // id_ui, grade and enchant_grade are sent together to the item/get route.
        cmd.Clear();
        cmd.Add("id_ui", id_ui);
        cmd.Add("grade", grade);
        cmd.Add("enchant_grade", enchant_grade);

        SendData<ItemResouceGet>("item/get", cmd.ToJson(), callback);
    }

	//계정 자원	/user/asset/get
	public void P_GET_ASSET(NetCallBack callback = null)
    {
    	// account_exp is this fixed value on every call.
    	uint maxexp = 7256000;
    	// Each resource is the locally cached amount plus 10000; for example, 2500 gold is sent as
    	// 12500. In C#'s default unchecked context, a cached value within 10000 of uint.MaxValue
    	// wraps around to a small number.
    	uint gold = Immortal<NetData>.instance.userInfo.gold + 10000;
        uint cash = Immortal<NetData>.instance.userInfo.cash + 10000;
        uint heart = Immortal<NetData>.instance.userInfo.heart + 10000;
        uint honorpoint = Immortal<NetData>.instance.userInfo.honor_point + 10000;
        uint energy = Immortal<NetData>.instance.userInfo.energy + 10000;
        uint pvpsword = Immortal<NetData>.instance.userInfo.pvp_sword + 10000;

        cmd.Clear();
        cmd.Add("account_exp",maxexp);
        cmd.Add("gold", gold);
        cmd.Add("cash", cash);
        cmd.Add("heart", heart);
        cmd.Add("honor_point", honorpoint);
        cmd.Add("energy", energy);
        cmd.Add("pvp_sword", pvpsword);

        SendData<ProtocolModel>("user/asset/get", cmd.ToJson(), callback);
    }

	//계정 경험치 최대치	/user/asset/get
	public void P_GET_ASSET_LEVELMAX(NetCallBack callback = null)
    {
    	// Sends only the same fixed account_exp value to the asset route.
    	uint maxexp = 7256000;

        cmd.Clear();
        cmd.Add("account_exp",maxexp);

        SendData<ItemResouceGet>("user/asset/get", cmd.ToJson(), callback);
    }
    //(인트로에서 쓸려고 테스트) 렙업
    public void P_SET_ASSET_LEVEL(uint exp, NetCallBack callback = null)
    {
        // Same route and key as P_GET_ASSET_LEVELMAX, but with the caller's exp value.
        cmd.Clear();
        cmd.Add("account_exp", exp);

        SendData<ItemResouceGet>("user/asset/get", cmd.ToJson(), callback);
    }

    //계정 자원	/user/asset/get
    public void P_GET_ASSET_HONOR(uint point, NetCallBack callback = null)
    {
        // Sends only honor_point to the asset route.
        cmd.Clear();
        cmd.Add("honor_point", point);

        SendData<ItemResouceGet>("user/asset/get", cmd.ToJson(), callback);
    }
	//계정 자원	/user/asset/get
	public void P_GET_ASSET_CASH(uint point, NetCallBack callback = null)
    {
        // The same point value is sent for both cash and heart.
        cmd.Clear();
        cmd.Add("cash", point);
        cmd.Add("heart", point);

        SendData<ItemResouceGet>("user/asset/get", cmd.ToJson(), callback);
    }

	//소재	/user/material/get
    public void P_MATERIAL_GET(uint material_id, uint cnt, NetCallBack callback = null)
    {
        // Sends a material id with its count.
        cmd.Clear();
        cmd.Add("material_id", material_id);
        cmd.Add("cnt", cnt);

        SendData<ItemResouceGet>("user/material/get", cmd.ToJson(), callback);
    }

    /// <summary>
    /// All nine amounts are sent exactly as passed, with no base added, unlike P_GET_ASSET.
    /// </summary>
    public void P_ITEM_RESOUCEGET(uint gold, uint cash, uint prea_essence, uint azen_essence, uint akra_essence, uint latina_essence, uint soul_stone, uint rift_stone, uint energy, NetCallBack callback = null)
    {
        cmd.Clear();
        cmd.Add("gold",gold);
		cmd.Add("cash",cash);
		cmd.Add("prea_essence",prea_essence);
		cmd.Add("azen_essence",azen_essence);
		cmd.Add("akra_essence",akra_essence);
		cmd.Add("latina_essence",latina_essence);
		cmd.Add("soul_stone",soul_stone);
		cmd.Add("rift_stone",rift_stone);
        cmd.Add("energy", energy);

        // The route is /user/resouce/set, spelled as shown.
        SendData<ItemResouceGet>("/user/resouce/set", cmd.ToJson(), callback);
    }

    #endregion
    #region api method list

    /// <summary>
    /// Empty body, typed PackageSurpriseModel.
    /// </summary>
    public void P_PAKAGE_SURPRISE(NetCallBack callback = null)
    {
        cmd.Clear();
        SendData<PackageSurpriseModel>("/main/package_surprise", cmd.ToJson(), callback);
    }
    #endregion
}
