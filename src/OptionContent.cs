/*
 * One on/off row for a game option. FillSlot sets the name label, loads the stored value into the
 * two toggles and syncs NowType. A click on either toggle saves the new value only if Toggles[0]
 * no longer matches NowType.
 */
using UnityEngine;

public class OptionContent : SlotBase
{
  enum eToggleType
  {
    On, Off
  }
  public UILabel MenuNameLbl;
  public UIToggle[] Toggles = new UIToggle[2];

  eGameOption curOption;
  bool NowType;

  override public void Init(params object[] _baseData)
  {
    curOption = (eGameOption)_baseData[0];
    base.Init(_baseData);
  }
  override protected void InitControls()
  {
    base.InitControls();

    // For GamePerformance the two button labels are swapped. Toggles[0] still maps to true for the
    // stored option.
    if (curOption == eGameOption.GamePerformance)
    {//해상도
      Toggles[0].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;//켬, 끔
      Toggles[1].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
    }
    else
    {
      Toggles[0].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
      Toggles[1].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;
    }

    UIEventListener.Get(Toggles[0].gameObject).onClick = delegate (GameObject sender) { SetToggle(); };
    UIEventListener.Get(Toggles[1].gameObject).onClick = delegate (GameObject sender) { SetToggle(); };
  }

  public override void FillSlot()
  {
    base.FillSlot();

    switch (curOption)
    {
      case eGameOption.BackGroundSound:
        MenuNameLbl.text = LowDataMgr.GetLocale(8034u).title; //배경음
        break;
      case eGameOption.FxSound:
        MenuNameLbl.text = LowDataMgr.GetLocale(8035u).title; //효과음
        break;
      case eGameOption.ChattingMsgView:
        MenuNameLbl.text = LowDataMgr.GetLocale(8036u).title;  //채팅
        break;
      case eGameOption.GamePerformance:
        MenuNameLbl.text = LowDataMgr.GetLocale(8057u).title;  //고화질
        break;
    }

    // NowType caches the stored value, so SetToggle can tell when a click actually changed
    // something.
    NowType = DataManager.GetGameOption(curOption);

    if (NowType)
    {
      Toggles[(int)eToggleType.On].value = true;
      Toggles[(int)eToggleType.Off].value = false;
    }
    else
    {
      Toggles[(int)eToggleType.On].value = false;
      Toggles[(int)eToggleType.Off].value = true;
    }
    SetToggle();
  }

  void SetToggle()
  {
    // After FillSlot loads the toggles, NowType normally already equals Toggles[0].value, so the
    // call there writes nothing.
    if (NowType == Toggles[0].value)
      return;
    NowType = Toggles[0].value;

    bool bIsOn = true;
    // Only Toggles[0] is read, so the option is saved as true exactly when toggle 0 is checked.
    DataManager.SetGameOption(curOption, Toggles[0].value == bIsOn);
  }
}
