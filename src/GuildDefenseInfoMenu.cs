/*
 * Shows the five defense slots of the parent panel's DefenseData. ShowList first resets every slot
 * with 0. Then, if DefenseData is present, it fills slot i with pvp_pc_gsn_(i+1) as an enemy-team
 * entry; without data, all five slots stay in the reset state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildDefenseInfoMenu : ListBase<GuildDefenseInfoPanel>
{
	public DeffenseSlot[] deffenseSlot = new DeffenseSlot[5];

	/// <summary>
	/// Reverse comparer that orders ints from largest to smallest.
	/// </summary>
	private class CompareGradeList: IComparer<int>
	{
		public int Compare(int f1, int f2)
		{
			int nCmp = f2.CompareTo(f1);
			return nCmp;
		}
	}

	protected override void Init ()
	{
		base.Init ();
	}

	public override void ShowList (int type, params object[] args)
	{
		ClearContents();

		deffenseSlot[0].Init(0u);
		deffenseSlot[1].Init(0u);
		deffenseSlot[2].Init(0u);
		deffenseSlot[3].Init(0u);
		deffenseSlot[4].Init(0u);

		if(parentPanel.DefenseData != null)
		{
			deffenseSlot[0].Init(parentPanel.DefenseData.pvp_pc_gsn_1, DeffenseSlot.TeamType.EnermyTeam);
			deffenseSlot[1].Init(parentPanel.DefenseData.pvp_pc_gsn_2, DeffenseSlot.TeamType.EnermyTeam);
			deffenseSlot[2].Init(parentPanel.DefenseData.pvp_pc_gsn_3, DeffenseSlot.TeamType.EnermyTeam);
			deffenseSlot[3].Init(parentPanel.DefenseData.pvp_pc_gsn_4, DeffenseSlot.TeamType.EnermyTeam);
			deffenseSlot[4].Init(parentPanel.DefenseData.pvp_pc_gsn_5, DeffenseSlot.TeamType.EnermyTeam);
		}
	}
}
