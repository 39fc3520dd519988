/*
 * Guild land slot whose Init, InitControls and FillSlot only call the SlotBase versions and add
 * nothing of their own.
 */
using UnityEngine;
using TinyJSON;

public class GuildLandContent : SlotBase
{
    public override void Init (params object[] _baseData)
    {
        base.Init (_baseData);
    }
    protected override void InitControls ()
    {
        base.InitControls ();
    }

    public override void FillSlot ()
    {
        base.FillSlot ();
    }
}
