/*
 * Defines string constants for request paths, one per endpoint, grouped under the files' Korean
 * comments by feature: user, stage and raid play, hero and item growth, mail, buildings, shop,
 * runes, battle modes, guild, quests, friends and rankings. There is no state and no methods, only
 * values read by name. Because each member is const, its value is compiled into every assembly
 * that reads it, so changing a path also needs those assemblies rebuilt. All paths but the last
 * four begin with a slash.
 */
namespace Protocols
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited. Every member is a public const
    /// string, so the members can serve as switch case labels and attribute arguments.
    /// </summary>
    public static class Protocol
    {
        /// <summary>
        /// The name says REGIST but the path ends in join; when tracing a request, search by the
        /// path text, not by the constant name.
        /// </summary>
        public const string USER_REGIST = "/user/join";        

        
        public const string USER_LOGIN = "/user/login";

        public const string USER_LEAVE = "/user/leave";

        /// <summary>
        /// Its path is distinct from USER_REGIST's /user/join, though one contains the other's last
        /// word.
        /// </summary>
        public const string USER_REJOIN = "/user/rejoin";

        public const string USER_GEAR = "/user/gear";

        public const string CHANGE_INFOMSG = "/user/info/update";

        public const string NICK_DUP = "/user/dup/nickname";

        public const string NICK_UPDATE = "/user/nickname/update";

        public const string SET_PUSH = "/user/pushtype/update";

        /// <summary>
        /// Several other paths start with this value (/main/products, /main/visit, /main/showdown,
        /// /main/treasure, /main/attend), so a plain prefix test on /main would match them too.
        /// </summary>
        public const string MAIN = "/main";

        public const string EVENT_PRODUCT = "/main/products";

        public const string GET_XIGNCODE_SEED = "/user/xigncode/get";

        public const string XIGNCODE_COOKIE_VALIDATION = "/user/xigncode/valid";

        // 슬롯 확장 
        public const string UNIT_SLOT_ADD = "/user/pc/slot/add";

        public const string ITEM_SLOT_ADD = "/user/item/slot/add";

        public const string ATTACK_DECK = "/user/attack/deck";        

        // 게임진행
        public const string ADD_UNITCHANGESLOT = "/user/stackslot/add";        

        /// <summary>
        /// The stage paths share /stage; the raid paths below share /raid. So /raid/secret/start
        /// also begins with /raid, and a prefix match on /raid includes both secret raid paths.
        /// </summary>
        public const string PLAY_STAGE_START = "/stage/start";

        public const string PLAY_STAGE_REVIVE = "/stage/revive";

        public const string PLAY_STAGE_END = "/stage/end";

        public const string PLAY_STAGE_CARDMORE = "/stage/card/more";

        public const string PLAY_RAID_START = "/raid/start";

        public const string PLAY_RAID_END = "/raid/end";

        public const string PLAY_RAID_CARDMORE = "/raid/card/more";

        public const string PLAY_RAID_REVIVE = "/raid/revive";
        
        public const string PLAY_SECRET_RAID_START = "/raid/secret/start";

        public const string PLAY_SECRET_RAID_END = "/raid/secret/end";        
        

        // 영웅 육성
        // 기본강화
        public const string NPC_ENCHANT = "/pc/force";        
        //재련
        public const string NPC_UPGRADE = "/pc/upgrade";		
        //합성
        public const string NPC_COMP = "/pc/comp";

		// 초월
		public const string NPC_TRANSCEND = "/pc/transcend";

        /// <summary>
        /// Summoning has a call path plus result and just variants built by suffixing it.
        /// NPC_SUMMON_CASH uses a separate /npc/gacha root.
        /// </summary>
        public const string NPC_SUMMON = "/npc/call";
        public const string NPC_SUMMON_RESULT = "/npc/call/result";
        /// <summary>
        /// The name says FINISHNOW, but the path ends in /just. That suffix recurs on recipe, item
        /// make, building upgrade, summon lab, option lab and training paths.
        /// </summary>
        public const string NPC_SUMMON_FINISHNOW = "/npc/call/just";
        public const string NPC_SUMMON_CASH = "/npc/gacha";
        public const string NPC_RECIPE = "/npc/recipe";
        public const string NPC_RECIPE_RESULT = "/npc/recipe/result";
        public const string NPC_RECIPE_JUST = "/npc/recipe/just";
        public const string NPC_ITEM_EQUIP = "/item/equip";
        public const string NPC_ITEM_UNEQUIP = "/item/unequip";
        /// <summary>
        /// Holds the same value as ITEM_MAKE. C# rejects two case labels with equal constant values
        /// in one switch, so only one of the two can label a case.
        /// </summary>
        public const string NPC_ITEM_MAKE = "/item/make";
        public const string ITEM_GEM_EQUIP = "/item/gem/equip";
        /// <summary>
        /// Its path is under /build, while the MAX, JUST and CANCELS training paths below are under
        /// /npc. NPC_TRAINING_COMPLETE is also under /build.
        /// </summary>
        public const string NPC_TRAINING = "/build/training";
        public const string NPC_TRAINING_MAX = "/npc/training/max";
        public const string NPC_TRAINING_COMPLETE = "/build/training/result";
        public const string NPC_TRAINING_COMPLETE_JUST = "/npc/training/just";
        public const string NPC_TRAINING_CANCELS = "/npc/training/cancels";
        /// <summary>
        /// Hero board paths sit under /board/pc. The guild board uses the same insert and del
        /// suffixes under /board/guild.
        /// </summary>
        public const string NPC_BOARD = "/board/pc";
        public const string NPC_BOARD_INSERT = "/board/pc/insert";
        public const string NPC_BOARD_LIKE = "/board/pc/like";
        public const string NPC_BOARD_DELETE = "/board/pc/del";
        public const string NPC_SELL = "/pc/sell";
        public const string UNIT_MAXLEVEL = "/pc/level/max";
        public const string UNIT_STARUP = "/pc/upstar";
        public const string UNIT_AWAKEN = "/pc/awaken";
        public const string UNIT_LEADER_SWITCH = "/pc/rep/switch";
        public const string UNIT_LOCK = "/pc/lock";
        public const string UNIT_SKILL_ORDER = "/pc/skill/order";
        /// <summary>
        /// Its path differs from P_UNIT_UNKEEP's only by the un prefix in the last segment.
        /// </summary>
        public const string P_UNIT_KEEP = "/pc/keep";
        public const string P_UNIT_UNKEEP = "/pc/unkeep";
        public const string ITEM_SELL = "/item/sell";
        /// <summary>
        /// The SET name maps to /item/option/prechange and CONFIRM maps to /item/option/change, so
        /// each name pairs with a different verb in its path.
        /// </summary>
        public const string ITEM_OPTION_SET = "/item/option/prechange";
        public const string ITEM_OPTION_CONFIRM = "/item/option/change";
        public const string ITEM_MAKE = "/item/make";
        public const string ITEM_MAKERESULT = "/item/make/result";
        public const string ITEM_MAKEJUST = "/item/make/result/just";
        /// <summary>
        /// The path uses force, as NPC_ENCHANT's /pc/force does, for what the names call
        /// enchanting.
        /// </summary>
        public const string ITEM_ENCHATN = "/item/force";
        /// <summary>
        /// The value is spelled /item/destory, and a text search for this path must use that
        /// spelling.
        /// </summary>
        public const string ITEM_DECOMPOSTION = "/item/destory";
        /// <summary>
        /// Equals MATERIAL_GET except for the leading slash, so the two are different strings and
        /// compare unequal.
        /// </summary>
        public const string ITEM_MATERIALITEMGET = "/user/material/get";
        public const string ITEM_RESOUCEGET = "/user/resouce/set";
        public const string ITEM_LOCK = "/item/lock";
        public const string ITEM_EXTRACT = "/item/extract";
        public const string ITEM_TRANSCEND = "/item/transcend";
        public const string GEM_SELL = "/item/gem/sell";

        // 우편함
        //빅 우편함
        //빅 우편함 리스트
        public const string MAIL_LIST = "/mail/list";		
        // 아이템 받기
        public const string MAIL_GET_ITEM = "/mail/receive";
        // 아이템 워프
        public const string MAIL_GET_CHOICEITEM = "/mail/receive/item/choice";
        // 영웅 워프
        public const string MAIL_GET_CHOICEPC = "/mail/receive/pc/choice";
        // 선물 모두 받기
        public const string MAIL_GET_ALLITEM = "/mail/receive/all";
        // 선물 하트 보내기
        public const string MAIL_SEND_HEART = "/mail/heart/send";
        // 선물 하트 모두 보내기
        public const string MAIL_SEND_ALLHEART = "/mail/heart/send/all";

        // 건물 확장
		public const string BUILD_ADD_SLOT = "/build/slot/add";

        // 기간시설 관련
		// 업그레이드
        public const string BUILD_UPGRADE = "/build/levelup";
		/// <summary>
		/// Its path starts /build/upgrade, while BUILD_UPGRADE above uses /build/levelup, so the
		/// two share no common segment beyond /build.
		/// </summary>
		public const string BUILD_CWALUPGRADE = "/build/upgrade/just";      
		
		//// 소환실
		// 뽑기
		public const string BUILD_SUMMON = "/build/summon";   
		//소환실 연구소 뽑기
		public const string BUILD_SUMMONLAB = "/build/summon/lab"; 
		//소환실 연구소 뽑기 결과
		public const string BUILD_SUMMONLAB_RESULT = "/build/summon/lab/result";
		/// <summary>
		/// The summon lab paths use one base, /build/summon/lab, with /result and /just suffixes.
		/// The option lab paths repeat this pattern.
		/// </summary>
		public const string BUILD_SUMMONLAB_JUST = "/build/summon/lab/just";

		//// 옵션 연구소
		// 옵션 연구소 변경 주문
		public const string BUILD_OPTIONLAB = "/build/option/lab"; 
		//옵션 연구소 변경 주문 결과 보기
		public const string BUILD_OPTIONLAB_RESULT = "/build/option/lab/result";
		public const string BUILD_OPTIONLAB_JUST = "/build/option/lab/just";

		//채굴기계
		public const string BUILD_MAKE_MINE = "/mine/make";
		//채굴기계 정보 조회
		public const string BUILD_GET_MINEINFO = "/mine/info"; 
		/// <summary>
		/// The mine paths use the /mine root, not /build, even though their names start with BUILD.
		/// </summary>
		public const string BUILD_MINE_SETDECK = "/mine/deck";
		// 채굴반지 결과보기
		public const string BUILD_MINE_RESULT = "/mine/take/end";        
		// 채굴반지
		public const string BUILD_MINE_START = "/mine/take/start";
		// 채굴반지
		public const string BUILD_MINE_GETITEM = "/mine/harvest";
		// 채굴기계 상대 검색
		public const string BUILD_MINE_MATCH = "/mine/pvp/match";
		/// <summary>
		/// The start and end paths both extend /mine/pvp, the root of BUILD_MINE_MATCH.
		/// </summary>
		public const string BUILD_MINE_MATCHSTART = "/mine/pvp/start";
		public const string BUILD_MINE_MATCHRESULT = "/mine/pvp/end";

		//// 영웅별 전수조사
		public const string BUILD_UNITMIX = "/build/recipe";
		public const string BUILD_EXTRACT = "/build/extract";	
		//소원의 샘
		public const string BUILD_PRAY = "/build/pray";
		//아크 - 대장간
		public const string BUILD_FORGE = "/build/forge";
		//상점
		public const string BUILD_BUY = "/build/buy";
        //마법서점
        public const string BUILD_MAGICSTORE = "/build/magicstore";
        //마법서점 구매
        public const string BUILD_MAGICSTORE_BUY = "/build/magicstore/buy";
        //마법서점 슬롯확장
        public const string BUILD_MAGICSTORE_SLOT_ADD = "/build/magicstore/slot/add";



        // 상점
        public const string SHOP_BUY = "/store/buy";
		// 상점 아이템 구매
		public const string SHOP_ITEM_BUY = "/store/item/buy";
		
		//캐쉬 지불 패키지
		public const string PACKAGE_BUY = "/store/purchase/package/ready";
		/// <summary>
		/// The package purchase pair uses /store/purchase/package/ready for the BUY name and the
		/// shorter /store/purchase/package for the END name.
		/// </summary>
		public const string PACKAGE_END = "/store/purchase/package";
		
		// 현금 상점 
		public const string CASHBUY_START = "/store/purchase/ready";
		/// <summary>
		/// It is paired with CASHBUY_START's /store/purchase/ready. Its path ends in normal, unlike
		/// the package END path.
		/// </summary>
		public const string CASHBUY_END = "/store/purchase/normal";

		//쿠폰입력.
		public const string COUPON_START = "/store/coupon";

		//// 룬
		//룬 획득
		public const string RUNE_GET = "/item/rune/get";
		//룬 장착
		public const string RUNE_PAGESET = "/user/runepage/set";
		//룬 해제
		public const string RUNE_PAGEOUT = "/user/runepage/out";
		//룬 각성
		public const string RUNE_ENCHANT = "/item/rune/force";        
		
		//// 초월
		//초월 달성시
		public const string TRANSCEND_SET = "/pc/trscend/set";
		//초월 초기화
		public const string TRANSCEND_RESET = "/pc/trscend/clear";

        // // 결투장
        //결투매칭
		public const string ARENA_MATCH = "/arena/match";
        //결투 시작표시
		public const string ARENA_START = "/arena/attack";
        //결투 결과보기
		public const string ARENA_END = "/arena/result";
        //결투 정보보기
		public const string ARENA_INFO = "/arena/info";
        //결투 열기 - 튜토리얼
		public const string ARENA_OPEN = "/arena/open";
        //결투 덱
		public const string ARENA_DECK = "/arena/deck";
        
        //결투 매칭최근
        public const string ARENA_LATEST = "/arena/info/latest";
        

        //pvp 매칭
        public const string PVP_MATCH = "/pvp/match";
        
        //pvp 시작
        public const string PVP_START = "/pvp/attack";
        
        //pvp 결과
        public const string PVP_END = "/pvp/result";
        
        //pvp 정보
        public const string PVP_INFO = "/pvp/info";
        
        //pvp 튜토리얼
        public const string PVP_OPEN = "/pvp/open";
        
        //pvp 덱
        public const string PVP_DECK = "/pvp/deck";
        
        //pvp 매칭최근
        public const string PVP_LATEST = "/pvp/info/latest";

        // 길드
        public const string GUILD_DECK = "/guild/deck";
		/// <summary>
		/// Guild paths all start with /guild except the board ones. GUILD_OTHER_MEMBERS uses
		/// /guild/etc/members instead of extending /guild/members.
		/// </summary>
		public const string GUILD_MAKE = "/guild/make";
		public const string GUILD_INFO = "/guild/info";
		public const string GUILD_MEMBERS = "/guild/members";
        public const string GUILD_OTHER_MEMBERS = "/guild/etc/members";
        public const string GUILD_LIST_LATELY = "/guild/list/lately";
		public const string GUILD_SEARCH = "/guild/search";
		public const string GUILD_JOIN = "/guild/join";
        public const string GUILD_JOIN_INFO = "/guild/join/info";
        public const string GUILD_CANCEL = "/guild/cancel";
		public const string GUILD_JOIN_LIST = "/guild/join/list";
		public const string GUILD_APPROVE = "/guild/approve";
		public const string GUILD_REJECT = "/guild/reject";
		public const string GUILD_LEAVE = "/guild/leave";
		public const string GUILD_NOTICE_CHANGE = "/guild/notice/change";
        public const string GUILD_INTRODUCE_CHANGE = "/guild/introduce/change";
        public const string GUILD_JOINTYPE_CHANGE = "/guild/jointype/change";
        public const string GUILD_DONATE = "/guild/donate";
		public const string GUILD_DONATE_HISTORY = "/guild/donate/history";
		public const string GUILD_MASTER_CHANGE = "/guild/master/change";
		public const string GUILD_MASTER_ASSIGN = "/guild/master/assign";
		public const string GUILD_POSITION_CHANGE = "/guild/position/change";
		public const string GUILD_BAN = "/guild/ban";
		public const string GUILD_DELETE = "/guild/delete";
        public const string GUILD_BUFF_BUY = "/guild/buff/buy";

        /// <summary>
        /// The guild board path is /board/guild, sharing the /board root with the hero board paths.
        /// </summary>
        public const string GUILD_BOARD = "/board/guild";
        public const string GUILD_BOARD_INSERT = "/board/guild/insert";
        public const string GUILD_BOARD_DELETE = "/board/guild/del";
        public const string GUILD_ATTEND = "/guild/attend";
        public const string GUILD_RANK = "/guild/ranks";

        /// <summary>
        /// Guild war paths all extend /guild/war. The attack, attack/result and attack/empty paths
        /// share the /guild/war/attack prefix.
        /// </summary>
        public const string GUILD_WAR_INFO = "/guild/war/info";
        public const string GUILD_WAR_CAMPS = "/guild/war/camps";
        public const string GUILD_WAR_ATTACK = "/guild/war/attack";
        public const string GUILD_WAR_ATTACK_RESULT = "/guild/war/attack/result";
        public const string GUILD_WAR_REWARD = "/guild/war/reward/take";
        public const string GUILD_WAR_GIVEUP = "/guild/war/giveup";
        public const string GUILD_WAR_READY = "/guild/war/ready";
        public const string GUILD_WAR_ATTACK_EMPTY = "/guild/war/attack/empty";
        public const string GUILD_WAR_OCCUPY = "/guild/war/occupy"; // 길드원 점유 진입 체크
        public const string GUILD_WAR_OCCUPY_USER = "/guild/war/dcamps"; //길드원 점유된 캠프 조회


        // 아레나
		public const string HONOR_OPEN = "/honor/battle/open";

		/// <summary>
		/// The honor battle paths all extend /honor/battle. FAME_RESULT also uses that root
		/// although its name starts with FAME.
		/// </summary>
		public const string HONOR_INFO = "/honor/battle/info";

		public const string HONOR_DECK = "/honor/battle/deck";

		/// <summary>
		/// As with ARENA_LATEST and PVP_LATEST, the latest path is the info path plus /latest.
		/// </summary>
		public const string HONOR_LATEST = "/honor/battle/info/latest";   // 최근 전투기록 정보

		//아레나 매칭
		public const string HONOR_MATCH = "/honor/battle/match";

		public const string HONOR_START = "/honor/battle/attack";

		//아레나 결과보기
		public const string FAME_RESULT = "/honor/battle/result";

		/// <summary>
		/// The store buy path adds /buy to this one.
		/// </summary>
		public const string HONOR_SHOP = "/honor/battle/store";

		public const string HONOR_SHOP_BUY = "/honor/battle/store/buy";

		//월드보스
		public const string WORLDBOSS_BEST = "/worldboss/best";
		/// <summary>
		/// The world boss paths share /worldboss. WORLDBOSS_BEST has its own leaf, with no /info
		/// prefix.
		/// </summary>
		public const string WORLDBOSS_INFO = "/worldboss/info";
		public const string WORLDBOSS_START = "/worldboss/start";
		public const string WORLDBOSS_END = "/worldboss/end";
                
        // 일일 입장권 초기화
        public const string DAILYTICKET_RESET_TEST = "/item/ticket/init";

        // 콜렉션보상.
        public const string QUEST_CLEAR = "/quest/clear";
        public const string QUEST_CLEARS = "/quest/clears";
        public const string QUEST_ADD = "/quest/add";
        /// <summary>
        /// This value starts with QUEST_CLEAR's value, so a prefix test on /quest/clear matches
        /// both; /quest/clears does too.
        /// </summary>
        public const string QUEST_ALL = "/quest/clear/all";
        /// <summary>
        /// The name says UPDATE but the path is /quest/list.
        /// </summary>
        public const string QUEST_UPDATE = "/quest/list";  // 콜렉션 리스트

        // 친구
        public const string FRIEND_RECOMMAND = "/friend/recommand";
        public const string FRIEND_LIST = "/friend/list";
        public const string FRIEND_REQUEST = "/friend/request";
        public const string FRIEND_REQUEST_CANCEL = "/friend/request/cancel";
        public const string FRIEND_ACCEPT = "/friend/accept";
        public const string FRIEND_REJECT = "/friend/reject";
        /// <summary>
        /// The DELETE name maps to /friend/cancel. It stays distinct from FRIEND_REQUEST_CANCEL's
        /// /friend/request/cancel.
        /// </summary>
        public const string FRIEND_DELETE = "/friend/cancel";
        public const string FRIEND_SEARCH = "/friend/find";
        public const string FRIEND_TAKES = "/friend/takes";
        public const string FRIEND_VISIT = "/main/visit";
        /// <summary>
        /// The friend battle paths live under /main/showdown, not under /friend.
        /// </summary>
        public const string FRIEND_PVPINFO = "/main/showdown";
        public const string FRIEND_PVPSTART = "/main/showdown/start";
        public const string FRIEND_PVPEND = "/main/showdown/result";
        public const string FRIEND_PVPHISTORY = "/main/showdown/history";

        // 랭킹 주간,
        public const string RANK_WEEK = "/rank/exp/account/weekly";
        /// <summary>
        /// The ranking paths share /rank. The weekly path goes four segments deep, while the honor
        /// path has one segment under /rank.
        /// </summary>
        public const string RANK_HONOR = "/rank/honor";

        // 무한의 탑
        public const string INFINITE = "/infinitytower";
        /// <summary>
        /// Start and end extend the /infinitytower path held by INFINITE.
        /// </summary>
        public const string INFINITE_START = "/infinitytower/start";
        public const string INFINITE_END = "/infinitytower/end";

        // 보물상자
        public const string TREASURE_OPEN = "/main/treasure";

        // 개근 상점
        public const string CHECK_ATTEND = "/main/attend";

        // 서프라이즈 상점
        public const string PAKAGE_SURPRISE = "/main/package_surprise";

        /// <summary>
        /// These four paths have no leading slash, unlike all the others. Joining them to a base
        /// address gives a different result than joining a slash-prefixed path.
        /// </summary>
        public const string PC_GET = "pc/get";
        public const string ITEM_GET = "item/get";
        public const string ASSET_GET = "user/asset/get";
        /// <summary>
        /// Matches ITEM_MATERIALITEMGET's /user/material/get except for the missing leading slash.
        /// </summary>
        public const string MATERIAL_GET = "user/material/get";

    } // end_class   
} // end_namespace
