/*
 * Displays one unit slot and its selection state: Init stores a UnitSlotData, and DataUpdate fills
 * the name, icon, grade stars and highlight from it. A click passes this GameObject to CallBack,
 * plays a sound, then re-applies bSelected to the highlight.
 */
using UnityEngine;
using System;

public class UnitPieceContent : SlotBase
{
    public GameObject Selected;

    [SerializeField]
    public UISprite ICon;

    [SerializeField]
    public UISprite StarSprite;

    [SerializeField]
    public UILabel nameLbl;

    public NetData.UnitSlotData SlotData;

    public Action<GameObject> CallBack;

    // Use this for initialization
    private void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick = delegate (GameObject go) {
            // At tutorial step index 5, clicks do nothing, which skips the callback, the sound and
            // the highlight refresh.
            if (TutorialMgr.TutorialActive && Immortal<TutorialMgr>.instance.SelectTutorialData.StapIdx == 5) return;

            if (CallBack != null) {
                CallBack(this.gameObject);
                SoundHelper.PlaySfxSound(201);
            }

            // Re-applies the current bSelected after the listener ran, so a listener that toggles
            // SlotData.bSelected is shown here. Skipped if Init left SlotData null.
            if (SlotData != null) Choice(SlotData.bSelected);
        };
    }

    public override void Init(params object[] _baseData)
    {
        // Empty input, or a slot without unitData, leaves SlotData null and skips DataUpdate, so
        // the widgets keep whatever they showed before.
        if (_baseData == null || _baseData.Length == 0) {
            SlotData = null;
            return;
        }

        SlotData = (NetData.UnitSlotData)_baseData[0];
    

        if (SlotData.unitData == null ) {
            SlotData = null;
            return;
        }
        
        DataUpdate();

        return;
    }

    void DataUpdate() {

        nameLbl.text = SlotData.GetUnitName();

        // Icon-only slots hide the stars and highlight and never call Choice, leaving bSelected
        // unchanged.
        if (SlotData.OnlyIcon) {

            Immortal<AtlasMgr>.instance.SetUnitTex(ICon, SlotData.UnitIcon);
            StarSprite.gameObject.SetActive(false);
            Selected.SetActive(false);
            return;
        }

        StarSprite.gameObject.SetActive(true);

        Immortal<AtlasMgr>.instance.SetUnitTex(ICon, SlotData.UnitIcon);

        SlotData.SetGradeSprite(StarSprite, 0.6f);

        Choice(SlotData.bSelected);
    }

    /// <summary>
    /// Writes the flag back into SlotData, so SlotData must be non-null here.
    /// </summary>
    public void Choice(bool type) {
        SlotData.bSelected = type;
        Selected.SetActive(SlotData.bSelected);
    }
}
