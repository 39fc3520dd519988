using UnityEngine;

/// <summary>
/// Login state: loads the Login scene, shows the splash, loads the data tables with the loading
/// panel, then opens the login screen.
/// </summary>
public class LoginState : SceneStateBase
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		// Back from a logout, the town's screens go with the town.
		UIMgr.ClearAll();
		LoadLevelAsync("Login", OpenIntro);
	}

	void OpenIntro()
	{
		// Back from a logout the data is already loaded, so the login screen opens at once.
		if (Singleton<JsonLoader>.instance.isLoad)
		{
			UIMgr.Open("LoginPanel");
			return;
		}

		IntroPanel intro = UIMgr.Open("IntroPanel").GetComponent<IntroPanel>();
		intro.EndCallBack = LoadData;
	}

	void LoadData()
	{
		LoadingPanel loadingPanel = ResourceMgr.InstantiateUI("Loading/LoadingPanel").GetComponent<LoadingPanel>();
		loadingPanel.Show(true);

		// Set before StartLoader, so the end of the load always finds it.
		Immortal<LowDataMgr>.instance.LowdataLoadEndCB = () =>
		{
			loadingPanel.Close();
			UIMgr.Open("LoginPanel");
		};

		Singleton<JsonLoader>.instance.StartLoader((ratio, desc) =>
		{
			loadingPanel.SetLoadingInfo(desc, ratio);
		});
	}
}
