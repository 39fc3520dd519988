/*
 * Data record for one free-cell list entry; Index reads and writes the public m_Index field.
 */
using UnityEngine;

public class InfiniteUIData : FreeCellData {
    public int m_Index;

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public string Value;
    public object slotdata;
    public bool Selected;
    public ListBase<InfiniteRankingPanel> parent;
}
