using UnityEngine;

/// <summary>
/// The start object of the first scene: creates the managers and sends the game to the login.
/// </summary>
public class GameMain : MonoBehaviour
{
	void Start()
	{
		Immortal<NativeManager>.instance.SetInformation();
		Immortal<MinNativeMgr>.instance.Setup();

		// Creating UIMgr builds the UI root (Default/UIRoot with its UICamera).
		UIMgr uiMgr = Immortal<UIMgr>.instance;

		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
	}
}
