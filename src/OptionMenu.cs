/*
 * Option panel made of four OptionContent rows plus a language picker. ShowList initialises the
 * rows with their options, shows the current language name and hides the picker. LangBtn opens the
 * picker and checks the toggle for the current language. Each toggle click stores the checked
 * index as GameDefine.LanaugeType. The confirm button closes the picker and refreshes the language
 * label.
 */
using UnityEngine;

public class OptionMenu : ListBase<GameOptionPanel>
{
  //언어설정 해상도
  public UILabel FixLbl;
  public UILabel LaTitleLbl;
  public UILabel CurLangLbl;
  public Transform LangTr;
  public GameObject LaConfirmBtn;
  public GameObject LangBtn;
  public UIToggle[] LaToggles = new UIToggle[4];

  public OptionContent[] Content = new OptionContent[4];

  protected override void Init()
  {
    base.Init();

    // Toggle positions must follow the order of eLangaugeType, because GetToggle and SetToggle
    // convert between the index and the enum value.
    LaToggles[0].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8043u).title; // KOR
    LaToggles[1].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8044u).title; // USA
    LaToggles[2].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8045u).title; // 중국어 간체
    LaToggles[3].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8046u).title; // 중국어 번체

    UIEventListener.Get(LangBtn).onClick = delegate (GameObject sender)
    {
      LangTr.gameObject.SetActive(true);
      LaTitleLbl.text = "언어설정";
      FixLbl.text = LowDataMgr.GetLocale(8041u).title;
      GetToggle(GameDefine.LanaugeType);
    };

    for (int i = 0; i < LaToggles.Length; i++)
    {
      UIEventListener.Get(LaToggles[i].gameObject).onClick = delegate (GameObject sender) { SetToggle(); };
    }
    UIEventListener.Get(LaConfirmBtn).onClick = delegate (GameObject sender) { LangTr.gameObject.SetActive(false); CurLangLbl.text = GetLangauge(GameDefine.LanaugeType); };
  }

  public override void ShowList(int type, params object[] args)
  {
    Content[0].Init(eGameOption.BackGroundSound);
    Content[1].Init(eGameOption.FxSound);
    Content[2].Init(eGameOption.ChattingMsgView);
    Content[3].Init(eGameOption.GamePerformance);
    CurLangLbl.text = GetLangauge(GameDefine.LanaugeType);
    LangTr.gameObject.SetActive(false);
  }

  void GetToggle(eLangaugeType type)
  {
    // The loop is fixed at four, so LaToggles needs at least four entries.
    for (int i = 0; i < 4; i++)
    {
      if (i == (int)type)
      {
        LaToggles[i].value = true;
      }
      else
      {
        LaToggles[i].value = false;
      }
    }
  }

  void SetToggle()
  {
    // If more than one toggle is checked, the last one wins. If none is checked, the language
    // stays as it was.
    for (int i = 0; i < LaToggles.Length; i++)
    {
      if (LaToggles[i].value)
      {
        GameDefine.LanaugeType = (eLangaugeType)i;
      }
    }
  }

  string GetLangauge(eLangaugeType type)
  {
    switch (type)
    {
      case eLangaugeType.Korean:
        return LowDataMgr.GetLocale(8043u).title;
      case eLangaugeType.English:
        return LowDataMgr.GetLocale(8044u).title;
      case eLangaugeType.Chinese1://중국어 간체
        return LowDataMgr.GetLocale(8045u).title;
      case eLangaugeType.Chinese2://중국 번체
        return LowDataMgr.GetLocale(8046u).title;
      // A language not listed here leaves the label text null.
      default:
        return null;
    }
  }
}
