using UnityEngine;

/// <summary>
/// Chat screen with the block list. parameters[0] may be an Action run when the screen goes away.
/// </summary>
public class ChattingPanel : UIBasePanel
{
	public UIButton CloseBtn;
	public FreeScrollGrid BlackListGrid;

	System.Action closeCallback;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Hide();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		closeCallback = (parameters.Length > 0) ? parameters[0] as System.Action : null;
		SetBlackList();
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
