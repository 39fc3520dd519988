using UnityEngine;

/// <summary>
/// The world boss result (parameters: the damage dealt, the stage id): the damage, the rank the end
/// reply gave and the best before it; the town button goes back to the town.
/// </summary>
public class WorldBossResultPanel : UIBasePanel
{
	public UILabel DamageLbl;
	public UILabel RankLbl;
	public UILabel BestLbl;
	public GameObject TownBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(TownBtn).onClick = delegate(GameObject go)
		{
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		if (parameters == null || parameters.Length == 0)
			return;

		NetData.WorldBossResultData result = Immortal<NetData>.instance.worldBossResultData;
		DamageLbl.text = ((ulong)(float)parameters[0]).ToString("N0");
		RankLbl.text = string.Format("{0}/{1}", result.Rank, result.Total);
		BestLbl.text = result.BeforeBestDamage.ToString("N0");
	}
}
