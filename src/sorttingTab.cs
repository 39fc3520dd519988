/*
 * Drives a drop-down of four sort buttons whose indexes match SorttingUnit.SortState: Get, Grade,
 * Level, Element. Init wires the clicks and stores a callback. LateInit and every sort-button
 * click read SorttingUnit's direction flags and saved tab, flip each arrow icon and highlight the
 * active button. Opening and closing slide the buttons with TweenPosition, and the finish callback
 * on the first button hides the list once it has closed.
 */
using UnityEngine;
using System;

public class SorttingTab : MonoBehaviour
{
    public PvpDeckSettingPanel parentPanel;

	public GameObject BtnSortTab;
	public GameObject BtnList;
	public GameObject[] BtnSort;

    /// <summary>
    /// Tracks the list's open state for ListTweenFinish: it turns true after the opening tween ends
    /// and back to false when the closing tween ends.
    /// </summary>
    bool bListOn = false;
    /// <summary>
    /// Receives the clicked button's index before the icons are refreshed, so any sort it runs is
    /// reflected in them.
    /// </summary>
    public Action<int> CallSort;

    public void Init(Action<int> callsort = null)
    {   
        UIEventListener.Get(BtnSortTab).onClick = delegate (GameObject go)
        {
            // The list is activated before the tween plays so the buttons are visible as they
            // slide in. Closing leaves the list active until ListTweenFinish hides it.
            if (!BtnList.activeSelf)
            {
                BtnList.SetActive(true);
                BtnSortOn(true);
            }
            else
            {
                BtnSortOn(false);
            }
        };
        UIEventListener.Get(BtnList.transform.FindChild("blackBack").gameObject).onClick = delegate (GameObject go)
        {
            BtnSortOn(false);
        };

	    for(int i = 0; i < BtnSort.Length; ++i)
	    {
            UIEventListener.Get(BtnSort[i]).onClick = SetBtnList;
	    }

        // The labels follow SortState order: acquisition, grade, level, element.
        BtnSort[0].transform.FindChild("name").GetComponent<UILabel>().text = "획득순";
        BtnSort[1].transform.FindChild("name").GetComponent<UILabel>().text = "등급순";
        BtnSort[2].transform.FindChild("name").GetComponent<UILabel>().text = "레벨순";
        BtnSort[3].transform.FindChild("name").GetComponent<UILabel>().text = "속성순";

        CallSort = callsort;
    }

    public void LateInit()
    {
        BtnList.SetActive(false);
        BtnSortOn(false);
        // A negative y scale flips the arrow: it shows upright when the flag is true (ascending)
        // and upside down when false.
        BtnSort[0].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGet ? 0.6f : -0.6f, 0.6f);
        BtnSort[1].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGrade ? 0.6f : -0.6f, 0.6f);
        BtnSort[2].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bLevel ? 0.6f : -0.6f, 0.6f);
        BtnSort[3].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bElement ? 0.6f : -0.6f, 0.6f);

        for (int i = 0; i < BtnSort.Length; ++i)
        {
            if (Singleton<SorttingUnit>.instance.SortTabState == i)
                BtnSort[i].transform.FindChild("back").gameObject.SetActive(true);
            else
                BtnSort[i].transform.FindChild("back").gameObject.SetActive(false);
        }
    }

	void SetBtnList(GameObject sender)
	{
		// Button names must be "BtnSort" followed by the index, so "BtnSort2" gives 2. Any other
		// name makes int.Parse throw.
		var sortIdx = int.Parse(sender.name.Replace("BtnSort", string.Empty));

        if (CallSort != null)
        {
            CallSort(sortIdx);
        }

        BtnSort[0].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGet ? 0.6f : -0.6f, 0.6f);
        BtnSort[1].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGrade ? 0.6f : -0.6f, 0.6f);
        BtnSort[2].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bLevel ? 0.6f : -0.6f, 0.6f);
        BtnSort[3].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bElement ? 0.6f : -0.6f, 0.6f);
        
        for (int i = 0; i < BtnSort.Length; ++i)
        {
            if (Singleton<SorttingUnit>.instance.SortTabState == i)
                BtnSort[i].transform.FindChild("back").gameObject.SetActive(true);
            else
                BtnSort[i].transform.FindChild("back").gameObject.SetActive(false);
        }
    }
	
	void BtnSortOn(bool bSort)
    {
        if (bSort)
        {
            for (int i = 0; i < BtnSort.Length; ++i)
                BtnSort[i].GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
            for (int i = 0; i < BtnSort.Length; ++i)
                BtnSort[i].GetComponent<TweenPosition>().PlayReverse();
        }

        // Only the first button's tween gets the callback, so ListTweenFinish runs once per open
        // or close rather than once per button.
        BtnSort[0].GetComponent<TweenPosition>().SetOnFinished(ListTweenFinish);
    }

    void ListTweenFinish()
    {
        if (bListOn)
        {
            bListOn = false;
            BtnList.SetActive(false);
        }
        else
        {
            bListOn = true;
        }
    }
}
