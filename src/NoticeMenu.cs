/*
 * Hosts the notification rows. NoticeContent's cross-row checks depend on Content[0] being daytime
 * and Content[1] being night.
 */
using UnityEngine;

public class NoticeMenu : ListBase<GameOptionPanel>
{
  public bool bNotice;
  public NoticeContent[] Content = new NoticeContent[4];
  public enum eAllowType
  {
    All, DayTime, Deny
  }

  protected override void Init()
  {
    base.Init();
  }

  public override void ShowList(int type, params object[] args)
  {
    Content[0].Init(eNotice.Daytime);
    Content[1].Init(eNotice.Night);
  }
}
