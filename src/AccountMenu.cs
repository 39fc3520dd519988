/*
 * Builds the account tab of the options panel and wires every button on it: notices, terms,
 * inquiry, community page, coupons, logout, withdrawal and account linking. Init fills labels from
 * locale data and registers click handlers, then calls SetGear, which sets up the linking buttons
 * and their linked or unlinked look. Linking runs in two stages: a native provider login, then a
 * server link request; a failed stage rolls back the platform ID or the login type. Logout and a
 * successful withdrawal both end on the same teardown: dispose the guild chat socket, clear the
 * reference, and send the scene manager to the login screen.
 */
using UnityEngine;
using System;
public class AccountMenu : ListBase<GameOptionPanel>
{
	public UILabel VersionLbl;
	public UILabel PlatformID;
	public UILabel PlatformIDLbl;
	public UILabel NickNameLbl;
	public GameObject NoticeBtn;
	public GameObject TermsBtn;
	public GameObject InquiryBtn;
	public GameObject CafeBtn;
	public GameObject RecommandBtn;
	public GameObject LogoutBtn;
	public GameObject WithdrawBtn;
	public GameObject FaceBookBtn;
	public GameObject GoogleBtn;
	public GameObject GamecenterBtn;

	/// <summary>
	/// Coupon entry overlay; CouponBtn opens it, CouponCloseBtn hides it, and ShowList hides it
	/// again each time the tab is shown.
	/// </summary>
	public GameObject CouponPanel;
	public GameObject CouponCloseBtn;
	public GameObject CouponBtn;
	public GameObject CouponOkBtn;
	public UIInput InputCoupon;

	public UILabel GamecenterBtnLabel;
	public UILabel FaceBookBtnLabel;
	public UILabel GoogleBtnLabel;

