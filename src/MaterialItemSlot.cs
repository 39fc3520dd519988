/*
 * Shows one item's icon in a tappable slot; a click passes the slot to CallBack when one is set.
 */
using UnityEngine;
using System;
public class MaterialItemSlot : MonoBehaviour 
{    
    public Action<MaterialItemSlot> CallBack;
    public GameObject SelectPanel;
    public GameObject BackGround;

    public UISprite ItemIcon;
    public ItemLowData.DataInfo ItemData;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = delegate(GameObject go) 
        {
            if(CallBack != null)
            {
                CallBack(this);
            }
        };

    }

    public void Setup(ItemLowData.DataInfo item)
    {
        // SetAllActive also turns the selection panel on, so SetSelect(false) must follow it to
        // leave the slot unselected.
        SetAllActive(true);
        SetSelect(false);
        ItemData = item;
        ItemIcon.spriteName = item.icon;
    }
    public void SetSelect(bool type)
    {
        SelectPanel.SetActive(type);
    }
    public void SetAllActive(bool type)
    {
        SelectPanel.SetActive(type);
        ItemIcon.gameObject.SetActive(type);
        BackGround.SetActive(type);
    }
}
