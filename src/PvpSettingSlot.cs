/*
 * Holds one unit slot in a PVP deck setup list. Init takes a uint unit id, a selected flag and a
 * pc flag, in that order, and stores them before the base Init runs. InitControls finds the icon,
 * star, level and check mark children and hides the check mark, and ChangeSlot then shows the mark
 * to match bSelected.
 */
using UnityEngine;

public class PvpSettingSlot : SlotBase
{
	private UISprite Icon;
	private UISprite Grade;
	private UISprite CheckMark;
	private UILabel Level;
	public bool bSelected;
	public bool bPc;
	public uint unitGsn;

	public override void Init(params object[] _baseData)
	{
		unitGsn = (uint)_baseData[0];
		bSelected = (bool)_baseData[1];
		bPc = (bool)_baseData[2];

		base.Init(_baseData);
	}

	protected override void InitControls()
	{
		base.InitControls();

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

	void Active(bool bActive)
	{
		Icon.gameObject.SetActive(bActive);
		Grade.gameObject.SetActive(bActive);
		Level.gameObject.SetActive(bActive);
	}

	public void ChangeSlot()
	{
		CheckMark.gameObject.SetActive(bSelected);
	}
}
