/*
 * Slot with labels and an icon for a search result. Its Init, InitControls and FillSlot only call
 * the SlotBase versions and set none of its own fields.
 */
using UnityEngine;

public class GuildSearchContent : SlotBase
{
    public UILabel GuildPositionLbl;
    public UILabel LvLbl;
    public UILabel IntroduceLbl;
    public UILabel ContributionLbl;
    public UILabel ContributionPointLbl;
    public UISprite Icon;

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
