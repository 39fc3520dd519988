// Stand-in for the UIRepeatButton NGUI add-on: runs its onPressing list on press and repeatedly while held.
using System.Collections.Generic;
using UnityEngine;

public class UIRepeatButton : MonoBehaviour
{
    public float interval = 0.25f;
    public List<EventDelegate> onPressing = new List<EventDelegate>();

    bool mIsPressed;
    float mNextTime;

    void OnPress(bool isPressed)
    {
        mIsPressed = isPressed;
        if (!isPressed) return;
        mNextTime = Time.time + interval;
        EventDelegate.Execute(onPressing);
    }

    void Update()
    {
        if (!mIsPressed || Time.time < mNextTime) return;
        mNextTime = Time.time + interval;
        EventDelegate.Execute(onPressing);
    }
}
