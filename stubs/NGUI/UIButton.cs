// Stand-in for NGUI's UIButtonColor and UIButton: a button's visual state and its onClick list, run on click.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal = 0, Disabled = 3 }

    public State state = State.Normal;

    public void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
    }

    protected void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
