using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sparring: a practice fight between two of the player's own units, with no server call. The
/// unit list fills the player's card first, then the opponent's; Start fights them in the PvP
/// state (PvpType SPARRING) and SparringResultPanel shows the outcome.
/// </summary>
public class SparringPanel : UIBasePanel
{
	// The two units of the last start: team 0's and team 1's.
	public static uint MyUnitGsn;
	public static uint TargetUnitGsn;

	public SparringCharacterSettingSlot MySlot;
	public SparringCharacterSettingSlot TargetSlot;
	public UIGrid UnitGrid;
	public GameObject UnitPrefab;
	public GameObject StartBtn;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();

		UnitPrefab.SetActive(false);
		UIEventListener.Get(StartBtn).onClick = OnClickStart;
		UIEventListener.Get(CloseBtn).onClick = (go) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		MySlot.Init(0u);
		TargetSlot.Init(0u);

		UnitGrid.transform.DestroyChildren(true);
		foreach (NetData.UnitData unit in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			GameObject row = Instantiate(UnitPrefab) as GameObject;
			row.transform.parent = UnitGrid.transform;
			row.name = "Unit" + unit.pc_gsn;
			row.SetActive(true);
			Find<UILabel>(row.transform, "Name").text = NetData.UnitSlotData.CreateSlotData(unit, false).GetUnitName();
			uint gsn = unit.pc_gsn;
			UIEventListener.Get(row).onClick = (go) => Choose(gsn);
		}
		UnitGrid.Reposition();
	}

	// The player's card is filled first; once both are, a choice replaces the opponent.
	void Choose(uint gsn)
	{
		if (MySlot.unitGsn == 0)
			MySlot.Init(gsn);
		else if (MySlot.unitGsn != gsn)
			TargetSlot.Init(gsn);

		MySlot.SetTargetUnit(TargetSlot.unitGsn);
		TargetSlot.SetTargetUnit(MySlot.unitGsn);
	}

	void OnClickStart(GameObject go)
	{
		if (MySlot.unitGsn == 0 || TargetSlot.unitGsn == 0)
		{
			Immortal<UIMgr>.instance.OpenPopup("전투를 시작할 유닛을 선택해주세요.", () => { }, null);
			return;
		}

		MyUnitGsn = MySlot.unitGsn;
		TargetUnitGsn = TargetSlot.unitGsn;
		PVPGameInfo.PvpType = ePVPTYPE.SPARRING;
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
	}
}
