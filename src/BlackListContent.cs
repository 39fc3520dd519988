/*
 * Shows one blocked chat nickname in a scroll-list cell and lets the user unblock it. The cell
 * data carries the owning panel and the entry. Clicking remove drops the entry from the shared
 * block list, saves the whole list as JSON under a per-account key, and has the panel rebuild its
 * list.
 */
using UnityEngine;

public class BlackListContent : FreeScrollViewCell
{
	public UIButton RemoveBtn;
	public UILabel NickLbl;

	private ChattingPanel parentPanel;
	private NetData.ChatBlackListInfo BlackInfo;
		
	public override void UpdateData( FreeCellData CellData )
	{
		ChatBlackListUIData UIData = CellData as ChatBlackListUIData;
	
		parentPanel = UIData.parent;
		BlackInfo = UIData.slotdata as NetData.ChatBlackListInfo;

		NickLbl.text = BlackInfo.nickname;
		// Assigning onClick with = rather than += replaces any handler left from an earlier
		// UpdateData, so a reused cell removes only its current entry.
		UIEventListener.Get(RemoveBtn.gameObject).onClick = delegate (GameObject sender){
			ChatData.ChatBlackList.Remove(BlackInfo);
			string str = TinyJSON.JSON.Dump(ChatData.ChatBlackList);
			PlayerPrefs.SetString("ChatInfo_" + Immortal<NetData>.instance.accountinfo.platform_id, str);
			
			parentPanel.SetBlackList();
		};		
	}
}
    
public class ChatBlackListUIData : FreeCellData
{
	public int m_Index = 0;

	public int Index
	{
		get
		{
			return m_Index;
		}
		
		set
		{
			m_Index = value;
		}
	}
	
	public object slotdata = null;
	public ChattingPanel parent = null;
}
