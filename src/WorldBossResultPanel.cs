using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world boss result (parameters: the damage dealt, the stage id): the damage, the rank the end
/// reply gave and the best before it, and the all-time best damage (read from the server); the town
/// button goes back to the town.
/// </summary>
public class WorldBossResultPanel : UIBasePanel
{
	public UILabel DamageLbl;
	public UILabel RankLbl;
	public UILabel BestLbl;
	public UILabel TopLbl;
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

		TopLbl.text = string.Empty;
		Singleton<WebSender>.instance.P_WORLDBOSS_BEST((uint)parameters[1], delegate(TinyJSON.Variant json)
		{
			List<NetData.WorldBossRankData> best = Immortal<NetData>.instance.WorldBossPastBestList;
			if ((string)json["ecode"] == "0" && best.Count > 0)
				TopLbl.text = string.Format("{0} {1:N0}", best[0].nickname, best[0].damage);
		});
	}
}
