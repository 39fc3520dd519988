/*
 * Shows one unit in a UI slot: Init reads the unit id and an optional selected flag from untyped
 * arguments, InitControls looks up the child widgets by name and hides the check mark, and
 * ChangeSlot shows the mark when the slot is flagged as selected.
 */
using UnityEngine;

public class MyUnitSlot : SlotBase
{
	private UISprite Icon;
	private UISprite Grade;
	private UISprite CheckMark;
	private UILabel Level;
	public UISprite Working;

	private bool bSelected = false;
	
	public uint unitGsn = 0;
	
	public override void Init(params object[] _baseData)
	{
		// Any other argument count leaves both fields unchanged.
		if( _baseData.Length == 1 )
			unitGsn = (uint)_baseData[0];

		if( _baseData.Length == 2 )
		{
			unitGsn = (uint)_baseData[0];
			bSelected = (bool)_baseData[1];
		}

        base.Init(_baseData);
	}

    protected override void InitControls()
    {
        base.InitControls();

        // Each named child must exist, or this lookup throws.
        Icon = transform.FindChild("Unit").GetComponent<UISprite>();
		Grade = transform.FindChild("Star").GetComponent<UISprite>();
		Level = transform.FindChild("LevelLabel").GetComponent<UILabel>();
		CheckMark = transform.FindChild("CheckMark").GetComponent<UISprite>();
		
		CheckMark.gameObject.SetActive(false);
    }


    public override void FillSlot()
    {
        base.FillSlot();
    }
	
	/// <summary>
	/// Toggles icon, grade and level together, leaving the check mark as is.
	/// </summary>
	void Active(bool bActive) {
		 Icon.gameObject.SetActive(bActive);
		 Grade.gameObject.SetActive(bActive);
		 Level.gameObject.SetActive(bActive);
	}

    public void ChangeSlot()
    {
		CheckMark.gameObject.SetActive(bSelected);
    }
}
