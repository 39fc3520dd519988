// Stand-in for NGUI's UIInput: an editable text value with selection and onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput selection;

    public string defaultText = "";
    public string savedAs = "";
    public GameObject selectOnTab;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    UITexture mCaret;

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (value == mValue) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    public UITexture caret { get { return mCaret; } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
            {
                selection = this;
                if (mCaret == null)
                {
                    GameObject go = new GameObject("Input Caret");
                    go.transform.parent = transform;
                    go.layer = gameObject.layer;
                    mCaret = go.AddComponent<UITexture>();
                }
                mCaret.enabled = true;
            }
            else if (selection == this)
            {
                selection = null;
                if (mCaret != null) mCaret.enabled = false;
            }
        }
    }
}
