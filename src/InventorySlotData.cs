/*
 * Holds one inventory cell's index, display name and value, selection flag and attached payload.
 */
using System;
using UnityEngine; 

public class InventorySlotData : FreeCellData
{
	public int m_Index;
	public int Index { get{return m_Index;} set{m_Index = value;} }

	public string Name;
	public string Value;
	public bool bSelected;
	
	public object Data;
}
