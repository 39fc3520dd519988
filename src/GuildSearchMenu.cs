/*
 * Search tab that looks up one guild either by numeric gsn or by name. The two check buttons set
 * ToggleIdx, which decides how the input is read, and OnChange enables the search button only
 * while the input has text. A successful P_GUILD_SEARCH leaves its result in TempGuildData, which
 * is shown as a single JoinMenuContent row with the results skin shown and the check boxes hidden.
 */
using UnityEngine;
using System;
using TinyJSON;

public class GuildSearchMenu : ListBase<GuildPanel>
{
    public UIInput SearchInput;
    public UIButton SearchBtn;
    public GameObject GuildNameBtn;
    public GameObject GuildIdBtn;

    public UILabel LvLbl;
    public UILabel GuildNameLbl;
    public UILabel IntroduceLbl;
    public UILabel GuildCountLbl;
    public UILabel JoinLimiteLbl;
    public UILabel RequestLbl;

    public Transform SkinTr;
    public Transform CheckBoxTr;

    public GameObject preFab;

    /// <summary>
    /// Index 0 is the gsn button's check mark and index 1 the name button's, matching ToggleIdx.
    /// </summary>
    UISprite[] CheckObj = new UISprite[2];
    private int ToggleIdx;

    protected override void Init()
    {
        base.Init();

        CheckObj[0] = UIBasePanel.Find<UISprite>(GuildIdBtn.transform, "Spr");
        CheckObj[1] = UIBasePanel.Find<UISprite>(GuildNameBtn.transform, "Spr");

        UIEventListener.Get(GuildIdBtn).onClick = (GameObject go) =>
            {
                CheckButtonClk(0);
            };
        UIEventListener.Get(GuildNameBtn).onClick = (GameObject go) =>
        {
            CheckButtonClk(1);
        };
        
        // Search by gsn is the default mode.
        CheckButtonClk(0);

        LvLbl.text = LowDataMgr.GetLocale(5513).title;
        GuildNameLbl.text = LowDataMgr.GetLocale(5514).title;
        IntroduceLbl.text = LowDataMgr.GetLocale(5551).title;
        GuildCountLbl.text = LowDataMgr.GetLocale(5516).title;
        JoinLimiteLbl.text = LowDataMgr.GetLocale(5552).title;
        RequestLbl.text = LowDataMgr.GetLocale(5518).title;

        UIEventListener.Get(SearchBtn.gameObject).onClick = (GameObject sender) =>
            {
                uint gsn = 0;
                string name = string.Empty;
                if (ToggleIdx == 0)
                {
                    // Empty input, letters, a minus sign or a value above 4294967295 fail here, so
                    // a popup shows and no request is sent.
                    if (!uint.TryParse(SearchInput.value, out gsn))
                    {
                        StartCoroutine(UIHelper.ErrPopup("숫자만 입력 가능", null, null, null, null, null));
                        return;
                    }

                    gsn = uint.Parse(SearchInput.value);
                }
                else
                    name = SearchInput.value.Trim();

                // Only one key is filled: in gsn mode the name stays empty, and in name mode the
                // gsn stays 0.
                Singleton<WebSender>.instance.P_GUILD_SEARCH(gsn, name, delegate (Variant response)
                {
                    // On an error code, the earlier results stay on screen.
                    if ((string)response["ecode"] != "0")
                        return;
                    ClearContents();
                    if (Immortal<NetData>.instance.TempGuildData != null)
                    {
                        SkinTr.gameObject.SetActive(true);
                        CheckBoxTr.gameObject.SetActive(false);

                        var guid = AddContents(preFab);
                        JoinMenuContent _content = guid.GetComponent<JoinMenuContent>();
                        _content.Init(Immortal<NetData>.instance.TempGuildData);
                    }
                    else
                    {
                        //팝업 길드검색결과없음.
                        Immortal<UIMgr>.instance.OpenPopup("검색결과가 없습니다.");
                    }
                });
            };
    }

    /// <summary>
    /// Hides both check marks and then shows the chosen one, so exactly one is visible.
    /// </summary>
    void CheckButtonClk(int idx)
    {
        ToggleIdx = idx;
        CheckObj[0].gameObject.SetActive(false);
        CheckObj[1].gameObject.SetActive(false);
        CheckObj[idx].gameObject.SetActive(true);
    }

    public override void ShowList(int type, params object[] args)
    {
        SearchInput.value = string.Empty;
        ClearContents();
        SkinTr.gameObject.SetActive(false);

        // Turns off the collider to block clicks, as well as greying out the button.
        SearchBtn.SetState(UIButtonColor.State.Disabled, true);
        SearchBtn.GetComponent<BoxCollider>().enabled = false;
        CheckBoxTr.gameObject.SetActive(true);
    }

    public void OnSubmit()
    {
        if (SearchInput.value != string.Empty)
        {
        }
    }

    /// <summary>
    /// Gives the same display as a search response. With no result, though, it returns to the empty
    /// search state instead of showing a popup.
    /// </summary>
    public void SetList()
    {
        ClearContents();
        if (Immortal<NetData>.instance.TempGuildData != null)
        {
            SkinTr.gameObject.SetActive(true);
            CheckBoxTr.gameObject.SetActive(false);

            var guid = AddContents(preFab);
            JoinMenuContent _content = guid.GetComponent<JoinMenuContent>();
            _content.Init(Immortal<NetData>.instance.TempGuildData);
        }
        else
        {
            SkinTr.gameObject.SetActive(false);
            SearchBtn.SetState(UIButtonColor.State.Disabled, true);
            SearchBtn.GetComponent<BoxCollider>().enabled = false;
            CheckBoxTr.gameObject.SetActive(true);
        }
    }

    public void OnChange()
    {
        // Any text enables the button; an empty input disables it the same way ShowList does.
        if (SearchInput.value.Length > 0)
        {
            SearchBtn.SetState(UIButtonColor.State.Normal, true);
            SearchBtn.GetComponent<BoxCollider>().enabled = true;
            var lastChar = SearchInput.value.Substring(SearchInput.value.Length - 1, 1);
            // A trailing newline from Enter is removed along with any other newline, so abc
            // followed by Enter becomes abc, and then OnSubmit is called.
            if (lastChar == "\n" || lastChar == string.Empty)
            {
                SearchInput.value = SearchInput.value.Replace("\n", string.Empty);
                OnSubmit();
            }
        }
        else
        {
            SearchBtn.SetState(UIButtonColor.State.Disabled, true);
            SearchBtn.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
