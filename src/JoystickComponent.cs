/*
 * Ties a UI attack button and joystick area to a controlled unit. Awake finds both widgets and
 * hooks the button's pressing event, and ActivateJoystick toggles them with the EasyTouch object.
 * While EasyTouch exists and is enabled, pressing calls the stored unit's ManualAttack, first
 * raising a tutorial event if a tutorial is active.
 */
using UnityEngine;
using DG.Tweening;

public class JoystickComponent : MonoBehaviour
{
    public UIRepeatButton attackBtn;
    public UIWidget joystickPass;
    public GameObject Joystick;
    Unit Owner = null;

    public JoystickComponent() { }

    void Awake() {
        attackBtn = UIBasePanel.Find<UIRepeatButton>(transform, "AttackButton");
        joystickPass = UIBasePanel.Find<UIWidget>(transform, "JoystickPass");

        EventDelegate.Set(attackBtn.onPressing, OnPressingManualAttack);
    }

    public void SetControlUnit(Unit target) {
        Owner = target;
    }

    public void ActivateJoystick(bool enable, bool visible=true) {
        attackBtn.gameObject.SetActive(enable);
        joystickPass.gameObject.SetActive(enable);

        // Without an EasyTouch instance, only the two widgets are toggled.
        if (null == EasyTouch.instance)
            return;

        var instn = EasyTouch.instance.GetComponentInChildren<EasyJoystick>();
        if(null != instn) {
            instn.visible = visible;
        }
        EasyTouch.instance.gameObject.SetActive(enable);
    }

    void OnPressingManualAttack() {
        if (null == EasyTouch.instance || !EasyTouch.instance.enable)
            return;

        if (TutorialMgr.TutorialActive) {
            EventListner.instance.TriggerEvent("TUTORIAL_CALL", TutorialMgr.CallType.MANUAL_ATTACK);
        }

        // Until SetControlUnit is given a unit, pressing reaches only the tutorial event.
        if(null != Owner) {
            Owner.ManualAttack();
        }
    }
}
