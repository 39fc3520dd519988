/*
 * Grid cell that pairs a list position with a relation entry and its owning scroll view.
 */
using UnityEngine;

public class CollectionRelationData : FreeCellData
{
    public int m_Index;
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public string Value;
    public CollectionRelationScrollView parent;
    public UnitLowData.RelationInfo data;
}
