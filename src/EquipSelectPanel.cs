/*
 * Lets the player pick which equipment goes into a sell list, either every eligible item or those
 * matching toggled star grades and option-count types. LateInit takes the caller's gsn list, the
 * item list and a callback from `parameters`, then resets all toggles. Grade and type buttons flip
 * integers in GradeList and TypeList and redraw their highlights. Either select button clears and
 * refills the caller's list in place, runs the callback and closes the panel, so the caller reads
 * the result from its own list.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class EquipSelectPanel : UIBasePanel
{
	public GameObject AllSelectBtn;
	public GameObject AccessorySelectBtn;
	public GameObject SelectBtn;
	public GameObject CloseBtn;
	public UILabel TitleLbl;
	public UILabel GuideLbl;
	public UILabel GradeLbl;
	public UILabel TypeLbl;
	public UILabel GuideBottomLbl;
	public UISprite AccessorySelectCheckSprite;
	public GameObject[] GradeGroupBtn;
	public GameObject[] TypeGroupBtn;
	/// <summary>
	/// Holds the same list object the caller passed in; the select handlers clear and refill it
	/// rather than replacing it.
	/// </summary>
	List<uint> SellGsn;
	List<NetData.ItemData> ItemData;
	/// <summary>
	/// Values come from parsing the clicked button's name; both lists are emptied on every
	/// LateInit.
	/// </summary>
	List<int> GradeList = new List<int>();
	List<int> TypeList = new List<int>();
	Action SelectEquipCallBack;
	/// <summary>
	/// While false, accessories are skipped by both select buttons; LateInit resets it to false on
	/// each open.
	/// </summary>
	bool bAccessorySelect;
	public override void Init ()
	{
		base.Init();
		
		UIEventListener.Get(CloseBtn).onClick = (go) =>
		{
			Close();
		};
		// Ignores the grade and type toggles: keeps every item with enchant_grade below 16,
		// equip_target_gsn 0 and item_lock_state 0, and the Contains test adds each gsn once.
		UIEventListener.Get(AllSelectBtn).onClick = (go) =>
		{
			SellGsn.Clear();
			
			for(int i = 0; i < ItemData.Count; ++i)
			{
				if(!bAccessorySelect && ItemData[i].IsAccessory())
				{
					continue;
				}
				
				if(ItemData[i].enchant_grade < 16 && ItemData[i].equip_target_gsn == 0 && ItemData[i].item_lock_state == 0 && !SellGsn.Contains(ItemData[i].item_gsn))
				{
					SellGsn.Add(ItemData[i].item_gsn);
				}				
			}
			
			if(SelectEquipCallBack != null)
			{
				SelectEquipCallBack();
			}
			
			Close();
		};
		// With no grade and no type chosen, neither branch below runs, so the list ends empty and
		// the callback still fires.
		UIEventListener.Get(SelectBtn).onClick = (go) =>
		{
			SellGsn.Clear();
			
			for(int i = 0; i < ItemData.Count; ++i)
			{
				bool bAccessory = ItemData[i].IsAccessory();
				
				if(!bAccessorySelect && bAccessory)
				{
					continue;
				}
				
				if(ItemData[i].enchant_grade < 16 && ItemData[i].equip_target_gsn == 0 && ItemData[i].item_lock_state == 0 && !SellGsn.Contains(ItemData[i].item_gsn))
				{
					// When grades are chosen, star_grade must be one of them; accessories then
					// pass on grade alone, and other items must also match a type if any type is
					// chosen.
					if(GradeList.Count > 0)
					{
						if(GradeList.Contains(ItemData[i].star_grade))
						{
							if(!bAccessory && TypeList.Count > 0)
							{
								for(int j = 0; j < TypeList.Count; ++j)
								{
									byte arrayCount = 0;									
									// Counts the non-zero entries of main_opt_id_arr; this count
									// is what a type value is tested against.
									for(int innerIndex = 0; innerIndex < ItemData[i].main_opt_id_arr.Length; innerIndex++)
									{
										if(ItemData[i].main_opt_id_arr[innerIndex] > 0)
										{
											arrayCount++;
										}
									}
																		
									// The window [T-1, T) holds one integer, so the count must
									// equal T-1: type 3 keeps items with exactly 2 options.
									// TypeList values are distinct, so at most one entry matches
									// and the item is added once.
									int start = TypeList[j] - 1;
									int end = TypeList[j];
									
									if(arrayCount >= start && arrayCount < end)
									{
										SellGsn.Add(ItemData[i].item_gsn);
									}
								}
							}
							else
							{
								SellGsn.Add(ItemData[i].item_gsn);
							}
						}
					}
					else if(TypeList.Count > 0)
					{
						for(int j = 0; j < TypeList.Count; ++j)
						{
							byte arrayCount = 0;									
							for(int innerIndex = 0; innerIndex < ItemData[i].main_opt_id_arr.Length; innerIndex++)
							{
								if(ItemData[i].main_opt_id_arr[innerIndex] > 0)
								{
									arrayCount++;
								}
							}
																
							int start = TypeList[j] - 1;
							int end = TypeList[j];
							
							if(arrayCount >= start && arrayCount < end)
							{
								SellGsn.Add(ItemData[i].item_gsn);
							}
						}
					}
				}				
			}
			
			if(SelectEquipCallBack != null)
			{
				SelectEquipCallBack();
			}
			
			Close();
		};
		// Every grade and type button shares one handler, which tells the buttons apart by their
		// GameObject names.
		for(int i = 0; i < GradeGroupBtn.Length; ++i)
		{
			UIEventListener.Get(GradeGroupBtn[i]).onClick = OnClickGradeGroup;
		}
		for(int i = 0; i < TypeGroupBtn.Length; ++i)
		{
			UIEventListener.Get(TypeGroupBtn[i]).onClick = OnClickTypeGroup;
		}
		
		UIEventListener.Get(AccessorySelectBtn).onClick = (go) =>
		{
			bAccessorySelect = !bAccessorySelect;
			SetAccessorySelectCheck(bAccessorySelect);
		};
		
		
		TitleLbl.text = "장비 판매 선택";
		GuideLbl.text = "원하는 장비 판매 조건을 선택하세요";
		GradeLbl.text = "성급 선택";
		TypeLbl.text = "타입 선택";
		GuideBottomLbl.text = LowDataMgr.GetLocale(1455).title;
		AccessorySelectBtn.transform.FindChild("name").GetComponent<UILabel>().text = LowDataMgr.GetLocale(50152).title;
	}
	
	public override PrevReturnType Prev ()
	{
		Close();
		return PrevReturnType.Not;
	}

	public override void LateInit ()
	{
		base.LateInit ();
		
		// Expected order: gsn list, item list, callback; a missing or wrong-typed entry leaves
		// that field null.
		if(parameters.Length > 0)
		{
			SellGsn = parameters[0] as List<uint>;
		}
		if(parameters.Length > 1)
		{
			ItemData = parameters[1] as List<NetData.ItemData>;
		}
		if(parameters.Length > 2)
		{
			SelectEquipCallBack = parameters[2] as Action;
		}
		
		bAccessorySelect = false;
		
		SetAccessorySelectCheck(bAccessorySelect);
		
		GradeList.Clear();
		TypeList.Clear();
		
		SetGradeGroup();
		
		SetTypeGroup();
	}
	
	/// <summary>
	/// Toggles the parsed value in or out of GradeList; a name that isn't an integer changes
	/// nothing but the highlights are still redrawn.
	/// </summary>
	void OnClickGradeGroup(GameObject sender)
	{		
		int index = 0;
		
		if(int.TryParse(sender.name, out index))
		{
			if(!GradeList.Contains(index))
			{
				GradeList.Add(index);
			}
			else
			{
				GradeList.Remove(index);
			}
		}
		
		SetGradeGroup();
	}
	
	void OnClickTypeGroup(GameObject sender)
	{		
		int index = 0;
		
		if(int.TryParse(sender.name, out index))
		{
			if(!TypeList.Contains(index))
			{
				TypeList.Add(index);
			}
			else
			{
				TypeList.Remove(index);
			}
		}
		
		SetTypeGroup();
	}
	
	/// <summary>
	/// Highlights the button at index i when GradeList holds i+1, so button names must run "1",
	/// "2", … in array order for clicks and highlights to agree.
	/// </summary>
	void SetGradeGroup()
	{
		for(int i = 0; i < GradeGroupBtn.Length; ++i)
		{
			if(GradeList.Contains(i+1))
			{
				GradeGroupBtn[i].transform.FindChild("Back").gameObject.SetActive(true);
			}
			else
			{
				GradeGroupBtn[i].transform.FindChild("Back").gameObject.SetActive(false);
			}
		}
	}
	
	void SetTypeGroup()
	{
		for(int i = 0; i < TypeGroupBtn.Length; ++i)
		{
			if(TypeList.Contains(i+1))
			{
				TypeGroupBtn[i].transform.FindChild("Back").gameObject.SetActive(true);
			}
			else
			{
				TypeGroupBtn[i].transform.FindChild("Back").gameObject.SetActive(false);
			}
		}
	}
	
	void SetAccessorySelectCheck(bool bSelect)
	{
		AccessorySelectCheckSprite.gameObject.SetActive(bSelect);
	}
}
