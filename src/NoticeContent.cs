/*
 * One row for a push-notification setting, either daytime or night, with an agree button and a
 * deny button. Init stores which setting the row controls and seeds PushType from the account's
 * push_type. InitControls picks this row's locale ids, wires the buttons, and applies the stored
 * option through SetToggle. SetToggle marks the active button, saves the option, and recomputes
 * PushType from both the daytime and night options. Each click goes through two confirmation
 * popups before it calls SetToggle and SendPushData. The rows reach each other through the parent
 * NoticeMenu's Content array.
 */
using UnityEngine;

public class NoticeContent : SlotBase
{
  public eToggleType toggleType;
  public enum eToggleType
  {
    On, Off
  }
  public UILabel MenuNameLbl;
  /// <summary>
  /// Index 0 is the agree button and index 1 is the deny button. Each one's "Back" child shows
  /// whether it is the active choice.
  /// </summary>
  public GameObject[] CheckBtn = new GameObject[2];
  public eNotice curNotice;

  private uint Agree;
  private uint Deny;
  private uint AgreeConfirm;
  private uint DenyConfirm;

  private byte PushType = 0;

  override public void Init(params object[] _baseData)
  {
    curNotice = (eNotice)_baseData[0];

    // This is only a seed, since the SetToggle call at the end of InitControls recomputes
    // PushType.
    PushType = (byte)Immortal<NetData>.instance.accountDevice.push_type;

    base.Init(_baseData);
  }

  override protected void InitControls()
  {
    base.InitControls();

    // 초기 text 세팅
    CheckBtn[0].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
    CheckBtn[1].transform.Find<UILabel>("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;

    // Any value other than Daytime gets the night ids.
    if (curNotice == eNotice.Daytime)
    { // 낮 타임
      Agree = 8047u;
      AgreeConfirm = 8048u;
      Deny = 8049u;
      DenyConfirm = 8050u;
    }
    else
    { //밤 타임
      Agree = 8051u;
      AgreeConfirm = 8052u;
      Deny = 8053u;
      DenyConfirm = 8054u;
    }

    UIEventListener.Get(CheckBtn[0]).onClick = onClickAgree;
    UIEventListener.Get(CheckBtn[1]).onClick = onClickDay;

    if (DataManager.GetGameOption(curNotice))
      toggleType = eToggleType.On;
    else
      toggleType = eToggleType.Off;

    SetToggle();
  }

  public override void FillSlot()
  {
    base.FillSlot();

    switch (curNotice)
    {
      case eNotice.Daytime:
        MenuNameLbl.text = LowDataMgr.GetLocale(Agree).title;
        break;
      case eNotice.Night:
        MenuNameLbl.text = LowDataMgr.GetLocale(Agree).title;
        break;
    }

    bool bNowType = DataManager.GetGameOption(curNotice);
    if (bNowType)
      toggleType = eToggleType.On;
    else
      toggleType = eToggleType.Off;
  }

  public void SetToggle()
  {
    if (toggleType == eToggleType.On)
    {
      switch (curNotice)
      {
        case eNotice.Daytime:
          CheckBtn[0].transform.FindChild("Back").gameObject.SetActive(true);
          CheckBtn[1].transform.FindChild("Back").gameObject.SetActive(false);
          break;
        case eNotice.Night:
          CheckBtn[0].transform.FindChild("Back").gameObject.SetActive(true);
          CheckBtn[1].transform.FindChild("Back").gameObject.SetActive(false);
          break;
      }

      // The option is saved before both options are read back, so the new PushType already
      // includes this row's change.
      DataManager.SetGameOption(curNotice, true);

      bool DayBool = DataManager.GetGameOption(eNotice.Daytime);
      bool NightBool = DataManager.GetGameOption(eNotice.Night);

      // Night counts as 1 and daytime as 2. For example, daytime on and night off gives 2, and
      // both on gives 3.
      if (DayBool == false && NightBool == false)
      {
        PushType = 0;
      }
      else if (DayBool == false && NightBool == true)
      {
        PushType = 1;
      }
      else if (DayBool == true && NightBool == false)
      {
        PushType = 2;
      }
      else if (DayBool == true && NightBool == true)
      {
        PushType = 3;
      }
    }
    else
    {
      switch (curNotice)
      {
        case eNotice.Daytime:
          CheckBtn[0].transform.FindChild("Back").gameObject.SetActive(false);
          CheckBtn[1].transform.FindChild("Back").gameObject.SetActive(true);
          break;
        case eNotice.Night:
          CheckBtn[0].transform.FindChild("Back").gameObject.SetActive(false);
          CheckBtn[1].transform.FindChild("Back").gameObject.SetActive(true);
          break;
      }

      // This branch mirrors the one above: it saves the off state first and then recomputes
      // PushType the same way.
      DataManager.SetGameOption(curNotice, false);

      bool DayBool = DataManager.GetGameOption(eNotice.Daytime);
      bool NightBool = DataManager.GetGameOption(eNotice.Night);

      if (DayBool == false && NightBool == false)
      {
        PushType = 0;
      }
      else if (DayBool == false && NightBool == true)
      {
        PushType = 1;
      }
      else if (DayBool == true && NightBool == false)
      {
        PushType = 2;
      }
      else if (DayBool == true && NightBool == true)
      {
        PushType = 3;
      }
    }
  }

  public void SendPushData()
  {
    // A request is sent only when the value differs from the device's current push_type. The local
    // copy is updated right after, so a repeated call sends nothing.
    if (Immortal<NetData>.instance.accountDevice.push_type != (short)PushType)
    {
      Singleton<WebSender>.instance.P_SET_PUSH(PushType);
      Immortal<NetData>.instance.accountDevice.push_type = (short)PushType;
    }
  }

  void onClickAgree(GameObject sender)
  {
    var nP = NGUITools.FindInParents<NoticeMenu>(gameObject);
    // The night row cannot be switched on while the daytime row (Content[0]) is not On. In that
    // case only an error popup is shown.
    if (nP.Content[0].toggleType != eToggleType.On && curNotice != eNotice.Daytime)
    {
      StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(8056u).desc, delegate () { }));
      return;
    }

