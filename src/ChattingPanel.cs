/*
 * Builds chat rows from ChatData lists into a UIGrid. guildTab is the one shared flag: it chooses
 * the list shown, the send channel, and which live messages are appended. Init wires the buttons
 * and registers OnChatMessage, which OnDestroy removes again. LateInit then reads the close
 * callback and builds both the chat list and the block list. Live messages are added only while
 * the panel is active.
 */
using UnityEngine;

/// <summary>
/// Chat screen: the normal or, on its tab, the guild chat rows (ChatContent), a line to send on the tab's channel,
/// and the block list.
/// parameters[0] may be an Action run when the screen goes away.
/// </summary>
public class ChattingPanel : UIBasePanel
{
	public UIButton CloseBtn;
	public FreeScrollGrid BlackListGrid;

	public UIGrid ChatGrid;
	public ChatContent ChatRow;
	public UIInput ChatInput;
	public GameObject SendBtn;
	public GameObject NormalTab;
	public GameObject GuildTab;

	System.Action closeCallback;
	bool guildTab;

	public override void Init()
	{
		base.Init();

		// The template row stays hidden; only the clones made in AddRow are shown.
		ChatRow.gameObject.SetActive(false);

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Hide();
		};

		UIEventListener.Get(SendBtn).onClick = delegate (GameObject sender)
		{
			if (guildTab)
				ChatData.SendGuildChatMsg(ChatInput.value);
			else
				ChatData.SendChatMsg(ChatInput.value);
			// The input is cleared after every send, including an empty one.
			ChatInput.value = string.Empty;
		};

		UIEventListener.Get(NormalTab).onClick = delegate (GameObject sender) { guildTab = false; SetChatList(); };
		UIEventListener.Get(GuildTab).onClick = delegate (GameObject sender) { guildTab = true; SetChatList(); };

		Singleton<EventListner>.instance.RegisterListner("OnChatMessage", OnChatMessage);
	}

	public override void LateInit()
	{
		base.LateInit();

		// A first parameter that is not an Action becomes null through as, so no callback runs.
		closeCallback = (parameters.Length > 0) ? parameters[0] as System.Action : null;
		SetChatList();
		SetBlackList();
	}

	// Rebuilds the chat rows from the tab's list: ChatData.ChatList or ViewGuildChatList.
	void SetChatList()
	{
		// Old rows are destroyed first, so switching tabs shows one list and never both.
		ChatGrid.transform.DestroyChildren(true);
		System.Collections.Generic.List<ChatData.ChatDataInfo> list = guildTab ? ChatData.ViewGuildChatList : ChatData.ChatList;
		for (int i = 0; i < list.Count; i++)
		{
			AddRow(list[i]);
		}
		ChatGrid.Reposition();
	}

	void AddRow(ChatData.ChatDataInfo data)
	{
		GameObject row = Instantiate(ChatRow.gameObject) as GameObject;
		row.transform.parent = ChatGrid.transform;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		row.GetComponent<ChatContent>().Init(data);
	}

	void OnChatMessage(object data)
	{
		if (!gameObject.activeSelf)
			return;
		ChatData.ChatDataInfo info = data as ChatData.ChatDataInfo;
		// A guild message is shown only on the guild tab, and any other type only on the normal
		// tab.
		if ((info.type == (int)ChatType.Guild) != guildTab)
			return;
		AddRow(info);
		ChatGrid.Reposition();
	}

	// Rebuilds the block list from ChatData.ChatBlackList.
	public void SetBlackList()
	{
		BlackListGrid.ClearItem(true);
		for (int i = 0; i < ChatData.ChatBlackList.Count; i++)
		{
			ChatBlackListUIData data = new ChatBlackListUIData();
			data.Index = i;
			data.slotdata = ChatData.ChatBlackList[i];
			data.parent = this;
			BlackListGrid.AddItem(data, false);
		}
		BlackListGrid.UpdateAllCellData();
	}

	public override void Hide()
	{
		base.Hide();
		RunCloseCallback();
	}

	public override void Close()
	{
		RunCloseCallback();
		base.Close();
	}

	public override void OnDestroy()
	{
		Singleton<EventListner>.instance.RemoveEvent("OnChatMessage", OnChatMessage);
		base.OnDestroy();
	}

	void RunCloseCallback()
	{
		if (closeCallback != null)
		{
			// Clearing the field before the call makes the callback run at most once, even if both
			// Hide and Close happen or the callback closes the panel again.
			System.Action cb = closeCallback;
			closeCallback = null;
			cb();
		}
	}
}
