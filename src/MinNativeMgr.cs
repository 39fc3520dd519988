/*
 * Bridges the game to native platform services. On Android it holds the current Unity activity as
 * a Java object and forwards login, permission, push, billing, leaderboard and device-info
 * requests to it; on the iOS branch it sets up advertising SDKs instead. A request stores a single
 * callback in CB, and the result arrives later through one of the public one-string handlers. That
 * handler fills the shared _NativeData, invokes CB and usually clears it, so only one request can
 * be waiting at a time. Setup must run first, because it fetches the activity that most Android
 * calls test or use. Facebook login and ad-tracking calls go straight to their SDKs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TinyJSON;
using Facebook;
using IgaworksUnityAOS;

public class MinNativeMgr : Immortal<MinNativeMgr>
{
	/// <summary>
	/// One result object is reused for every request, and each handler overwrites only the fields
	/// it sets. CallName, InfoStr or Success can therefore still hold values left by an earlier
	/// call.
	/// </summary>
	private NativeData _NativeData = new NativeData();

	/// <summary>
	/// These are Android View system UI visibility bits. DisableNavUI ORs them together:
	/// 256|512|1024|2|4|2048|4096 = 7942.
	/// </summary>
	public const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
	public const int SYSTEM_UI_FLAG_LAYOUT_STABLE = 256;
	public const int SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 512;
	public const int SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 1024;
	public const int SYSTEM_UI_FLAG_IMMERSIVE = 2048;
	public const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 4096;
	public const int SYSTEM_UI_FLAG_FULLSCREEN = 4;

	/// <summary>
	/// Callback of the one waiting request. Each new request replaces it, and most result handlers
	/// call it once and then set it to null.
	/// </summary>
	private Action<NativeData> CB;

    /// <summary>
    /// The current Unity Android activity, set only by Setup on Google Play builds and null
    /// elsewhere. Many methods test it to choose between the native path and a fallback.
    /// </summary>
    private AndroidJavaObject MinNativeManager;
	/// <summary>
	/// The activity's window and its decor view are cached so DisableNavUI can set system UI flags
	/// without looking them up each time.
	/// </summary>
	private AndroidJavaObject windowInstance;
	private AndroidJavaObject viewInstance;
    private class IOSNotificationData
    {
        public string key;
        public string info;
        public string time;
    }

    void Start ()
    {
		// Renames the GameObject. Native code that uses UnitySendMessage addresses objects by
		// name, so this name must match what such code sends to.
		name = "MinNativeManager";
	}

	public void Setup()
	{
		if(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY)
		{
			// Gets the running activity from UnityPlayer. The window and decor view are fetched
			// right after, before DisableNavUI, because that method needs viewInstance.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			MinNativeManager = jc.GetStatic<AndroidJavaObject>("currentActivity");

			windowInstance = MinNativeManager.Call<AndroidJavaObject>("getWindow");
			viewInstance = windowInstance.Call<AndroidJavaObject>("getDecorView");

			DisableNavUI();

			GoogleSetup();
			
			// Passes null, so the GCM result is only saved to PlayerPrefs and no caller is
			// notified; this also replaces any CB set earlier.
			SetupGCM(null);

			GetPhoneNumber();
			GetModelName();
			GetAndroidID();
			GetGoogleAID();

			// 광고 플랫폼
			IgaworksUnityPluginAOS.InitPlugin();
			IgaworksUnityPluginAOS.Common.startApplication();
			IgaworksUnityPluginAOS.Common.startSession();

			// TnkSoft
			TnkAd.Plugin.Instance.applicationStarted();
		}
		else if(GameDefine.PlatformType == ePlatformType.GAMECENTER)
		{
			// 인앱결제 셋팅
			IosBillingSetup();

			IgaworksCorePluginIOS.IgaworksCoreWithAppKey("YOUR_IGAWORKS_APP_ID", "YOUR_IGAWORKS_APP_KEY");
			
			GetIDFA();
		}

		// GetInt returns 0 when the key is missing. The first run on a device therefore marks
		// FirstLogin and reports conversion 1, and every later run reports conversion 2.
		if(PlayerPrefs.GetInt("FirstLogin") == 0)
		{
			PlayerPrefs.SetInt("FirstLogin", 1);
			AdWordsConversionReporter_1(string.Empty);
		}
		else
		{
			AdWordsConversionReporter_2(string.Empty);
		}
	}

	public void DisableNavUI(bool hide = true)
	{
		// Returns quietly on other platforms, or when Setup has not yet found the activity.
		if (GameDefine.PlatformType != ePlatformType.GOOGLEPLAY || MinNativeManager == null)
		{
			return;
		}

		// System UI flags have to be changed on the Android UI thread, so the work is posted with
		// runOnUiThread instead of running on Unity's thread.
		MinNativeManager.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			if(viewInstance != null)
			{
				// Hiding sets all seven flags (7942) for sticky immersive fullscreen. Passing
				// false clears every flag with 0, which brings the bars back.
				if(hide)
					viewInstance.Call("setSystemUiVisibility", SYSTEM_UI_FLAG_LAYOUT_STABLE | SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION | SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN | SYSTEM_UI_FLAG_HIDE_NAVIGATION | SYSTEM_UI_FLAG_FULLSCREEN | SYSTEM_UI_FLAG_IMMERSIVE | SYSTEM_UI_FLAG_IMMERSIVE_STICKY);
				else
					viewInstance.Call("setSystemUiVisibility", 0);
			}
		}));
	}

	/// <summary>
	/// Android can show the navigation bar again around focus changes, so the immersive flags are
	/// reapplied on each focus event.
	/// </summary>
	void OnApplicationFocus()
	{
		if(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY)
		{
			DisableNavUI();
		}
	}

	public void HideSoftKeyboard()
	{
		Debug.Log("HideSoftKeyboard");
		if(MinNativeManager == null)
			return;

		MinNativeManager.Call("HideSoftKeyboard");
	}

	public void GoogleLoginCheck(Action<NativeData> _CB)
	{
		CB = _CB;
		MinNativeManager.Call("GoogleLoginCheck");
	}

	public void GoogleSetup()
	{

	}

	public void GoogleLogin(Action<NativeData> _CB)
	{
		CB = _CB;
		// CallName lets the shared callback tell which request produced the result.
		_NativeData.CallName = "GoogleLogin";
		MinNativeManager.Call("GoogleLogin");
	}

	public void GoogleLogout(Action<NativeData> _CB)
	{
		CB = _CB;
		// CB is called at once with _NativeData unchanged and then cleared. A later
		// GoogleLogoutSuccess therefore finds CB null unless another request has set it since.
		MinNativeManager.Call("GoogleLogout");
		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	// PlayGame 리더보드!
	public void GoogleOpenGoogleLeaderboard(string id)
	{
		// Leaderboard and achievement calls do nothing unless the player logged in through Google
		// Play. This is checked with LoginPlatformType, not PlatformType.
		if (MinNativeManager == null || GameDefine.LoginPlatformType != ePlatformType.GOOGLEPLAY)
			return;

		MinNativeManager.Call("OpenGoogleLeaderboard", id);
	}

	public void GoogleAddLeaderboardsScore(string LB_ID, long value)
	{
		if (MinNativeManager == null || GameDefine.LoginPlatformType != ePlatformType.GOOGLEPLAY)
			return;

		MinNativeManager.Call("AddLeaderboardsScore", LB_ID, value);
	}

	// PlayGame Achievements
	public void GoogleOpenAchievements()
	{
		if (MinNativeManager == null || GameDefine.LoginPlatformType != ePlatformType.GOOGLEPLAY)
			return;

		MinNativeManager.Call("OpenQuest");
	}

	public void GoogleClearQuest(string id)
	{
		if (MinNativeManager == null || GameDefine.LoginPlatformType != ePlatformType.GOOGLEPLAY)
			return;

		MinNativeManager.Call("ClearQuest", id);
	}

	// 권한 요청
	public void CheckPermission(Action<NativeData> _CB)
	{
		CB = _CB;
		// Without the activity, as on any non-Android build, permission is reported as granted
		// right away. On Android the answer comes back through CheckPermission_CB.
		if(MinNativeManager != null)
			MinNativeManager.Call("CheckPermission");
		else
		{
			if (_CB != null)
			{
				_NativeData.Success = true;
				_CB(_NativeData);
			}
		}
	}

	// 권한 요청2
	public void ActivityPermission(Action<NativeData> _CB)
	{
		CB = _CB;
		if(MinNativeManager != null)
			MinNativeManager.Call("ActivityPermission");
	}

	// GCM 셋업
	public void SetupGCM(Action<NativeData> _CB)
	{
		CB = _CB;
		MinNativeManager.Call("SetupGCM");
	}

	// 로컬푸시
	public void SetLocalPush(int id, int time, string _title, string _info)
	{
		// The call is forwarded only when the activity exists; elsewhere it does nothing.
		if(MinNativeManager != null)
			MinNativeManager.Call("SetUnityAlram", id, time, _title, _info);
	}

	// 로컬푸시 해제
	public void RemoveLocalPush(int id)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("SetAlramReset", id);
	}

	// Setting 닉네임, ID
	public void SetUserInfo_XignCode(string info)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("SetUserInfo_XignCode", info);
	}

	public void GetXignCodeCookie(string seed, Action<NativeData> _CB)
	{
		CB = _CB;
		// CallName tags the result; GetXignCodeCookie_CB later puts the cookie in InfoStr and
		// reports success.
		_NativeData.CallName = "GetXignCodeCookie";
		if(MinNativeManager != null)
			MinNativeManager.Call("GetXignCodeCookie", seed);
	}

	// 구글 결재
	public void SetGoogleBilling(string ProductID, string payload, Action<NativeData> _CB)
	{
		CB = _CB;
		// On Android the purchase goes through the activity; otherwise StoreBilling handles it.
		if(MinNativeManager != null)
			MinNativeManager.Call("GoogleBilling", ProductID, payload);
		else
			StoreBilling.Buy(ProductID, payload);
	}
	
	// 구글 소모 아이템 리스트
	public void GetGoogleConsumeList(Action<NativeData> _CB)
	{
		_NativeData.CallName = "GoogleBilling_ConsumeList";
		CB = _CB;
		if(MinNativeManager != null)
			MinNativeManager.Call("GoogleBilling_ConsumeList");
		else
			StoreBilling.ConsumeList();
	}
	
	// 구글 결재 아이템 완료(아이템 지급완료시 호출)
	public void GoogleBillingConsume(string purchaseToken)
	{
		Debug.Log("GoogleBillingConsume");
		if(MinNativeManager != null)
			MinNativeManager.Call("GoogleBillingConsume", purchaseToken);
		else
			StoreBilling.Consume(purchaseToken);
	}
	
	//////////////////////////////////////////////////////////////////////////////////////
	// CallBack
	/////////////////////////////////////////////////////////////////////////////////////
	public void OnHackDetected(string info)
	{
		// The action passed to the popup kills the running process.
		Immortal<UIMgr>.instance.OpenStartPopup("지원되지 않는 프로그램이 발견되었습니다.\n게임을 종료합니다"
		                                        ,()=>{
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
		,null,null);
	}
	
	public void SetPushOption(string type)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("SetPushOption", type);
	}
	
	public void SetNightPushOption(string type)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("SetNightPushOption", type);
	}
	
	public void GetPhoneNumber()
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("GetPhoneNumber");
	}

	public void GetModelName()
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("GetModelName");
	}

	public void GetAndroidID()
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("GetAndroidID");
	}

	public void GetGoogleAID()
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("GetGoogleAID");
	}

	public void NotLogin( string message )
	{
		if(GameDefine.TestMode)
			Debug.Log("NotLogin");

		// Not being logged in is reported as a failure, and InfoStr keeps whatever an earlier call
		// left in it.
		_NativeData.Success = false;
		if(CB != null)
			CB(_NativeData);

		CB = null;
	}
	
	// 구글 API로그인 성공
	public void GoogleLoginSuccess(string id)
	{
		if(GameDefine.TestMode)
			Debug.Log("GoogleLoginSuccess id : " + id);

		_NativeData.Success = true;
		// The ID becomes both the account's PlatformID in NetData and the InfoStr passed to the
		// caller.
		Immortal<NetData>.instance.PlatformID = _NativeData.InfoStr = id;
		
		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void GoogleLogoutSuccess(string str)
	{
		Debug.Log("GoogleLogoutSuccess");
		_NativeData.Success = true;
		
		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void GoogleLoginFailed(string str)
	{
		Debug.Log("GoogleLoginFailed");
		_NativeData.Success = false;
		
		if(CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void CheckPermission_CB(string str)
	{
		// Any "false" or "False" anywhere in the native reply counts as a denial. Every other
		// string, including an empty one, counts as granted.
		if (str.Contains("false") || str.Contains("False"))
		{
			_NativeData.Success = false;
		}
		else
		{
			_NativeData.Success = true;
		}

		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void ActivityPermission_CB(string str)
	{
		// Reports _NativeData untouched, so Success is whatever the last request left.
		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void GET_GCMID_CB(string regid)
	{
		// An empty registration ID is not saved, but a waiting callback still gets Success true
		// with an empty InfoStr.
		if(regid != string.Empty)
		{
			Debug.Log("regid " + regid);
			PlayerPrefs.SetString("GCM_REGID", regid);
			PlayerPrefs.Save();
		}

		if(CB != null)
		{
			_NativeData.InfoStr = regid;
			_NativeData.Success = true;
			CB(_NativeData);

			CB = null;
		}
	}

	public void GoogleBillingResult_Success(string result)
	{
		_NativeData.Success = true;
		_NativeData.InfoStr = result;
		if(CB != null)
			CB(_NativeData);

		CB = null;
	}


	// 결재 실패한거 CallBack
	public void GoogleBillingResult_Fail(string result)
	{
		Debug.Log("GoogleBillingResult_Fail " + result);
		// The native side is expected to send a numeric result code; int.Parse throws on anything
		// else.
		int resultValue = int.Parse(result);
		
		_NativeData.InfoStr = string.Empty;
		
		// Only 1005 puts a marker ("Cencel") in InfoStr. 1001, 2001 and any other code leave it
		// empty, and every code reports Success false.
		switch(resultValue)
		{
		case 1001:	
			break;
		case 1005:	
			_NativeData.InfoStr = "Cencel";
			break;
		case 2001:	
			break;
		}

		_NativeData.Success = false;
		if(CB != null)
			CB(_NativeData);
		CB = null;
	}

	public void GoogleBilling_ConsumeList(string result)
	{
		if(GameDefine.TestMode)
			Debug.Log("GoogleBilling_ConsumeList " + result);

		// An empty JSON array means there is nothing to consume, so the callback is dropped
		// without being called.
		if(result == "[]")
		{
			CB = null;
			return;
		}

		_NativeData.InfoStr = result;
		if(CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void GetPhoneNumber_CB(string Number)
	{
		// Device details are stored in NetData for later use; none of these handlers touch CB.
		Immortal<NetData>.instance.PhoneNumber = Number;
		if(GameDefine.TestMode)
			Debug.Log("PhoneNumber " + Immortal<NetData>.instance.PhoneNumber);
	}

	public void GetXignCodeCookie_CB(string cookie)
	{
		_NativeData.Success = true;
		_NativeData.InfoStr = cookie;
		
		if(CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void GetModelName_CB(string str)
	{
		Immortal<NetData>.instance.PhoneModelName = str;
		if(GameDefine.TestMode) 
			Debug.Log("GetModelName_CB " + str);
	}

	public void GetAndroidID_CB(string str)
	{
		Immortal<NetData>.instance.PhoneAndroidID = str;
		if(GameDefine.TestMode) 
			Debug.Log("GetAndroidID_CB " + str);
	}

	public void GetGoogleAID_CB(string str)
	{
		Immortal<NetData>.instance.GoogleAdId = str;
		if(GameDefine.TestMode) 
			Debug.Log("GetGoogleAID_CB " + str);
	}

	public Action OnPauseCB;
	public void onPause(string str)
	{
		// OnPauseCB and onResumeCB let other code react to native pause and resume notices, and
		// either may be null.
		if(OnPauseCB != null)
			OnPauseCB();

		Debug.Log("onPause");
	}

	public Action onResumeCB;
	public void onResume(string str)
	{
		if(onResumeCB != null)
			onResumeCB();

		Debug.Log("onResume");
		// Each resume restarts the Igaworks session that Setup started.
		IgaworksUnityPluginAOS.Common.startSession();
	}

	public void FacebookLogin(Action<NativeData> _CB)
	{
		Debug.Log("FacebookLogin");

		CB = _CB;
		_NativeData.CallName = "FacebookLogin";

		// If the SDK is not ready, Init runs first and the same logged-in check happens in its
		// completion callback.
		if(!FB.IsInitialized)
		{
			FB.Init(() => 
			{
				if (FB.IsInitialized) 
				{
					if(!FB.IsLoggedIn) 
					{
						FB.ActivateApp();
						FBLoginProcess();
					}
					else
					{
						_NativeData.Success = true;
						Immortal<NetData>.instance.PlatformID = _NativeData.InfoStr = FB.UserId;
						CB(_NativeData);
					}
				} 
				else
				{
					Debug.Log("Failed to Initialize the Facebook SDK");
				}
			}, 
			(isGameShown) => 
			{
				// This is the SDK's hide-Unity callback. A timeScale of 0 pauses the game while
				// Facebook's UI covers it, and 1 resumes it.
				Time.timeScale = isGameShown ? 1 : 0;
			});
		}
		else
		{
			if(!FB.IsLoggedIn) 
			{
				FB.ActivateApp();
				FBLoginProcess();
			}
			else
			{
				// Already logged in, so the request succeeds at once with the current Facebook
				// user ID.
				_NativeData.Success = true;
				Immortal<NetData>.instance.PlatformID = _NativeData.InfoStr = FB.UserId;
				CB(_NativeData);
			}
		}
	}

	void FBLoginProcess()
	{
		// Asks for the email and public_profile permissions. Success mirrors FB.IsLoggedIn after
		// the dialog, so a cancelled login reports false.
		FB.Login("email,public_profile", (FBResult result) => 
		{
			if(result != null)
			{
				_NativeData.CallName = "FacebookLogin";
				_NativeData.Success = FB.IsLoggedIn;
				Immortal<NetData>.instance.PlatformID = _NativeData.InfoStr = FB.UserId;
				CB(_NativeData);
			}
		});
	}

	public void FacebookLogout()
	{
		if(FB.IsLoggedIn)
			FB.Logout();
	}

	public void SetGameCenter(Action<NativeData> _CB)
	{
		CB = _CB;
	}

	public void SetGameCenterLogout(Action<NativeData> _CB)
	{
		CB = _CB;
	}

	public void SetLocalNotification(string key, int time, string info)
	{
	}

	public void IosBillingSetup()
	{

	}

	public void SetIosBilling(string productid, Action<NativeData> _CB)
	{
		CB = _CB;
	}

	public void GetIDFA()
	{
	}

	public void IOSReceiver_SetGameCenter(string str)
	{
		Debug.Log("IOSReceiver_SetGameCenter " + str);

		// The Game Center reply is a failure if it contains "false" or "fail"; otherwise the whole
		// string is used as the player ID.
		if (str.Contains("false") || str.Contains("fail"))
		{
			_NativeData.Success = false;
		}
		else
		{
			_NativeData.Success = true;
			Immortal<NetData>.instance.PlatformID = _NativeData.InfoStr = str;
		}

		_NativeData.CallName = "IOSReceiver_SetGameCenter";

		if (CB != null)
			CB(_NativeData);

		CB = null;
	}

	public void IOSReceiver_SetGameCenterLogout(string str)
	{
		Debug.Log("IOSReceiver_SetGameCenterLogout " + str);
		_NativeData.Success = true;
		_NativeData.CallName = "IOSReceiver_SetGameCenterLogout";

		// CB is not cleared here, so it stays registered after this result.
		if (CB != null)
			CB(_NativeData);
	}

	private IEnumerator IOSReceiver_PushToken()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
		}
	}

	public void IOSReceiver_BillingReceiver(string str)
	{
		Debug.Log("IOSReceiver_BillingReceiver " + str);

		if(str.Contains("fail"))
		{
			_NativeData.Success = false;
		}
		else
		{
			// Strips the "Success" marker, tabs and newlines, so "Success\tabc\n" becomes "abc".
			_NativeData.InfoStr = str.Replace("Success", string.Empty);
			_NativeData.InfoStr = _NativeData.InfoStr.Replace("\t", string.Empty);
			_NativeData.InfoStr = _NativeData.InfoStr.Replace("\n", string.Empty);
			_NativeData.Success = true;
		}

		_NativeData.CallName = "IOSReceiver_BillingReceiver";

		// Unlike most handlers, this one leaves CB set, so the same callback also receives later
		// billing results.
		if (CB != null)
			CB(_NativeData);
	}

	public void IOSReceiver_ResultRestoreItem(string str)
	{
		Debug.Log("IOSReceiver_ResultRestoreItem " + str);
	}

	public void IOSReceiver_GetIDFA(string str)
	{
		// On iOS the advertising identifier goes into the same NetData.GoogleAdId field that the
		// Android ad ID uses.
		Immortal<NetData>.instance.GoogleAdId = str;
	}

	//////////////////////////////////////////////////////////////////////////////////
	// 광고 플랫폼 연동
	//////////////////////////////////////////////////////////////////////////////////
	public void Set_AdbrixSdk_firstTimeExperience(string codeStr)
	{
		// Both the Android and the iOS plugin calls run on every platform, whereas
		// Set_AdbrixSdk_Buy picks one by PlatformType.
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(codeStr);
		AdBrixPluginIOS.FirstTimeExperience(codeStr);
		
		Debug.Log("Set_AdbrixSdk_firstTimeExperience " + codeStr);
	}
	
	public void Set_AdbrixSdk_retention(string codeStr)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(codeStr);
		AdBrixPluginIOS.Retention(codeStr);

		Debug.Log("Set_AdbrixSdk_retention " + codeStr);
	}
	
	public void Set_AdbrixSdk_Buy(string codeStr)
	{
		if(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY)
			IgaworksUnityPluginAOS.Adbrix.buy(codeStr);
		else if(GameDefine.PlatformType == ePlatformType.GAMECENTER)
			AdBrixPluginIOS.Buy(codeStr);
	}
	
	public void Set_UserID(string id, Action CB)
	{
		// Sets the user ID and requests a promotion ad. CB runs right away, and again when the ad
		// dialog is hidden or no ad is available.
		IgaworksUnityPluginAOS.Common.setUserId(id);
		IgaworksUnityPluginAOS.Promotion.showAD("gncrosstest");
		IgaworksUnityPluginAOS.OnHideDialogListener = ()=>{ CB(); };
		IgaworksUnityPluginAOS.OnNoADAvailableListener = ()=>{ CB(); };
		CB();
	}
	

	/////////////////////////////////////////////////////////////////////////
	// 구글 광고 리포트
	/////////////////////////////////////////////////////////////////////////
	public void AdWordsConversionReporter_1(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_1", value);

		// The iOS counterpart is called on every platform. Variants 1, 2, 3 and 5 have empty
		// bodies, and 4 only logs.
		AdWordsConversionReporterIos_1(value);
	}
	
	public void AdWordsConversionReporter_2(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_2", value);

		AdWordsConversionReporterIos_2(value);
	}
	
	public void AdWordsConversionReporter_3(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_3", value);
		
		AdWordsConversionReporterIos_3(value);
	}
	
	public void AdWordsConversionReporter_4(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_4", value);
		
		AdWordsConversionReporterIos_4(value);
	}
	
	public void AdWordsConversionReporter_5(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_5", value);

		AdWordsConversionReporterIos_5(value);
	}

	/// <summary>
	/// Unlike variants 1 to 5, this one calls no iOS counterpart.
	/// </summary>
	public void AdWordsConversionReporter_6(string value)
	{
		if(MinNativeManager != null)
			MinNativeManager.Call("AdWordsConversionReporter_6", value);
	}

	public void AdWordsConversionReporterIos_1(string value)
	{
	}

	public void AdWordsConversionReporterIos_2(string value)
	{
	}

	public void AdWordsConversionReporterIos_3(string value)
	{
	}

	public void AdWordsConversionReporterIos_4(string value)
	{
		Debug.Log("AdWordsConversionReporterIos_4");
	}

	public void AdWordsConversionReporterIos_5(string value)
	{
	}

	public void AdWordsConversionReporterIos_6(string value)
	{
	}
}
