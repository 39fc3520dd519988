using UnityEngine;

/// <summary>
/// Chat screen: the normal chat rows (ChatContent), a line to send, and the block list.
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

	System.Action closeCallback;

	public override void Init()
	{
		base.Init();

		ChatRow.gameObject.SetActive(false);

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Hide();
		};

		UIEventListener.Get(SendBtn).onClick = delegate (GameObject sender)
		{
			ChatData.SendChatMsg(ChatInput.value);
			ChatInput.value = string.Empty;
		};

		Singleton<EventListner>.instance.RegisterListner("OnChatMessage", OnChatMessage);
	}

	public override void LateInit()
	{
		base.LateInit();

		closeCallback = (parameters.Length > 0) ? parameters[0] as System.Action : null;
		SetChatList();
		SetBlackList();
	}

	// Rebuilds the chat rows from ChatData.ChatList.
	void SetChatList()
	{
		ChatGrid.transform.DestroyChildren(true);
		for (int i = 0; i < ChatData.ChatList.Count; i++)
		{
			AddRow(ChatData.ChatList[i]);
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
		if (info.type == (int)ChatType.Guild)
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
			System.Action cb = closeCallback;
			closeCallback = null;
			cb();
		}
	}
}
