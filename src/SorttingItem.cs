/*
 * Sorts a caller-supplied item list in place by one of six keys, and remembers per player the
 * direction of each key and the last key used. SorttingStart is the only public entry point: it
 * reloads all six direction flags from PlayerPrefs, keeps the list reference, and dispatches
 * through Sortting to one Sort* method. Each Sort* method can flip its flag, then sorts with
 * List.Sort, writes the flag back and records the key in SortTabState. The next call therefore
 * starts from the saved state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SorttingItem : Singleton<SorttingItem>
{
	#region 정렬 구조체
	/// <summary>
	/// These values are stored as ints in SortTabState, so reordering them changes what an already
	/// saved tab index means.
	/// </summary>
	public enum SortState
	{
		Get,
		Grade,
		Enchant,
		Equip,
		GradeName,
		ItemName
	}
	#endregion

	#region 정렬 변수들
	/// <summary>
	/// This holds the caller's list itself, not a copy, so sorting it reorders the list the caller
	/// passed.
	/// </summary>
	List<NetData.ItemData> itemDatas;
	
	/// <summary>
	/// Each direction flag sorts ascending when true and descending when false. LoadSortDir
	/// overwrites these initializers on every SorttingStart.
	/// </summary>
	public bool m_bGet = true;
	public bool m_bGrade = true;
	public bool m_bEnchant = true;
	public bool m_bEquip = true;
    public bool m_bGradeName = true;
    public bool m_bItemName = true;
	#endregion

	#region 패널 디스플레이
	/// <summary>
	/// With bSort true the chosen key's direction is toggled before sorting; with false the saved
	/// direction is applied again.
	/// </summary>
	public void SorttingStart(List<NetData.ItemData> list, SortState eState, bool bSort)
	{
		Init();
		itemDatas = list; 
		Sortting(eState, bSort);
	}

	// 현재 정렬 상태를 저장할 변수
	public int SortTabState
	{
		// The key is prefixed with the nickname so each player keeps their own last tab. With
		// nothing saved it returns 0, which is SortState.Get.
		get { return PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "SortTabItemIdx", 0); }
		set { PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "SortTabItemIdx", value); }
	}

	#region 유틸리티
	void LoadSortDir()
	{
		// GetInt returns 0 for a missing key, so a direction never saved loads as false
		// (descending), not as the field's initial true.
		m_bGet = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bGetItemSort") == 1;
		m_bGrade = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bGradeItemSort") == 1;
		m_bEnchant = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bEnchantItemSort") == 1;
		m_bEquip = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bEquipItemSort") == 1;
        m_bGradeName = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bGradeNameItemSort") == 1;
        m_bItemName = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "bItemNameItemSort") == 1;
	}
	#endregion

	void Init()
	{
		LoadSortDir();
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
			case SortState.Enchant:
				SortEnchant(bSort);
				break;
            case SortState.Equip:
                SortEquip(bSort);
                break;
            case SortState.GradeName:
                SortGradeName(bSort);
                break;
            case SortState.ItemName:
                SortItemName(bSort);
                break;
		}
	}

    void SortEquip(bool bSort)
    {
        if (bSort)
        {
            m_bEquip = !m_bEquip;
        }

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            EquipmentLowData.DataInfo data1 = LowDataMgr.GetEquipmentData(tmp1.item_id);
            EquipmentLowData.DataInfo data2 = LowDataMgr.GetEquipmentData(tmp2.item_id);

            // Multiplying by -1 reverses the comparison. For example, equipment types 1 and 3
            // compare as -1 when ascending and as 1 when descending.
            return data1.equipmentType.CompareTo(data2.equipmentType) * (m_bEquip ? 1 : -1);
        });

        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bEquipItemSort", m_bEquip ? 1 : 0);

        SortTabState = (int)SortState.Equip;
    }
	
	void SortGet(bool bSort)
	{
		if (bSort)
		{
			m_bGet = !m_bGet;
		}

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            // List.Sort is not stable, so items with equal values may end up in any relative
            // order.
            return tmp1.item_reg_dt.CompareTo(tmp2.item_reg_dt) * (m_bGet ? 1 : -1);
        });

		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bGetItemSort", m_bGet ? 1 : 0);

		SortTabState = (int)SortState.Get;
	}
	
	void SortGrade(bool bSort)
	{
		if (bSort)
		{
			m_bGrade = !m_bGrade;
		}

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            return tmp1.star_grade.CompareTo(tmp2.star_grade) * (m_bGrade ? 1 : -1);
        });

		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bGradeItemSort", m_bGrade ? 1 : 0);

		SortTabState = (int)SortState.Grade;
	}

	void SortEnchant(bool bSort)
	{
		if (bSort)
		{
			m_bEnchant = !m_bEnchant;
		}

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            return tmp1.enchant_grade.CompareTo(tmp2.enchant_grade) * (m_bEnchant ? 1 : -1);
        });

		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bEnchantItemSort", m_bEnchant ? 1 : 0);

		SortTabState = (int)SortState.Enchant;
	}

	void SortGradeName(bool bSort)
    {
        if (bSort)
        {
            m_bGradeName = !m_bGradeName;
        }

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            int nValue1 = 0, nValue2 = 0;
            // Counts the slots whose option id is non-zero and orders items by that count; ids {5,
            // 0, 7} give a count of 2.
            for(int i = 0; i < tmp1.main_opt_value_arr.Length; i++)
            {
                if (tmp1.main_opt_id_arr[i] != 0)
                    nValue1++;
            }
            for (int i = 0; i < tmp2.main_opt_value_arr.Length; i++)
            {
                if (tmp2.main_opt_id_arr[i] != 0)
                    nValue2++;
            }

            return nValue1.CompareTo(nValue2) * (m_bGradeName ? 1 : -1);
        });

        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bGradeNameItemSort", m_bGradeName ? 1 : 0);

        SortTabState = (int)SortState.GradeName;
    }

    void SortItemName(bool bSort)
    {
        if (bSort)
        {
            m_bItemName = !m_bItemName;
        }

        itemDatas.Sort(delegate (NetData.ItemData tmp1, NetData.ItemData tmp2)
        {
            EquipmentLowData.DataInfo data1 = LowDataMgr.GetEquipmentData(tmp1.item_id);
            EquipmentLowData.DataInfo data2 = LowDataMgr.GetEquipmentData(tmp2.item_id);

            // Localized titles are compared with string.CompareTo, which uses the current
            // culture's ordering.
            string strLocale1 = LowDataMgr.GetLocale(data1.stringId).title;
            string strLocale2 = LowDataMgr.GetLocale(data2.stringId).title;

            return strLocale1.CompareTo(strLocale2) * (m_bItemName ? 1 : -1);
        });

        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "bItemNameItemSort", m_bItemName ? 1 : 0);

        SortTabState = (int)SortState.ItemName;
    }
	#endregion
}
