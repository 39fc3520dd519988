using UnityEngine;

/// <summary>
/// The win screen of a raid: the stars earned (parameters: star count, stage id, the rewards), then
/// the raid's result screen with its retry, next and town buttons.
/// </summary>
public class StageStarViewPanel : UIBasePanel
{
	public GameObject[] Stars;
	public GameObject NextBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(NextBtn).onClick = delegate(GameObject go)
		{
			Close();
			UIMgr.Open("RaidResultPanel", true);
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		if (parameters == null || parameters.Length == 0)
			return;

		uint starCount = (uint)parameters[0];
		for (int i = 0; i < Stars.Length; i++)
			Stars[i].SetActive(i < starCount);
	}
}
