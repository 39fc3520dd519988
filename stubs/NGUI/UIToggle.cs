// Stand-in for NGUI's UIToggle: a checkbox/radio state that flips on click, with group exclusivity and onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> all = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mInit;
    bool mValue;

    public bool value
    {
        get { return mInit ? mValue : startsActive; }
        set
        {
            if (!mInit) { startsActive = value; return; }
            if (mValue == value) return;
            if (value && group != 0)
            {
                foreach (UIToggle other in all.ToArray())
                    if (other != null && other != this && other.group == group) other.value = false;
            }
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    protected void Awake()
    {
        mValue = startsActive;
        mInit = true;
        all.Add(this);
    }

    protected void OnDestroy()
    {
        all.Remove(this);
    }

    protected void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && value) return;
        value = !value;
    }
}
