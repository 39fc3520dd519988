using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Holding a unit storage slot for 0.5 s opens UnitInfoPanel for the slot's unit.
/// </summary>
public class TouchUnitInfo : MonoBehaviour
{
	bool bOnlyView;
	Action okCall;
	Action dataCall;
	bool bPress;

	/// <summary>
	/// With bOnlyView the panel shows one OK button (running _okCall) and no equip buttons.
	/// Otherwise _dataCall runs when the panel changes the unit's data.
	/// </summary>
	public static void SetOnPressInvenSlot(GameObject slot, bool _bOnlyView, Action _okCall = null, Action _dataCall = null)
	{
		TouchUnitInfo touch = slot.GetComponent<TouchUnitInfo>();
		if (touch == null)
			touch = slot.AddComponent<TouchUnitInfo>();

		touch.bOnlyView = _bOnlyView;
		touch.okCall = _okCall;
		touch.dataCall = _dataCall;
		UIEventListener.Get(slot).onPress = touch.OnPressSlot;
	}

	void OnPressSlot(GameObject sender, bool _bPress)
	{
		bPress = _bPress;
		if (!bPress)
			return;

		UnitkeepInvenContent content = sender.GetComponent<UnitkeepInvenContent>();
		if (content != null && content.SlotData != null && !content.SlotData.OnlyIcon)
		{
			StartCoroutine(ShowUnitInfoPanel(content.SlotData.unitData));
		}
	}

	IEnumerator ShowUnitInfoPanel(NetData.UnitData unit)
	{
		float time = 0.0f;
		while (bPress)
		{
			time += Time.deltaTime;
			if (time >= 0.5f)
			{
				bPress = false;
				GameObject panel = UIMgr.Open("UnitInfoPanel", unit, Vector3.zero);
				// The panel is wired one frame after it opens.
				yield return null;
				UnitInfoPanel info = panel.GetComponent<UnitInfoPanel>();
				if (bOnlyView)
				{
					info.SetOneButtonType("확인", okCall);
					info.NotEquipBtn = true;
				}
				else
				{
					info.SetDataCall = dataCall;
					info.bGetItemLink = true;
				}
				yield break;
			}
			yield return null;
		}
	}
}
