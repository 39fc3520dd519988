using UnityEngine;

/// <summary>
/// Join requesters of the player's guild; parameters[0] is the GuildPanel it was opened from.
/// </summary>
public class GuildRequesterPopup : UIBasePanel
{
	GuildPanel parentPanel;

	public override void LateInit()
	{
		base.LateInit();
		parentPanel = parameters[0] as GuildPanel;
		RequesterListUpdate();
	}

	// Reloads the requester list after an accept or a refusal.
	public void RequesterListUpdate()
	{
		Singleton<WebSender>.instance.P_GUILD_JOIN_LIST((response) =>
		{
			if ((string)response["ecode"] != "0")
				return;
			parentPanel.UpdatePanel(GuildPanel.ViewType.Requester);
		});
	}
}
