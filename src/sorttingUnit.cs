/*
 * Sorts a caller's list of unit slots in place by acquisition time, grade, level or element, and
 * saves the directions and last key per player. After List.Sort orders by the primary key, the
 * Grade, Level and Element paths each run chained bubble passes. These reorder only neighbouring
 * units that share the earlier keys: grade then Level then registration time; level then grade
 * then registration time; and element then grade then Level then registration time. Each pass uses
 * the primary key's direction flag, so ties follow the same ascending or descending order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SorttingUnit : Singleton<SorttingUnit>
{
	#region 정렬 구조체
	public enum SortState
	{
		Get,
		Grade,
        Level,
        Element
	}
	#endregion

	#region 정렬 변수들
	/// <summary>
	/// This is the caller's list itself, and every pass reorders it in place.
	/// </summary>
	List<NetData.UnitSlotData> UnitDatas;
	
	/// <summary>
	/// Each flag means ascending when true and descending when false. All four are replaced from
	/// PlayerPrefs on each SorttingStart, where a missing key loads as false.
	/// </summary>
	public bool m_bGet = true;
	public bool m_bGrade = true;
    public bool m_bLevel = true;
    public bool m_bElement = true;
	#endregion

	#region 패널 디스플레이
	public void SorttingStart(List<NetData.UnitSlotData> list, SortState eState, bool bSort)
	{
		Init();
        UnitDatas = list;
        Sortting(eState, bSort);
	}

	// 현재 정렬 상태를 저장할 변수
	public int SortTabState
    {
        // Uses a different key from the item sorter, so the unit and item tabs are remembered
        // separately. The default of 0 is SortState.Get.
        get { return PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "SortTabIdx", 0); }
        set { PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "SortTabIdx", value); }
    }

    #region 유틸리티
    void LoadSortDir()
	{
		m_bGet = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bGetSort") == 1;
		m_bGrade = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bGradeSort") == 1;
        m_bLevel = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bLevelSort") == 1;
        m_bElement = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bElementSort") == 1;
	}
	#endregion

	void Init()
	{
		LoadSortDir();
	}

	void SortGet(bool bSort)
	{
		if (bSort)
		{
			m_bGet = !m_bGet;
		}

        // This key sorts only by registration time and has no tie-break passes.
        UnitDatas.Sort(delegate (NetData.UnitSlotData tmp1, NetData.UnitSlotData tmp2)
		{ 
				return tmp1.unitData.pc_reg_dt.CompareTo(tmp2.unitData.pc_reg_dt) * (m_bGet ? 1 : -1);
		});
	
		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bGetSort", m_bGet ? 1 : 0);

		Singleton<SorttingUnit>.instance.SortTabState = (int)SortState.Get;
	}
	
	void SortGrade(bool bSort)
	{
		if (bSort)
		{
			m_bGrade = !m_bGrade;
		}

        UnitDatas.Sort(delegate (NetData.UnitSlotData tmp1, NetData.UnitSlotData tmp2)
		{ 
            return tmp1.unitData.star_grade.CompareTo(tmp2.unitData.star_grade) * (m_bGrade ? 1 : -1);
        });

        // Must run after the primary sort, because the passes rely on equal grades already sitting
        // next to each other.
        SortGradeSecondLevel();

		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bGradeSort", m_bGrade ? 1 : 0);

		Singleton<SorttingUnit>.instance.SortTabState = (int)SortState.Grade;
	}

    void SortLevel(bool bSort)
    {
        if (bSort)
        {
            m_bLevel = !m_bLevel;
        }

        UnitDatas.Sort(delegate (NetData.UnitSlotData tmp1, NetData.UnitSlotData tmp2)
        {
            // Level here is computed from star grade, experience and transcend grade, while the
            // tie-break passes compare the slot's Level property.
            return DataManager.GetUnitLevel(tmp1.unitData.star_grade, tmp1.unitData.pc_exp, tmp1.unitData.pc_transcend_grade).
            CompareTo(DataManager.GetUnitLevel(tmp2.unitData.star_grade,tmp2.unitData.pc_exp, tmp2.unitData.pc_transcend_grade)) * (m_bLevel ? 1 : -1);
        });

        SortLevelSecondGrade();
        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bLevelSort", m_bLevel ? 1 : 0);
        Singleton<SorttingUnit>.instance.SortTabState = (int)SortState.Level;
    }

    void SortElement(bool bSort)
    {
        if (bSort)
        {
            m_bElement = !m_bElement;
        }

        UnitDatas.Sort(delegate (NetData.UnitSlotData tmp1, NetData.UnitSlotData tmp2)
        {
            // Both units' property values are looked up through LowDataMgr on every comparison.
            return LowDataMgr.GetUnitData(tmp1.unitData.pc_id).property.CompareTo(LowDataMgr.GetUnitData(tmp2.unitData.pc_id).property) * (m_bElement ? 1 : -1);
        });

        SortElementSecondGrade();
        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bElementSort", m_bElement ? 1 : 0);
        Singleton<SorttingUnit>.instance.SortTabState = (int)SortState.Element;
    }

	void Sortting(SortState eState, bool bSort)
	{
		switch (eState)
		{
			case SortState.Get:
				SortGet(bSort);
				break;
			case SortState.Grade:
				SortGrade(bSort);
				break;
            case SortState.Level:
                SortLevel(bSort);
                break;
            case SortState.Element:
                SortElement(bSort);
                break;
		}
	}

    //추가정렬
    void SortGradeSecondLevel()
    {
        // A bubble sort that compares only neighbours with the same grade. Since swaps stay inside
        // a grade group, the primary order is kept. With m_bGrade true, grade-3 units at levels
        // 20, 5, 12 become 5, 12, 20.
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < ((UnitDatas.Count - 1) - i); ++j)
            {
                if (UnitDatas[j].unitData.star_grade != UnitDatas[j + 1].unitData.star_grade)
                    continue;

                // The comparison is strict, so equal levels are never swapped and keep their
                // current order.
                if (m_bGrade ? UnitDatas[j].Level > UnitDatas[j + 1].Level : UnitDatas[j].Level < UnitDatas[j + 1].Level)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }

        SortGradeThirdReg();
    }

    void SortGradeThirdReg()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                // Only neighbours equal in both grade and Level are reordered by registration
                // time.
                if (UnitDatas[j].unitData.star_grade != UnitDatas[j + 1].unitData.star_grade ||
                    UnitDatas[j].Level != UnitDatas[j + 1].Level)
                    continue;

                if (m_bGrade ? UnitDatas[j].unitData.pc_reg_dt > UnitDatas[j + 1].unitData.pc_reg_dt : UnitDatas[j].unitData.pc_reg_dt < UnitDatas[j + 1].unitData.pc_reg_dt)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }
    }

    void SortLevelSecondGrade()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                // Same pattern with Level as the group key: within an equal Level, grade is
                // ordered by m_bLevel.
                if (UnitDatas[j].Level != UnitDatas[j + 1].Level)
                    continue;

                if (m_bLevel ? UnitDatas[j].unitData.star_grade > UnitDatas[j + 1].unitData.star_grade : UnitDatas[j].unitData.star_grade < UnitDatas[j + 1].unitData.star_grade)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }

        SortLevelThirdReg();
    }

    void SortLevelThirdReg()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                // Ties on both Level and grade are ordered by registration time, ascending when
                // m_bLevel is true.
                if (UnitDatas[j].unitData.star_grade != UnitDatas[j + 1].unitData.star_grade ||
                    UnitDatas[j].Level != UnitDatas[j + 1].Level)
                    continue;

                if (m_bLevel ? UnitDatas[j].unitData.pc_reg_dt > UnitDatas[j + 1].unitData.pc_reg_dt : UnitDatas[j].unitData.pc_reg_dt < UnitDatas[j + 1].unitData.pc_reg_dt)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }
    }

    void SortElementSecondGrade()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                // The group key is the unit's element property, so neighbours with different
                // elements are never swapped.
                if (LowDataMgr.GetUnitData(UnitDatas[j].unitData.pc_id).property != LowDataMgr.GetUnitData(UnitDatas[j + 1].unitData.pc_id).property)
                    continue;

                if (m_bElement ? UnitDatas[j].unitData.star_grade > UnitDatas[j + 1].unitData.star_grade : UnitDatas[j].unitData.star_grade < UnitDatas[j + 1].unitData.star_grade)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }

        SortElementThirdLevel();
    }

    void SortElementThirdLevel()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                if (LowDataMgr.GetUnitData(UnitDatas[j].unitData.pc_id).property != LowDataMgr.GetUnitData(UnitDatas[j + 1].unitData.pc_id).property)
                    continue;

                // Both element and grade must match before Level decides the order.
                if (UnitDatas[j].unitData.star_grade != UnitDatas[j + 1].unitData.star_grade)
                    continue;

                if (m_bElement ? UnitDatas[j].Level > UnitDatas[j + 1].Level : UnitDatas[j].Level < UnitDatas[j + 1].Level)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }

        SortElementFourthdReg();
    }

    void SortElementFourthdReg()
    {
        for (int i = 0; i < UnitDatas.Count - 1; ++i)
        {
            for (int j = 0; j < (UnitDatas.Count - 1) - i; ++j)
            {
                if (LowDataMgr.GetUnitData(UnitDatas[j].unitData.pc_id).property != LowDataMgr.GetUnitData(UnitDatas[j + 1].unitData.pc_id).property)
                    continue;

                if (UnitDatas[j].unitData.star_grade != UnitDatas[j + 1].unitData.star_grade)
                    continue;

                // The final tie-break applies only when element, grade and Level are all equal.
                if (UnitDatas[j].Level != UnitDatas[j + 1].Level)
                    continue;

                if (m_bElement ? UnitDatas[j].unitData.pc_reg_dt > UnitDatas[j + 1].unitData.pc_reg_dt : UnitDatas[j].unitData.pc_reg_dt < UnitDatas[j + 1].unitData.pc_reg_dt)
                {
                    NetData.UnitSlotData Temp = UnitDatas[j];
                    UnitDatas[j] = UnitDatas[j + 1];
                    UnitDatas[j + 1] = Temp;
                }
            }
        }
    }

	#endregion
}
