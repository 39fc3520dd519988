/*
 * Scrolling list of occupied territories with one OccupiedTerritoryContent per entry, plus a
 * toggle that re-initialises every row into or out of abandon mode.
 */
using UnityEngine;

public class OccupiedTerritoryList : ListBase<OccupiedTerritoryPanel> {

	public UIToggle AbandonmentBtn;
	public GameObject preFab;
	
	
	protected override void Init()
	{
		base.Init();
		
		UIEventListener.Get(AbandonmentBtn.gameObject).onClick = OnClickAbandonmentBtn;
	}

	// list의 데이터 


	public override void ShowList (int type, params object[] args)
	{
		ClearContents ();

		var data = Immortal<NetData>.instance.GetOccupiedTerritoryData(30);

		if(data.Count != 0)
		{
			for (int i = 0 ; i < data.Count ; i ++)
			{
				var go = AddContents(preFab);
				var script = go.GetComponent<OccupiedTerritoryContent>();
				// Rows start with abandon mode off.
				script.Init(data[i], false);
				script.parent = this;
			}
		}

		ResetPosition ();
	}

	void OnClickAbandonmentBtn(GameObject sender)
	{
		var data = Immortal<NetData>.instance.GetOccupiedTerritoryData(30);
		for (int i = 0 ; i < data.Count ; i ++)
		{
			// Rows are reused by index, so contentsList must still hold at least as many rows as
			// data returns, in the same order.
			var go = contentsList[i];
			var script = go.GetComponent<OccupiedTerritoryContent>();
			script.Init(data[i], AbandonmentBtn.value);
			script.parent = this;
		}
	}


	public void Reset()
	{
		// Called by a row after a successful give-up.
		AbandonmentBtn.value = false;
	}
	
}