	/// <summary>
	/// Registers every click handler except the linking ones, which SetGear registers at the end.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		// The platform ID row is visible only when ServerLiveVersion is false.
		PlatformID.gameObject.SetActive(GameDefine.ServerLiveVersion == false);
		PlatformIDLbl.gameObject.SetActive(GameDefine.ServerLiveVersion == false);
		PlatformIDLbl.text = Immortal<NetData>.instance.PlatformID;
		NickNameLbl.text = Immortal<NetData>.instance.Nickname;
		VersionLbl.text = GameDefine.BuildVersion;
		UIBasePanel.Find<UILabel>(NoticeBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8010).title;
		UIEventListener.Get(NoticeBtn).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("NoticePanel");
		};

		// Coupon entry is not offered at all when the build platform is Game Center.
		CouponBtn.SetActive(GameDefine.PlatformType != ePlatformType.GAMECENTER);
		UIBasePanel.Find<UILabel>(InquiryBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8012).title;
		UIEventListener.Get(InquiryBtn).onClick = delegate(GameObject sender)
		{
			string URLFormat = "https://helpdesk.example/?game_name=GAME_ID&user_nickname={0}&device_info={1}&game_ver={2}&os_ver={3}&platform={4}";
                
			string EncodingURL = string.Format(URLFormat,
						WWW.EscapeURL(Immortal<NetData>.instance.Nickname),
						Immortal<NetData>.instance.PhoneModelName,
						GameDefine.BuildVersion,
						Immortal<NetData>.instance.PhoneAndroidID,
	                                   (byte)GameDefine.MaketType
			);

			Application.OpenURL(EncodingURL);
		};
		UIBasePanel.Find<UILabel>(TermsBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8011).title;
		UIEventListener.Get(TermsBtn).onClick = delegate(GameObject sender)
		{
			UIMgr.Open("Terms/TermsPanel");
		};
		UIBasePanel.Find<UILabel>(CafeBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8013).title;
		UIEventListener.Get(CafeBtn).onClick = delegate(GameObject sender)
		{
			Application.OpenURL("http://cafe.naver.com/examplegamecafe");
		};
		UIBasePanel.Find<UILabel>(RecommandBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8014).title;
		UIEventListener.Get(RecommandBtn).onClick = delegate(GameObject sender)
		{
		};
		UIBasePanel.Find<UILabel>(CouponBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8015).title;
		UIEventListener.Get(CouponBtn).onClick = delegate(GameObject sender)
		{
			CouponPanel.SetActive(true);			
		};
		
		UIEventListener.Get(CouponCloseBtn).onClick = delegate(GameObject sender)
		{
			CouponPanel.SetActive(false);		

		};
		UIEventListener.Get(CouponOkBtn).onClick = delegate(GameObject sender)
		{
			// An empty code shows a toast and sends no request.
			if(InputCoupon.value.Length == 0)
			{
				Immortal<UIMgr>.instance.OpenToastPanel("쿠폰 번호를 입력 하세요.");
				return;
			}

			Singleton<WebSender>.instance.P_COUPON_START(InputCoupon.value, delegate(TinyJSON.Variant response)
			                                             {
				// Any ecode other than "0" ends the handler silently; the error is only logged
				// when TestMode is on.
				if(response["ecode"] != "0")
				{
					if(GameDefine.TestMode)
					{
						Debug.Log("쿠폰 에러");
					}
					return;
				}

				// A toast appears only when the server response carries a coupon message.
				if(response["coupon"]["Msg"] != null)
				{
					Immortal<UIMgr>.instance.OpenToastPanel(response["coupon"]["Msg"]);					
				}
			});
		};
		// 로그아웃
		UIBasePanel.Find<UILabel>(LogoutBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8016).title;
		UIEventListener.Get(LogoutBtn).onClick = delegate(GameObject sender)
		{	
			// Resets the saved login check before logout starts.
			PlayerPrefs.SetInt("GameLoginCheck",0);
			// The indicator is removed in every branch below, either right away or in a native
			// logout callback.
			Immortal<SceneManager>.instance.AddIndicator(true);
			LoginPanel.SelectLogin = true;
			// Branches on the build platform first and then on the provider used to sign in.
			// Google and Game Center logins wait for the native logout callback before the popup
			// appears. Facebook and guest logins show it at once.
			if(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY)
			{
				if(GameDefine.LoginPlatformType == ePlatformType.GOOGLEPLAY)
				{
					Immortal<MinNativeMgr>.instance.GoogleLogout(delegate(NativeData data)
					{
			      		Immortal<SceneManager>.instance.RemoveIndicator();
						Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
						{											
							// Teardown on confirming the popup: dispose the guild chat socket,
							// null the shared reference so nothing reuses a disposed socket, then
							// go to login. The same steps repeat in each branch below and in
							// P_LEAVE_CB.
							if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
							{								
								Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
								Immortal<ChattingWebSocket>.instance.ws_guild = null;
							}
							Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);												
						}, false);
					});
				}
				else if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK)
				{
					Immortal<MinNativeMgr>.instance.FacebookLogout();
					Immortal<SceneManager>.instance.RemoveIndicator();
					Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
					{
						if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
						{
							Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
							Immortal<ChattingWebSocket>.instance.ws_guild = null;
						}
						Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);						
					}, false);
				}
				else if(GameDefine.LoginPlatformType == ePlatformType.GUEST)
				{
					Immortal<SceneManager>.instance.RemoveIndicator();
					Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
					{
						if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
						{
							Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
							Immortal<ChattingWebSocket>.instance.ws_guild = null;
						}
						Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
					}, false);
				}
			}
			else if(GameDefine.PlatformType == ePlatformType.GAMECENTER)
			{
				if(GameDefine.LoginPlatformType == ePlatformType.GAMECENTER)
				{
					Immortal<MinNativeMgr>.instance.SetGameCenterLogout(delegate(NativeData data)
					{
						Immortal<SceneManager>.instance.RemoveIndicator();
						Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
						{							
							if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
							{
								Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
								Immortal<ChattingWebSocket>.instance.ws_guild = null;
							}
							Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);														
						}, false);
					});
				}
				else if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK)
				{
					Immortal<MinNativeMgr>.instance.FacebookLogout();
					Immortal<SceneManager>.instance.RemoveIndicator();
					Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
					{
						if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
						{
							Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
							Immortal<ChattingWebSocket>.instance.ws_guild = null;
						}
						Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);												
					}, false);
				}
				else if(GameDefine.LoginPlatformType == ePlatformType.GUEST)
				{
			
					Immortal<SceneManager>.instance.RemoveIndicator();
					Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
					{
						if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
						{
							Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
							Immortal<ChattingWebSocket>.instance.ws_guild = null;
						}
						Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);						
					}, false);                                       
				}
			}			
			else if(GameDefine.PlatformType == ePlatformType.PC)
			{
				// PC builds have no native session, so logout is just the popup and teardown.
				Immortal<SceneManager>.instance.RemoveIndicator();					
				
				Immortal<UIMgr>.instance.OpenPopup("정상적으로 로그아웃 되었습니다.", delegate()
				{
					if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
					{
						Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
						Immortal<ChattingWebSocket>.instance.ws_guild = null;
					}
					Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);						
				}, false);
			}	
		};

		// 탈퇴
		UIBasePanel.Find<UILabel>(WithdrawBtn.transform, "Lbl").text = LowDataMgr.GetLocale(8017).title;
		UIEventListener.Get(WithdrawBtn).onClick = delegate(GameObject sender)
		{										
			// Confirmation text: the locale message, a blank line, then the level and nickname,
			// e.g. "Lv.12 Name".
			string message = LowDataMgr.GetLocale(50031).desc + "\n\nLv." + Immortal<NetData>.instance.UserLevel + " " + Immortal<NetData>.instance.Nickname;
			StartCoroutine(UIHelper.ErrPopup(message,delegate(){
			 
				// The leave request is sent only from the confirm delegate; the cancel delegate
				// does nothing.
				Singleton<WebSender>.instance.P_USER_LEAVE(P_LEAVE_CB);

			},delegate(){},LowDataMgr.GetLocale(50031).title,LowDataMgr.GetLocale(1028).title,LowDataMgr.GetLocale(50031).title,true));
		};

		// Runs last, so the linking buttons are wired after the rest of the menu.
		SetGear ();
	}

	/// <summary>
	/// Registers the link handlers for Facebook, Google and Game Center, shows only the buttons
	/// that fit the build platform, and styles each one as linked or not. It runs again after each
	/// successful link, so the look refreshes; assigning onClick replaces the earlier handlers
	/// instead of stacking them.
	/// </summary>
	void SetGear()
	{

				// Second stage of linking: asks the server to attach the provider that just signed
				// in natively.
				System.Action<ePlatformType> UserGearCB_2 = delegate (ePlatformType PlatformType) {

			// The login type is switched to the new provider before the request is sent, and the
			// saved last platform is cleared. Both are restored if the server refuses.
			ePlatformType PrevType = GameDefine.LoginPlatformType;
			GameDefine.LoginPlatformType = PlatformType;
			PlayerPrefs.SetString("LastLoginPlatform",string.Empty);
			Singleton<WebSender>.instance.P_USER_GEAR(delegate(TinyJSON.Variant response)
			                                          {
				if(response["ecode"] != "0")
				{
				       // LoginPlatformType now holds the provider being linked, so this signs out
				       // of that new provider, not the one the player logged in with.
				       if(GameDefine.LoginPlatformType == ePlatformType.GOOGLEPLAY)
					{
						Immortal<MinNativeMgr>.instance.GoogleLogout(delegate(NativeData data)
						{	
						});
					}
					else if(GameDefine.LoginPlatformType == ePlatformType.GAMECENTER)
					{
						Immortal<MinNativeMgr>.instance.SetGameCenterLogout(delegate(NativeData data)
						{	
						});
					}
					else if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK)
					{
						Immortal<MinNativeMgr>.instance.FacebookLogout();
					}
					// Restores the original login type and saves it again as the last login
					// platform.
					GameDefine.LoginPlatformType = PrevType;

					PlayerPrefs.SetString("LastLoginPlatform",GameDefine.LoginPlatformType.ToString());
				       // E_20220 gets a message of its own; every other error code gets the
				       // generic link-failure popup.
				       if(response["ecode"] == "E_20220")
					{
						Immortal<UIMgr>.instance.OpenPopup("이미 해당 계정에 플레이 기록이 있습니다.", delegate()
						{											
						}, false);
					}
					else
					{
						Immortal<UIMgr>.instance.OpenPopup("연동에 실패하였습니다.", delegate()
						{											
							
						}, false);
					}
					return;
				}
				
				// After a link succeeds the saved guest ID is cleared, the new provider is stored
				// as the last login platform, and both are flushed with Save.
				PlayerPrefs.SetString("GuestID",string.Empty);
				PlayerPrefs.SetString("LastLoginPlatform",GameDefine.LoginPlatformType.ToString());
				PlayerPrefs.Save();
				
				Immortal<UIMgr>.instance.OpenPopup("연동에 성공하였습니다.", delegate()
				{											
					// Calling SetGear again restyles the buttons so the new link shows as
					// connected.
					SetGear();
				}, false);


			});
		};

		// First stage of linking: native sign-in for the chosen provider. The indicator is shown
		// for the duration of the call.
		System.Action<ePlatformType> UserGearCB = delegate(ePlatformType type) {
			Debug.Log("UserGearCB "+type);

			// The platform ID is kept so a failed sign-in can put it back.
			string PrevPlatformID = Immortal<NetData>.instance.PlatformID;

			if(type == ePlatformType.FACEBOOK)
			{
				Immortal<SceneManager>.instance.AddIndicator(true);								
				Immortal<MinNativeMgr>.instance.FacebookLogin(delegate(NativeData data)
				{                                               
					Immortal<SceneManager>.instance.RemoveIndicator();
					// The indicator is removed before this check, so a callback for some other
					// native call still hides it and is then ignored.
					if(data.CallName != "FacebookLogin") return;
					
					if(data.Success)
					{											
						UserGearCB_2.Invoke(ePlatformType.FACEBOOK);						
					}
					else
					{						
						Immortal<UIMgr>.instance.OpenPopup("연동에 실패하였습니다.", delegate()
						{											
							
						}, false);

						Immortal<NetData>.instance.PlatformID = PrevPlatformID;
					}						

				});                                 
			}
			else if (type == ePlatformType.GOOGLEPLAY)
			{
				Immortal<SceneManager>.instance.AddIndicator(true);								
				Immortal<MinNativeMgr>.instance.GoogleLogin(delegate(NativeData data)
				{														
					Immortal<SceneManager>.instance.RemoveIndicator();
					if(data.CallName != "GoogleLogin") return;
					
					if(data.Success)
					{		
						// Google and Game Center copy the native result string into PlatformID
						// before the server stage; the Facebook branch does not set it here.
						Immortal<NetData>.instance.PlatformID = data.InfoStr;		
						UserGearCB_2.Invoke(ePlatformType.GOOGLEPLAY);
					}
					else
					{						
						Immortal<UIMgr>.instance.OpenPopup("연동에 실패하였습니다.", delegate()
						{											
							
						}, false);	
						
						Immortal<NetData>.instance.PlatformID = PrevPlatformID;						
					}
				});
			}
			else if (type == ePlatformType.GAMECENTER)
			{
				Immortal<SceneManager>.instance.AddIndicator(true);				
				Immortal<MinNativeMgr>.instance.SetGameCenter(delegate(NativeData data)
				{                                              
					Immortal<SceneManager>.instance.RemoveIndicator();
					if(data.CallName != "IOSReceiver_SetGameCenter") return;
					
					if(data.Success)
					{	
						Immortal<NetData>.instance.PlatformID = data.InfoStr;					
						UserGearCB_2.Invoke(ePlatformType.GAMECENTER);						
					}
					else
					{						
						Immortal<UIMgr>.instance.OpenPopup("연동에 실패하였습니다.", delegate()
						{											
							
						}, false);	
						Immortal<NetData>.instance.PlatformID = PrevPlatformID;	
					}
					
				});
			}
		};

		UIEventListener.Get(GamecenterBtn).onClick = delegate(GameObject sender) 
		{

			// A provider counts as connected if it is the current login type or its code is in
			// GearPlatforms (6 here, 7 for Google, 4 for Facebook). In that case only a toast is
			// shown.
			if(GameDefine.LoginPlatformType == ePlatformType.GAMECENTER || Immortal<NetData>.instance.GearPlatforms.Contains(6))
			{
				Immortal<UIMgr>.instance.OpenToastPanel("이미 연결되어 있습니다");
			}
			else
			{

			UserGearCB(ePlatformType.GAMECENTER);
			}
		};
		UIEventListener.Get(GoogleBtn).onClick = delegate(GameObject sender) 
		{

			if( GameDefine.LoginPlatformType == ePlatformType.GOOGLEPLAY|| Immortal<NetData>.instance.GearPlatforms.Contains(7))
			{
				Immortal<UIMgr>.instance.OpenToastPanel("이미 연결되어 있습니다");
			}
			else
			{
				UserGearCB(ePlatformType.GOOGLEPLAY);
			}
		};
		UIEventListener.Get(FaceBookBtn).onClick = delegate(GameObject sender)
		{ 

			if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK || Immortal<NetData>.instance.GearPlatforms.Contains(4))
			{
				Immortal<UIMgr>.instance.OpenToastPanel("이미 연결되어 있습니다");
			}
			else
			{

			UserGearCB(ePlatformType.FACEBOOK);
			}
		};
		
		
		// Google and Game Center buttons appear only on their own build platform. The Facebook
		// button's visibility is not changed here.
		GoogleBtn.SetActive(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY);
		GoogleBtnLabel.gameObject.SetActive(GameDefine.PlatformType == ePlatformType.GOOGLEPLAY);
		
		GamecenterBtn.SetActive(GameDefine.PlatformType == ePlatformType.GAMECENTER);
		GamecenterBtnLabel.gameObject.SetActive(GameDefine.PlatformType == ePlatformType.GAMECENTER);
		
		
		

		// Styling uses alpha 120 for connected and 255 for not connected, each paired with a
		// different locale label. Guest logins style only Game Center and Facebook, from
		// GearPlatforms alone.
		if(GameDefine.LoginPlatformType == ePlatformType.GUEST)
		{


			if(Immortal<NetData>.instance.GearPlatforms.Contains(6)) // 6 게임센터 계정연동
			{
				GamecenterBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
				GamecenterBtnLabel.text = LowDataMgr.GetLocale(50209).title;
			}
			else
			{
				GamecenterBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				GamecenterBtnLabel.text = LowDataMgr.GetLocale(50208).title;
			}
			
			if(Immortal<NetData>.instance.GearPlatforms.Contains(4)) // 4 페이스북 계정연동
			{
				FaceBookBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
				FaceBookBtnLabel.text = LowDataMgr.GetLocale(50206).title;
			}
			else
			{
				FaceBookBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				FaceBookBtnLabel.text = LowDataMgr.GetLocale(50205).title;
			}
		}
		else if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK)
		{
			FaceBookBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
			FaceBookBtnLabel.text = LowDataMgr.GetLocale(50206).title;
			
			GoogleBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
			GoogleBtnLabel.text = LowDataMgr.GetLocale(50203).title;
			
			GamecenterBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
			GamecenterBtnLabel.text = LowDataMgr.GetLocale(50208).title;
		}
		else
		{
			// Any other login type: each button is dimmed when it is the current login or its code
			// is in GearPlatforms.
			if(GameDefine.LoginPlatformType == ePlatformType.GOOGLEPLAY || Immortal<NetData>.instance.GearPlatforms.Contains(7))
			{
				GoogleBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
				GoogleBtnLabel.text = LowDataMgr.GetLocale(50204).title;
			}
			else
			{
				GoogleBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				GoogleBtnLabel.text = LowDataMgr.GetLocale(50203).title;
			}
			
			if(GameDefine.LoginPlatformType == ePlatformType.GAMECENTER || Immortal<NetData>.instance.GearPlatforms.Contains(6))
			{
				GamecenterBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
				GamecenterBtnLabel.text = LowDataMgr.GetLocale(50209).title;
			}
			else
			{
				GamecenterBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				GamecenterBtnLabel.text = LowDataMgr.GetLocale(50208).title;
			}
			
			if(GameDefine.LoginPlatformType == ePlatformType.FACEBOOK || Immortal<NetData>.instance.GearPlatforms.Contains(4))
			{
				FaceBookBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
				FaceBookBtnLabel.text = LowDataMgr.GetLocale(50206).title;
			}
			else
			{
				FaceBookBtn.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				FaceBookBtnLabel.text = LowDataMgr.GetLocale(50205).title;
			}
		}
	}

	/// <summary>
	/// Called when this tab is selected; type and args are ignored, and the coupon overlay is
	/// closed each time.
	/// </summary>
	public override void ShowList(int type, params object[] args)
	{
		CouponPanel.SetActive(false);
	}

	/// <summary>
	/// Handles the leave response. E_20145 gets a popup; any other error code only logs, in
	/// TestMode.
	/// </summary>
	void P_LEAVE_CB(TinyJSON.Variant response)
	{
		if(response["ecode"] != "0")
		{
			if(GameDefine.TestMode)
			{
				Debug.Log("탈퇴 에러");
			}
			if(response["ecode"] == "E_20145")
			{
				Immortal<UIMgr>.instance.OpenPopup("현재 길드에 참여중이므로,\n탈퇴가 불가능 합니다.", delegate()
				{											
					
				}, false);				                        
			}
			return;
		}
		
		// Flags the login screen for login selection before the final popup leads there.
		LoginPanel.SelectLogin = true;
		
		// Confirming the popup runs the same socket teardown and return to login as logout.
		StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(50032).desc, delegate ()
		                                  {
			if(Immortal<ChattingWebSocket>.instance.ws_guild!=null)
			{
				Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();
				Immortal<ChattingWebSocket>.instance.ws_guild = null;
			}
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
			
		},null,LowDataMgr.GetLocale(1007).title, null,LowDataMgr.GetLocale(50031).title, false));		     
		
	}	
}
