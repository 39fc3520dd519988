/*
 * Drives one quest slot. It shows the quest's progress from the player's quest data, swaps the
 * gauge for a reward button once the target is reached, and hides itself once the quest is
 * recorded as finished. Init must run first to set the quest and hook the button, which sends the
 * clear request; FillSlot then draws the state.
 */
using UnityEngine;
using TinyJSON;

public class PieceEventContent : SlotBase 
{
	public enum ProgressState
	{
		None = 0,
		GetReward,	
		Complete,
	}
	public ProgressState eProgressState;

	public GameObject GetBtm;
	public bool bSelect;

	public UISlider ProgressBar;
	public UILabel GuideLbl;
	public UILabel GaugeLbl;
	public UISprite selectSprite;

	public int slotNum;
	public QuestLowData.DataInfo QuestData;
	public System.Action CompleteCallBack;

	/// <summary>
	/// The arguments are optional by position: quest data, slot number, completion callback. Each
	/// Init replaces the button handler, and base.Init receives the same arguments last.
	/// </summary>
	public override void Init( params object [] _baseData )
	{
		if( _baseData.Length > 0 )
		{
			QuestData = (QuestLowData.DataInfo)_baseData[0];
		}
		if( _baseData.Length > 1 )
		{
			slotNum = (int)_baseData[1];
		}
		if( _baseData.Length > 2 )
		{
			CompleteCallBack = _baseData[2] as System.Action;
		}


		UIEventListener.Get( GetBtm ).onClick = (GameObject sender) => 
		{
			// 완료 패킷
			Singleton<WebSender>.instance.P_QUEST_CLEAR(QuestData.questId, (Variant response) =>
			{
				// On any error code the slot stays as it is and the callback is not called.
				if( (string)response["ecode"] != "0" )
				{
					Debug.Log( "Quest Complete Error" );
					return;
				}
				base.gameObject.SetActive( false );
				eProgressState = ProgressState.Complete;
				if( CompleteCallBack != null )
				{
					CompleteCallBack();
				}
			});
		};

		base.Init( _baseData );
	}

	public override void FillSlot ()
	{
		base.FillSlot ();
		if( QuestData == null )
			return;

		base.gameObject.SetActive( true );

		SetQuestProgress();
		SetSelect( false );
	}

	void SetQuestProgress()
	{
		uint value = 0;
		GuideLbl.text = LowDataMgr.GetQuestLocale( QuestData.questId ).questName;
		
		foreach( NetData.QuestData data in Immortal<NetData>.instance.QuestDic.Values )
		{
			if( data.quest_id == QuestData.questId )
			{
				value = data.quest_progress;
				break;
			}
		}
		ProgressBar.gameObject.SetActive( true );
		GetBtm.SetActive( false );

		// A recorded quest whose quest_complete_dt is anything other than 1000 counts as finished
		// and its slot is hidden.
		if( Immortal<NetData>.instance.QuestDic.ContainsKey( QuestData.questId ) && Immortal<NetData>.instance.QuestDic[ QuestData.questId ].quest_complete_dt != 1000 )
		{
			eProgressState = ProgressState.Complete;
			gameObject.SetActive(false);
		}
		else if( value >= QuestData.flagValue02 ) 
		{
			// A target of 0 always lands here, so the division below never divides by 0.
			eProgressState = ProgressState.GetReward;
			ProgressBar.gameObject.SetActive( false );
			GetBtm.SetActive( true );
		}
		else
		{
			eProgressState = ProgressState.None;
			GaugeLbl.text = string.Format( "{0}/{1}", value, QuestData.flagValue02 );
			// For example, progress 3 of 10 shows "3/10" and fills the bar to 0.3.
			ProgressBar.value = (float)value / (float)QuestData.flagValue02;
		}
	}

	public void SetSelect( bool _bSelect )
	{
		bSelect = _bSelect;
		selectSprite.gameObject.SetActive( bSelect );
	}

}
