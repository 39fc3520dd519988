using UnityEngine;
using System.Collections;

/// <summary>
/// Login screen. Signs in as a guest: the guest id kept in the GuestID pref, a new one when there
/// is none. Then seed, login (join first when the server has no such account; a reconnection of the
/// account that did not log out last time; a new account picks its nickname), the day's attendance,
/// main info, town.
/// </summary>
public class LoginPanel : UIBasePanel
{
	/// <summary>
	/// Set on logout: the player picks the sign-in again instead of signing in at once.
	/// </summary>
	public static bool SelectLogin = false;

	public GameObject GuestLoginBtn;

	// The nickname a new account picks: checked against the banned words, then by the server.
	public GameObject NickGroup;
	public UIInput NickInput;
	public GameObject NickOkBtn;

	// This login made the account.
	bool joined;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(GuestLoginBtn).onClick = delegate(GameObject sender)
		{
			GuestLogin();
		};

		UIEventListener.Get(NickOkBtn).onClick = delegate(GameObject sender)
		{
			SetNickname(NickInput.value);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		GuestLoginBtn.SetActive(SelectLogin);
		NickGroup.SetActive(false);
		if (SelectLogin == false)
		{
			GuestLogin();
		}
	}

	void GuestLogin()
	{
		SelectLogin = false;
		GuestLoginBtn.SetActive(false);

		GameDefine.LoginPlatformType = ePlatformType.GUEST;

		string guestId = PlayerPrefs.GetString("GuestID");
		if (string.IsNullOrEmpty(guestId))
		{
			guestId = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("GuestID", guestId);
			PlayerPrefs.Save();
		}
		Immortal<NetData>.instance.PlatformID = guestId;

		Immortal<SceneManager>.instance.AddIndicator(true);
		StartCoroutine(LoginUpdate());
	}

	IEnumerator LoginUpdate()
	{
		// The asset download that follows the table load must be over first.
		while (Singleton<AssetDownLoad>.instance.isLoad == false)
			yield return null;

		Singleton<WebSender>.instance.P_GET_XIGNCODE_SEED(delegate(TinyJSON.Variant response)
		{
			if (response["ecode"] != "0")
			{
				LoginFailed();
				return;
			}

			// Off Android the native side never answers with a cookie, so the login goes without one.
			if (GameDefine.PlatformType == ePlatformType.PC)
			{
				UserLogin(string.Empty);
			}
			else
			{
				Immortal<MinNativeMgr>.instance.GetXignCodeCookie(Immortal<NetData>.instance.XignCodeSeed, delegate(NativeData data)
				{
					UserLogin(data.InfoStr);
				});
			}
		});
	}

	void UserLogin(string cookie)
	{
		string platformId = Immortal<NetData>.instance.PlatformID;

		NetCallBack loggedIn = delegate(TinyJSON.Variant response)
		{
			// E_20001: no account for this id yet, so one is made and the login sent again.
			if (response["ecode"] == "E_20001")
			{
				Singleton<WebSender>.instance.P_USER_REGIST(platformId, string.Empty, 0, 0, 0, delegate(TinyJSON.Variant joinResponse)
				{
					if (joinResponse["ecode"] != "0")
					{
						LoginFailed();
						return;
					}
					joined = true;
					UserLogin(cookie);
				});
				return;
			}

			if (response["ecode"] != "0")
			{
				LoginFailed();
				return;
			}

			PlayerPrefs.SetInt("GameLoginCheck", 1);
			PlayerPrefs.SetString("LastLoginPlatform", GameDefine.LoginPlatformType.ToString());
			PlayerPrefs.Save();

			if (joined)
			{
				Immortal<SceneManager>.instance.RemoveIndicator();
				NickGroup.SetActive(true);
				return;
			}
			EnterTown();
		};

		// GameLoginCheck stays 1 until a logout: the account signed in last time connects again.
		if (PlayerPrefs.GetInt("GameLoginCheck") == 1)
			Singleton<WebSender>.instance.P_USER_REJOIN(platformId, loggedIn);
		else
			Singleton<WebSender>.instance.P_USER_LOGIN(platformId, cookie, loggedIn);
	}

	void SetNickname(string nickname)
	{
		if (nickname.Length == 0)
		{
			Immortal<UIMgr>.instance.OpenPopup("닉네임을 입력해 주세요.", null, false);
			return;
		}
		if (LowDataMgr.BanNickWordCheck(nickname))
		{
			Immortal<UIMgr>.instance.OpenPopup("사용 할 수 없는 단어입니다.", null, false);
			return;
		}

		Singleton<WebSender>.instance.P_NICK_DUP(nickname, delegate(TinyJSON.Variant dupResponse)
		{
			if (dupResponse["ecode"] != "0")
			{
				Immortal<UIMgr>.instance.OpenPopup("이미 사용 중인 닉네임입니다.", null, false);
				return;
			}
			Singleton<WebSender>.instance.P_NICK_UPDATE(nickname, delegate(TinyJSON.Variant response)
			{
				if (response["ecode"] != "0")
				{
					LoginFailed();
					return;
				}
				joined = false;
				NickGroup.SetActive(false);
				Immortal<SceneManager>.instance.AddIndicator(true);
				EnterTown();
			});
		});
	}

	void EnterTown()
	{
		// The day's attendance is checked first, so /main lists it with the programs.
		Singleton<WebSender>.instance.P_CHECK_ATTEND(delegate(TinyJSON.Variant attendResponse)
		{
			Singleton<WebSender>.instance.P_MAIN(delegate(TinyJSON.Variant mainResponse)
			{
				if (mainResponse["ecode"] != "0")
				{
					LoginFailed();
					return;
				}

				// TownState asks for a reconnect once the server day differs from this one.
				PlayerPrefs.SetInt("LoginDay", UIMgr.UnixTimeToDateTime(NetData.GameTimeSec).Day);
				// A guild member's own guild (its name on the chat lines) is known from the start.
				Singleton<WebSender>.instance.P_GUILD_INFO();
				Immortal<SceneManager>.instance.RemoveIndicator();
				Close();
				Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
			});
		});
	}

	// The player can try again from the guest button.
	void LoginFailed()
	{
		Immortal<SceneManager>.instance.RemoveIndicator();
		Immortal<UIMgr>.instance.OpenPopup(GameDefine.ServerErrorMsg, delegate()
		{
			GuestLoginBtn.SetActive(true);
		}, false);
	}
}
