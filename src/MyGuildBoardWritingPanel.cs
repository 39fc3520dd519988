/*
 * Guild board post window that switches between a read layout and a write layout. Init fills the
 * fixed labels from locale data and wires the button clicks. LateInit then takes the mode from
 * parameters[0] and shows or hides the buttons, the writer info and the input colliders to match.
 * bMaster starts false; when it is true, the manager buttons take the place of both layouts.
 */
using UnityEngine;
using TinyJSON;

// 게시글 작성 창
public class MyGuildBoardWritingPanel : UIBasePanel
{
    public UIInput TitleInput;
    public UIInput ContentInput;

    public UIButton RegistBtn;     // 등록, 수정
    public UIButton CancelBtn;     // 취소

    public UIButton ConfirmBtn;    // 확인        -   관리권한 없는 사람이 보는 읽기 모드
    
    public UILabel WriterLbl;
    public UILabel WriteDateLbl;
    public UIButton MasterConfirmBtn;  // 관리권한자가 보는 경우     
    public UIButton MasterDeleteBtn;

    /// <summary>
    /// When true, the two master buttons show, and every read or write button and label toggled in
    /// LateInit is hidden whatever curMenu says.
    /// </summary>
    bool bMaster = false;

    public enum eMenuType
    {
        Read   = 0,
        Write  = 1,
    }

    eMenuType curMenu = eMenuType.Write;
    
    public override void Init()
    {
        base.Init();

        UIBasePanel.Find<UILabel>(transform, "TitleName").text = LowDataMgr.GetLocale(5608).title; 

        TitleInput.defaultText = LowDataMgr.GetLocale(5604).desc;
        ContentInput.defaultText = LowDataMgr.GetLocale(5605).desc;

        UIBasePanel.Find<UILabel>(RegistBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5581).title;
        UIBasePanel.Find<UILabel>(CancelBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5521).title;

        UIBasePanel.Find<UILabel>(ConfirmBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5613).title;

        UIBasePanel.Find<UILabel>(MasterConfirmBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5613).title;
        UIBasePanel.Find<UILabel>(MasterDeleteBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5554).title;

        UIEventListener.Get(RegistBtn.gameObject).onClick = delegate(GameObject sender)
        {
           
        };

        UIEventListener.Get(CancelBtn.gameObject).onClick = delegate(GameObject sender)
        {
            Close();
        };

        UIEventListener.Get(ConfirmBtn.gameObject).onClick = delegate(GameObject sender)
        {
            Close();
        };

        UIEventListener.Get(MasterConfirmBtn.gameObject).onClick = delegate(GameObject sender)
        {
            
        };

        // Delete only raises a popup whose callback does nothing, so no request is sent from this
        // handler.
        UIEventListener.Get(MasterDeleteBtn.gameObject).onClick = delegate(GameObject sender)
        {
            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5602).desc, delegate() { }, null));
        };
    }

    public override void LateInit()
    {
        base.LateInit();
        // parameters[0] must hold the mode, either as an eMenuType or as an int. A missing entry,
        // or a boxed value of another type, throws before any control is set.
        curMenu = (eMenuType)parameters[0];

        MasterConfirmBtn.gameObject.SetActive(bMaster);
        MasterDeleteBtn.gameObject.SetActive(bMaster);

        UIBasePanel.Find<UILabel>(transform, "MainTitleName").text = curMenu == eMenuType.Write ? LowDataMgr.GetLocale(5580).title : LowDataMgr.GetLocale(5612).title;
        
        // The writer and date labels, like the Confirm button, show only when reading without
        // master rights. Write mode with bMaster false shows Regist and Cancel instead.
        WriterLbl.gameObject.SetActive(curMenu == eMenuType.Read && !bMaster);
        WriteDateLbl.gameObject.SetActive(curMenu == eMenuType.Read && !bMaster);

        RegistBtn.gameObject.SetActive(curMenu == eMenuType.Write && !bMaster);
        CancelBtn.gameObject.SetActive(curMenu == eMenuType.Write && !bMaster);

        ConfirmBtn.gameObject.SetActive(curMenu == eMenuType.Read && !bMaster);
		
        if(curMenu == eMenuType.Read)
        {
            // With the colliders off, NGUI sends no clicks to the inputs, so in Read mode the
            // title and content cannot gain focus or be edited. Write mode turns them back on
            // explicitly rather than relying on their earlier state.
            TitleInput.GetComponent<BoxCollider>().enabled = false;
            ContentInput.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
			TitleInput.GetComponent<BoxCollider>().enabled = true;
            ContentInput.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
