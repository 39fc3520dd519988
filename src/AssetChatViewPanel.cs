using UnityEngine;

/// <summary>
/// The chat line over the town: the latest message of the chat view list, nickname first.
/// </summary>
public class AssetChatViewPanel : UIBasePanel
{
	public UILabel ChatLbl;

	int shownCount = -1;

	// Opens the panel once; later calls leave the open one as it is.
	public static void CreatePanel()
	{
		if (UIMgr.GetUI("AssetChatViewPanel") == null)
		{
			UIMgr.Open("AssetChatViewPanel");
		}
	}

	void Update()
	{
		int count = ChatData.ViewGuildChatList.Count;
		if (count == shownCount)
			return;

		shownCount = count;
		if (count == 0)
		{
			ChatLbl.text = string.Empty;
			return;
		}

		ChatData.ChatDataInfo last = ChatData.ViewGuildChatList[count - 1];
		ChatLbl.text = string.Format("{0} : {1}", last.nickname, last.msg);
	}
}
