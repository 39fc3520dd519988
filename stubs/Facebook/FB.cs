// Stand-in for the Facebook SDK's FB: sign-in is not rebuilt; Init succeeds, Login reports a cancelled result, nobody is logged in.
using System;
using Facebook;

public static class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string UserId
	{
		get { return ""; }
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void ActivateApp()
	{
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		if (callback != null) callback(new FBResult());
	}

	public static void Logout()
	{
	}
}
