using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mailbox: the mail count, and "receive all", which lists what the collected mails granted.
/// </summary>
public class MailPanel : UIBasePanel
{
	/// <summary>
	/// One collected reward: a mail of each mail_id and the amount all mails of that id gave.
	/// </summary>
	public class MailData
	{
		public NetData.MailData _MailData;
		public uint Count;
	}

	public UIButton CloseBtn;
	public UIButton AllGetBtn;
	public UILabel MailCountLbl;
	public UILabel EmptyLbl;

	public UIGrid AllGetGrid;
	public GameObject AllGetPrefab;

	List<GameObject> allGetObjs = new List<GameObject>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Close();
		};
		UIEventListener.Get(AllGetBtn.gameObject).onClick = OnClickAllGet;
	}

	public override void LateInit()
	{
		base.LateInit();

		Singleton<WebSender>.instance.P_MAIL_LIST((res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			// Opening the mailbox counts as seeing the new mail.
			Immortal<NetData>.instance.NewMail = false;
			Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
			MailCountUpdate();
		});
	}

	void MailCountUpdate()
	{
		int count = Immortal<NetData>.instance.mails.Count;
		MailCountLbl.text = count.ToString();
		EmptyLbl.enabled = count == 0;
		AllGetBtn.gameObject.SetActive(count > 0);
	}

	void OnClickAllGet(GameObject sender)
	{
		List<NetData.MailData> before = new List<NetData.MailData>(Immortal<NetData>.instance.mails);

		Singleton<WebSender>.instance.P_GET_AllMAIL((res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			// The mails the server no longer lists are the ones it handed out.
			Singleton<WebSender>.instance.P_MAIL_LIST((res2) =>
			{
				if ((string)res2["ecode"] != "0")
					return;

				List<NetData.MailData> after = Immortal<NetData>.instance.mails;
				List<MailData> received = new List<MailData>();
				for (int i = 0; i < before.Count; i++)
				{
					if (after.Find(m => m.mail_gsn == before[i].mail_gsn) != null)
						continue;

					MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)before[i].mail_id);
					MailData item = received.Find(m => m._MailData.mail_id == before[i].mail_id);
					if (item == null)
					{
						item = new MailData();
						item._MailData = before[i];
						received.Add(item);
					}
					item.Count += info.value;
				}

				ShowAllGet(received);
				MailCountUpdate();
			});
		});
	}

	void ShowAllGet(List<MailData> received)
	{
		for (int i = 0; i < allGetObjs.Count; i++)
		{
			allGetObjs[i].transform.parent = null;
			Destroy(allGetObjs[i]);
		}
		allGetObjs.Clear();

		for (int i = 0; i < received.Count; i++)
		{
			GameObject go = Instantiate(AllGetPrefab) as GameObject;
			go.transform.parent = AllGetGrid.transform;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			go.GetComponent<AllGetMailObject>().Init(received[i]);
			allGetObjs.Add(go);
		}
		AllGetGrid.Reposition();
	}
}
