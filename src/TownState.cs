/*
 * Drives the town scene. OnEnter shows the loading panel, resets the camera and effect pools,
 * starts loading the "Town" scene and subscribes MapLoad to "OnUpdateAssets". When the scene
 * arrives, OnLevelWasLoaded builds structures and units, loads the town map pieces one after
 * another through MapLoad and MpaLoad, and opens the village panels in a coroutine. The static
 * flags TownActive, IsMapLoad and IsUILoad expose that progress, and Update uses TownActive to
 * gate its day-change and navigation-bar timers. OnExit undoes the subscription, the structures
 * and the village units after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TownState : SceneStateBase
{
	public static bool TownActive = false;
	public static bool IsMapLoad = false;
	public static bool IsUILoad = false;
	
	public int MapCreateCount;

	/// <summary>
	/// Slot 0 holds the main town map and slots 1 and 2 hold the level-gated maps. MpaLoad
	/// reactivates a non-null slot instead of loading it again.
	/// </summary>
	public GameObject[] MapObjects = new GameObject[3];
	public static bool[] MapLoadCheck = new bool[3];
	public static GameObject TownLight;

	public static GameObject UnitParent;
	
	/// <summary>
	/// These are seconds until the next check. OnLevelWasLoaded sets the first wait to 10, and
	/// Update then repeats the check every 2 seconds.
	/// </summary>
	float DayCheckDelay = 10f;
	float HideViewDelay = 20f;
	
	public override void OnEnter(System.Action callback)
	{     
		IsUILoad = false;
		Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () => {

			UIHelper.SetMainCameraActive(true);

			if (Camera.main != null && Camera.main.transform != null)
			{
				// The main camera is parented under the RTS camera with zero local offset and
				// rotation, so it moves with that rig.
				Camera.main.transform.parent = Immortal<CameraManager>.instance.RtsCamera.transform;
				Camera.main.transform.localPosition = Vector3.zero;
				Camera.main.transform.localRotation = Quaternion.identity;	
			}

			//히어로 모드의 VisibleEffect 관련 스킬 메모리 잡아먹는것을 해결하기 위해..
			//집으로 돌아왔을때 flyEffect를 Despawn 시킨다.
            base.OnEnter(callback);
			// Each pool is checked by key first, so a pool that does not exist is skipped rather
			// than indexed.
			if (PathologicalGames.PoolManager.Pools.ContainsKey("Effect"))
				PathologicalGames.PoolManager.Pools["Effect"].DespawnAll();

			if (PathologicalGames.PoolManager.Pools.ContainsKey("Projectile"))
				PathologicalGames.PoolManager.Pools["Projectile"].DespawnAll();

			LoadLevelAsync("Town", null);
			// Later "OnUpdateAssets" events run MapLoad again. OnExit removes this listener.
			Singleton<EventListner>.instance.RegisterListner("OnUpdateAssets", MapLoad);

			for (int i = 0; i < MapLoadCheck.Length; ++i)
			{
				MapLoadCheck[i] = false;
				MapLoadCheck[i] = false;
			}

			Immortal<NetData>.instance.AutoStartStageReset();
		}, SceneManager.eLoadingTipType.TOWN);

		//채팅 유저 블랙 리스트 초기화
		DataManager.ValidateChatBlackList(Immortal<NetData>.instance.accountinfo.platform_id);

		// This ensures the town runs at normal speed whatever time scale was set before.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// A null __obj takes the level from NetData.UserLevel. Otherwise __obj must be a boxed uint
	/// for DataManager.GetAccountLevel, and any other type throws on the unbox.
	/// </summary>
	public void MapLoad(object __obj)
	{
		IsMapLoad = false;

		for (int i = 0; i < MapLoadCheck.Length; ++i)
		{
			MapLoadCheck[i] = false;
		}

		// Index 0 stays active, and only the level-gated maps are hidden until MpaLoad decides
		// which to show.
		for (int i = 1; i < MapObjects.Length; i++)
		{
			if (MapObjects[i] != null)
			{
				MapObjects[i].SetActive(false);
			}
		}

		uint userLv;
		if (__obj == null)
		{
			userLv = (uint)Immortal<NetData>.instance.UserLevel;
		}
		else
		{
			userLv = DataManager.GetAccountLevel((uint)__obj);
		}

		// For example, with the first threshold met and the second not, the count is 2, so MpaLoad
		// handles slots 0 and 1 and then sets IsMapLoad.
		int MapLoadCount = 1;
		if (LowDataMgr.GetConfigValue("Map_FirstOpen_Level") <= userLv) ++MapLoadCount;
		if (LowDataMgr.GetConfigValue("Map_SecondOpen_Level") <= userLv) ++MapLoadCount;

		MapCreateCount = MapLoadCount;
		MpaLoad(0, MapLoadCount, userLv);
	}

	/// <summary>
	/// Handles one slot and, when it is done, recurses to the next, so maps load strictly in order.
	/// MapLoadCount is passed by value and counts the slots still expected. A slot whose level
	/// check fails neither decrements nor recurses, so IsMapLoad only becomes true when meeting the
	/// second threshold also means meeting the first.
	/// </summary>
	void MpaLoad(int idx, int MapLoadCount, uint userLv)
	{
		if (idx == 0)
		{
			MapLoadCheck[idx] = true;
			if (MapObjects[idx] == null)
			{
				// The third argument lists the lightmap names for the main map, while slots 1 and
				// 2 pass none.
				Immortal<InGameMapMgr>.instance.LoadMap("Town_Main", 0, "[\"Town_Lightmap_001\",\"Town_Lightmap_002\",\"Town_Buildlightmap_001\",\"Basement_Lightmap001\", \"Town_Lightmap_003\"]", obj =>
				{
					MapObjects[idx] = obj;
					--MapLoadCount;
					if (MapLoadCount == 0)
					{
						IsMapLoad = true;
					}
					else
					{
						// ++idx also changes the idx captured by this lambda, which has no effect
						// because MapObjects[idx] was already stored.
						MpaLoad(++idx, MapLoadCount, userLv);
					}
				}, true);
			}
			else
			{
				MapObjects[idx].SetActive(true);
				--MapLoadCount;

				if (MapLoadCount == 0)
				{
					IsMapLoad = true;
				}
				else
				{
					MpaLoad(++idx, MapLoadCount, userLv);
				}
			}
		}
		else if (idx == 1)
		{
			if (LowDataMgr.GetConfigValue("Map_FirstOpen_Level") <= userLv)
			{
				MapLoadCheck[idx] = true;
				if (MapObjects[idx] == null)
				{
					Immortal<InGameMapMgr>.instance.LoadMap("Town_002", 0, string.Empty, obj =>
					{
						MapObjects[idx] = obj;
						--MapLoadCount;
						if (MapLoadCount == 0)
						{
							IsMapLoad = true;
						}
						else
						{
							MpaLoad(++idx, MapLoadCount, userLv);
						}
					}, true);
				}
				else
				{
					MapObjects[idx].SetActive(true);
					--MapLoadCount;
					if (MapLoadCount == 0)
					{
						IsMapLoad = true;
					}
					else
					{
						MpaLoad(++idx, MapLoadCount, userLv);
					}
				}
			}
		}
		else if (idx == 2)
		{
			if (LowDataMgr.GetConfigValue("Map_SecondOpen_Level") <= userLv)
			{
				MapLoadCheck[idx] = true;
				if (MapObjects[idx] == null)
				{
					// Slot 2 is the last one, so neither branch recurses.
					Immortal<InGameMapMgr>.instance.LoadMap("Town_003", 0, string.Empty, obj =>
					{
						MapObjects[idx] = obj;
						--MapLoadCount;
						if (MapLoadCount == 0)
						{
							IsMapLoad = true;
						}
					}, true);
				}
				else
				{
					MapObjects[idx].SetActive(true);
					--MapLoadCount;
					if (MapLoadCount == 0)
					{
						IsMapLoad = true;
					}
				}
			}
		}
	}
	public override void OnExit(System.Action callback)
	{
		AssetbundleLoader.ClearAssetList();
		TempCoroutine.instance.FrameDelay(0.3f, () => 
		{
            UIHelper.SetMainCameraActive(true);
            base.OnExit(callback);

			if (Immortal<UIMgr>.instance.UICamera != null) Immortal<UIMgr>.instance.UICamera.allowMultiTouch = true;
			
			// Setting this to false stops Update's timers.
			TownActive = false;

			Singleton<StructureMgr, StructureBase>.instance.DemolishAll();
			Immortal<NetData>.instance.VillageUnitDic.Clear();
            
			// Removing the listener here pairs with its registration in OnEnter, so MapLoad stops
			// reacting once the town is left.
			Singleton<EventListner>.instance.RemoveEvent("OnUpdateAssets", MapLoad);
		});
	}

	/// <summary>
	/// Unity calls this after every scene load, so the method ignores every scene except "Town".
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (Application.loadedLevelName != "Town") return;

		// Multi-touch stays off while in town and is turned back on in OnExit.
		if (Immortal<UIMgr>.instance.UICamera != null) Immortal<UIMgr>.instance.UICamera.allowMultiTouch = false;

		AssetbundleLoader.ClearAssetList();

		TownLight = GameObject.Find("Directional light");

		Immortal<MinNativeMgr>.instance.DisableNavUI(true);
		TownActive = true;
		DayCheckDelay = 10f;
		
		StartCoroutine(SetBuild());

		// Clearing the slots makes MpaLoad load every map afresh instead of reactivating objects
		// from an earlier visit.
		for (int i = 0, count = MapObjects.Length; i < count; ++i)
		{
			MapObjects[i] = null;
		}

		IsMapLoad = false;
		MapLoad(null);

		SceneSetting();
		
		SetupMainCamera(false, GAME_MODE.SINGLE);
        SoundHelper.PlayBgmSound(9002, false, string.Empty, true);

		StartCoroutine(UILoadUpdate());

		UIMgr.Open("VillagePanel", VillagePanel.eVillage.VillageMenu);

		Immortal<CameraManager>.instance.mainCamera.GetComponent<CameraMouseZoom>().SetInitPos();

		//마을에 들어왔을시 광물정보 없으면 요청함
		if (Immortal<NetData>.instance.MineInfoDic.Count == 0 && Immortal<NetData>.instance.is_mine)
			Singleton<WebSender>.instance.BUILD_GET_MINEINFO(null);
			
		// The first navigation-bar hide comes 5 seconds after arrival, and Update repeats it every
		// 20 seconds after that.
		HideViewDelay = 5f;
	}

	/// <summary>
	/// Opens the panels that must initialise before the town counts as ready, then waits for them
	/// in list order. Only the head is checked, so at most one panel is removed every two frames,
	/// and a panel that is ready early still waits its turn. IsUILoad turns true 0.2 seconds after
	/// the last one.
	/// </summary>
	IEnumerator UILoadUpdate()
	{
		List<UIBasePanel> ReadyLists = new List<UIBasePanel>();

		ReadyLists.Add(UIMgr.Open("UnitManagerPanel", UnitManagerPanel.PanelType.None).GetComponent<UIBasePanel>());

		ReadyLists.Add(UIMgr.Open("MapSelectPanel").GetComponent<UIBasePanel>());
		ReadyLists.Add(UIMgr.Open("Collection/CollectionPanel").GetComponent<UIBasePanel>());

		ReadyLists.Add(UIMgr.Open("Shop/ShopPanel", ShopType.Cash, ShopCashType.Gold).GetComponent<UIBasePanel>());
		ReadyLists.Add(UIMgr.Open("Inventory/InventoryPanel").GetComponent<UIBasePanel>());
		ReadyLists.Add(UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Single, 101u).GetComponent<UIBasePanel>());

		ReadyLists.Add(UIMgr.Open("ChallengedMapPanel").GetComponent<UIBasePanel>());

		while (true)
		{
			if (ReadyLists.Count == 0) break;

			if (ReadyLists[0].LateInitLode)
			{
				ReadyLists[0].HideEvent();
				ReadyLists.RemoveAt(0);
			}

			yield return null;
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		IsUILoad = true;

		TutorialMgr.SendEvent(10001);
	}

	/// <summary>
	/// All the work runs before the single yield, so structures and units already exist when
	/// StartCoroutine returns.
	/// </summary>
	IEnumerator SetBuild()
	{
		Singleton<StructureMgr, StructureBase>.instance.ReSet();

		Singleton<StructureMgr, StructureBase>.instance.BuildAll();

		CharacterSetup();

		yield return null;
	}

	/// <summary>
	/// Recreates the unit parent and spawns at most MaxCount town units, first those for which
	/// DataManager.GetLockType is true and then the rest. The counter i is shared, so the cap
	/// covers both passes.
	/// </summary>
	void CharacterSetup()
	{		
		if (UnitParent != null)
		{
			Object.DestroyImmediate(UnitParent);
		}

		UnitParent = Instantiate(new GameObject()) as GameObject;
		UnitParent.name = "UnitParent";

		UIHelper.CreateTownUnitCount = 0;

		int i = 0;
		// Performance mode allows 6 units on GAMECENTER and 10 elsewhere, otherwise 3. For
		// example, with a cap of 3 and two units passing GetLockType, the second pass adds one
		// more.
		int MaxCount = GameDefine.GamePerformance ? (GameDefine.PlatformType == ePlatformType.GAMECENTER ? 6 : 10) : 3;
		foreach (var data in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			if (!DataManager.GetLockType(data)) continue;

			UIHelper.CreateTownUnit(data.pc_gsn, UnitParent);
			++i;
			if (i >= MaxCount) return;
		}

		foreach (var data in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			if (DataManager.GetLockType(data)) continue;

			UIHelper.CreateTownUnit(data.pc_gsn, UnitParent);
			++i;
			if (i >= MaxCount) return;
		}
	}

	/// <summary>
	/// Both timers advance only while the town is active and no tutorial runs, so otherwise they
	/// pause rather than reset.
	/// </summary>
	void Update()
	{
		if ( TownActive == false || TutorialMgr.TutorialActive)
		{
			return;
		}
		
		DayCheckDelay -= Time.deltaTime;
		if (DayCheckDelay <= 0f)
		{
			DayCheckDelay = 2f;
			
			// Only the day of the month from the server game time is compared with the stored
			// "LoginDay" value.
			var time = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			if (time.Day != PlayerPrefs.GetInt("LoginDay"))
			{
				// The next check is pushed out by int.MaxValue seconds so the popup opens only
				// once. Confirming it sends the player back through GO_LOGIN.
				DayCheckDelay = 2147483647;

				Immortal<UIMgr>.instance.OpenPopup("최신 데이터로 업데이트하기 위하여\n게임을 재접속 합니다.", () => {
					Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
				}, false);
			}
		}

		HideViewDelay -= Time.deltaTime;
		if (HideViewDelay <= 0f)
		{
			HideViewDelay = 20f;
			Immortal<MinNativeMgr>.instance.DisableNavUI(true);
		}
	}
}