    // The first popup asks. Confirming it opens a second popup with the current game time
    // appended, and only confirming that second popup applies the change. Cancelling either popup
    // does nothing.
    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(Agree).desc, delegate ()
    {
      string strCurTIme = "\n" + UIMgr.UnixTimeToDateTime(NetData.GameTimeSec).ToString();
      StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(AgreeConfirm).desc + strCurTIme, delegate ()
      {
        toggleType = eToggleType.On;
        SetToggle();
        SendPushData();
      }, null, null, null, LowDataMgr.GetLocale(Agree).title));
    }, delegate () { }, null, null, LowDataMgr.GetLocale(Agree).title));
  }
  /// <summary>
  /// Runs only the second confirmation step of onClickAgree.
  /// </summary>
  void OnClick_AgreeConfirm_Back()
  {
    string strCurTIme = "\n" + UIMgr.UnixTimeToDateTime(NetData.GameTimeSec).ToString();

    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(AgreeConfirm).desc + strCurTIme, delegate ()
    {
        toggleType = eToggleType.On;
        SetToggle();
        SendPushData();
    }, null, null, null, LowDataMgr.GetLocale(Agree).title));
  }


  void onClickDay(GameObject sender)
  {
    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(Deny).desc, delegate ()
    {
      string strCurTIme = "\n" + UIMgr.UnixTimeToDateTime(NetData.GameTimeSec).ToString();
      StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(DenyConfirm).desc + strCurTIme, delegate ()
      {
        toggleType = eToggleType.Off;
        SetToggle();

        var nP = NGUITools.FindInParents<NoticeMenu>(gameObject);
        // When the daytime row is switched off while night is still on, night is switched off too.
        // Night's SetToggle then recomputes PushType to 0, and night sends it. Otherwise this row
        // sends its own value.
        if (nP.Content[1].toggleType == eToggleType.On && nP.Content[0].toggleType == eToggleType.Off)
        {
          nP.Content[1].toggleType = eToggleType.Off;
          nP.Content[1].SetToggle();
          nP.Content[1].SendPushData();
        }
        else
          SendPushData();
      }, null, null, null, LowDataMgr.GetLocale(Deny).title));
    }, delegate () { }, null, null, LowDataMgr.GetLocale(Deny).title));
  }
  /// <summary>
  /// Runs only the second confirmation step of onClickDay.
  /// </summary>
  void OnClick_DenyConfirm_Back()
  {
    string strCurTIme = "\n" + UIMgr.UnixTimeToDateTime(NetData.GameTimeSec).ToString();
    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(DenyConfirm).desc + strCurTIme, delegate ()
    {
        toggleType = eToggleType.Off;
        SetToggle();

        var nP = NGUITools.FindInParents<NoticeMenu>(gameObject);
        if (nP.Content[1].toggleType == eToggleType.On && nP.Content[0].toggleType == eToggleType.Off)
        {
          nP.Content[1].toggleType = eToggleType.Off;
          nP.Content[1].SetToggle();
          nP.Content[1].SendPushData();
        }
        else
          SendPushData();
    }, null, null, null, LowDataMgr.GetLocale(Deny).title));
  }
}
