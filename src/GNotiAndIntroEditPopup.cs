/*
 * Edits either the guild notice or the guild introduction, depending on a flag passed when the
 * popup opens. Init caches locale words and wires the buttons, and LateInit builds the labels from
 * those words and the current text, so Init must run first. EditClick rejects empty, banned-word
 * and unchanged input, showing a popup and stopping for each. Otherwise it sends the matching
 * change request, and on ecode "0" writes the new text into the shared guild data, refreshes the
 * parent panel, closes and shows a toast.
 */
using UnityEngine;

public class GNotiAndIntroEditPopup : UIBasePanel
{
    public GameObject closeBtn;
    public GameObject editBtn;

    public UILabel[] Labels;
    public UIInput InputField;

    /// <summary>
    /// Cached in Init and reused by LateInit to compose the title and caption labels.
    /// </summary>
    string editstr;
    string noticestr;
    string introstr;

    enum labelT { title, oldstrT, oldstrV, newstrT, newstrV, editbtn}

    bool isNoti;
    GuildPanel parentPanel;
    NetData.GuildData gdata;

    public override void Init()
    {
        base.Init();

        editstr = LowDataMgr.GetLocale(8008).title;
        noticestr = LowDataMgr.GetLocale(5550).title;
        introstr = LowDataMgr.GetLocale(5551).title;
        Labels[(int)labelT.editbtn].text = editstr;

        UIEventListener.Get(closeBtn).onClick = (go) =>
        {
            Close();
        };

        UIEventListener.Get(editBtn).onClick = EditClick;
    }

    public override void LateInit()
    {
        base.LateInit();

        // parameters[0] must be a bool or the cast throws; parameters[1] becomes null if it is not
        // a GuildPanel, and the success callbacks check for that.
        isNoti = (bool)parameters[0];
        parentPanel = parameters[1] as GuildPanel;
        // Holds the shared guild data that EditClick compares the input against.
        gdata = Immortal<NetData>.instance.MyGuildInfoData.guildData;

        Labels[(int)labelT.title].text = string.Format("{0} {1}", (isNoti) ? noticestr : introstr, editstr);
        // Format order {1} {0} puts the locale 5871 word before the notice or introduction word.
        Labels[(int)labelT.oldstrT].text = string.Format("{1} {0} : ", (isNoti) ? noticestr : introstr, LowDataMgr.GetLocale(5871).title);
        Labels[(int)labelT.newstrT].text = string.Format(LowDataMgr.GetLocale(5872).desc, (isNoti) ? noticestr : introstr);
        Labels[(int)labelT.oldstrV].text = (isNoti) ? gdata.guild_notice : gdata.guild_introduce;
    }

    void EditClick(GameObject go)
    {
        if (InputField.value == string.Empty)
        {
            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5607).desc, () =>
            {
                return;
            }, false);
            return;
        }

        // A non-empty result is the offending word, which is inserted into the popup text.
        string haswordCheck = LowDataMgr.GetBanNickWordCheck(InputField.value);
        if (haswordCheck != string.Empty)
        {
            Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5873).desc, haswordCheck), () =>
            {
                return;
            }, false);
            return;
        }

        if (isNoti)
        {
            if( gdata.guild_notice == InputField.value )
            {
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5874).desc, () =>
                {
                    return;
                }, false);
                return;
            }

            // InputField.value is read again inside the callback, so the stored text is whatever
            // the field holds when the response arrives.
            Singleton<WebSender>.instance.P_GUILD_NOTICE_CHANGE(InputField.value, (res) =>
            {
                if ((string)res["ecode"] != "0")
                    return;

                Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_notice = InputField.value;
                // The parent panel is optional; without it only the stored data changes.
                if (parentPanel != null)
                    parentPanel.InfoGroupComp.UpdateGuildInfo();
                Close();
                Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(5875).desc);
            });
        }
        else
        {
            if( gdata.guild_introduce == InputField.value)
            {
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5874).desc, () =>
                {
                    return;
                }, false);
                return;
            }

            Singleton<WebSender>.instance.P_GUILD_INTRODUCE_CHANGE(InputField.value, (res) =>
            {
                if ((string)res["ecode"] != "0")
                    return;

                Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_introduce = InputField.value;
                if (parentPanel != null)
                    parentPanel.InfoGroupComp.UpdateGuildInfo();
                Close();
                Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(5875).desc);
            });
        }
    }
}
