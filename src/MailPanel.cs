using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Mailbox: the mails with their rewards, taken one at a time (a choice mail asks for the item or hero
/// first) or all at once, which lists what the collected mails granted; hearts go back to friends.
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

	public UIButton HeartBtn;

	// One row a mail: InfoLbl and GetBtn.
	public UIGrid MailGrid;
	public GameObject MailPrefab;

	// The choices of a choice mail: one row (NameLbl) a choice.
	public GameObject ChoicePanel;
	public UIGrid ChoiceGrid;
	public GameObject ChoicePrefab;
	public UIButton ChoiceCloseBtn;

	List<GameObject> allGetObjs = new List<GameObject>();
	List<GameObject> mailObjs = new List<GameObject>();
	List<GameObject> choiceObjs = new List<GameObject>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Immortal<UIMgr>.instance.Prev(1);
			Close();
		};
		UIEventListener.Get(AllGetBtn.gameObject).onClick = OnClickAllGet;
		UIEventListener.Get(HeartBtn.gameObject).onClick = delegate (GameObject sender)
		{
			Singleton<WebSender>.instance.P_FRIEND_SEND_ALLHEART((res) =>
			{
				if ((string)res["ecode"] == "0")
					Immortal<UIMgr>.instance.OpenToastPanel("하트를 보냈습니다.");
			});
		};
		UIEventListener.Get(ChoiceCloseBtn.gameObject).onClick = delegate (GameObject sender)
		{
			ChoicePanel.SetActive(false);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		ChoicePanel.SetActive(false);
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
		ShowMails();
	}

	void ShowMails()
	{
		Clear(mailObjs);
		List<NetData.MailData> mails = Immortal<NetData>.instance.mails;
		for (int i = 0; i < mails.Count; i++)
		{
			NetData.MailData mail = mails[i];
			MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)mail.mail_id);
			GameObject go = Add(MailPrefab, MailGrid, mailObjs);
			go.name = "Mail" + mail.mail_gsn;
			Find<UILabel>(go.transform, "InfoLbl").text = RewardName(info) + " x" + info.value.ToString("N0");
			UIEventListener.Get(go.transform.Find("GetBtn").gameObject).onClick = (sender) => OnClickGet(mail, info);
		}
		MailGrid.Reposition();
	}

	// A hero mail without a hero (itemLink 0) and a select-item mail let the player choose.
	static string RewardName(MailLowData.DataInfo info)
	{
		switch ((RewardType)info.rewardType)
		{
			case RewardType.Character:
				return info.itemLink == 0 ? "영웅 선택" : LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(info.itemLink, 0).stringId).title;
			case RewardType.Equipment:
				return LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(info.itemLink).stringId).title;
			case RewardType.Gold:
				return LowDataMgr.GetLocale(100212U).title;
			case RewardType.Ruby:
				return LowDataMgr.GetLocale(2551U).title;
			case RewardType.RedJewel:
				return LowDataMgr.GetLocale(2602U).title;
			case RewardType.SelectItem:
				return "아이템 선택";
			default:
				return LowDataMgr.GetLocale(LowDataMgr.GetItemLowdata(info.itemLink).stringId).title;
		}
	}

	void OnClickGet(NetData.MailData mail, MailLowData.DataInfo info)
	{
		// A choice mail offers the equipment or heroes of its grade.
		if (info.rewardType == (byte)RewardType.SelectItem)
		{
			ShowChoices(mail, LowDataMgr.EquipmentDataDic.Keys.Where(id => LowDataMgr.GetEquipmentGradeData(id, info.grade) != null), id => LowDataMgr.GetEquipmentData(id).stringId,
				(id, name) => Singleton<WebSender>.instance.P_GET_MAIL_CHOICEITEM((int)mail.mail_gsn, (int)id, (res) => OnGet(res, mail, name)));
		}
		else if (info.rewardType == (byte)RewardType.Character && info.itemLink == 0)
		{
			ShowChoices(mail, LowDataMgr.UnitDataDic.Keys.Where(id => LowDataMgr.UnitDataDic[id].type == 1 && LowDataMgr.UnitDataDic[id].defaultGrade == info.grade), id => LowDataMgr.GetUnitGradeInfo(id, 0).stringId,
				(id, name) => Singleton<WebSender>.instance.P_GET_MAIL_CHOICEPC((int)mail.mail_gsn, id, (res) => OnGet(res, mail, name)));
		}
		else
		{
			Singleton<WebSender>.instance.P_GET_MAIL(new int[] { (int)mail.mail_gsn }, (res) => OnGet(res, mail));
		}
	}

	void ShowChoices(NetData.MailData mail, IEnumerable<uint> ids, System.Func<uint, uint> stringId, System.Action<uint, string> choose)
	{
		Clear(choiceObjs);
		ChoicePanel.SetActive(true);
		foreach (uint id in ids)
		{
			GameObject go = Add(ChoicePrefab, ChoiceGrid, choiceObjs);
			go.name = "Choice" + id;
			string name = LowDataMgr.GetLocale(stringId(id)).title;
			Find<UILabel>(go.transform, "NameLbl").text = name;
			UIEventListener.Get(go).onClick = (sender) =>
			{
				ChoicePanel.SetActive(false);
				choose(id, name);
			};
		}
		ChoiceGrid.Reposition();
	}

	// The taken mail is listed as received (a choice mail by the name of what was chosen); the list is asked again.
	void OnGet(TinyJSON.Variant res, NetData.MailData mail, string chosen = null)
	{
		if ((string)res["ecode"] != "0")
			return;

		MailData item = new MailData();
		item._MailData = mail;
		item.Count = LowDataMgr.GetMailData((ushort)mail.mail_id).value;
		ShowAllGet(new List<MailData>() { item });
		if (chosen != null)
			allGetObjs[0].GetComponent<AllGetMailObject>().InfoLabel.text = chosen + " " + item.Count.ToString("N0") + "개 획득하였습니다";

		Singleton<WebSender>.instance.P_MAIL_LIST((res2) =>
		{
			if ((string)res2["ecode"] == "0")
				MailCountUpdate();
		});
	}

	GameObject Add(GameObject prefab, UIGrid grid, List<GameObject> objs)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = grid.transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		objs.Add(go);
		return go;
	}

	static void Clear(List<GameObject> objs)
	{
		for (int i = 0; i < objs.Count; i++)
		{
			objs[i].transform.parent = null;
			Destroy(objs[i]);
		}
		objs.Clear();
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
		Clear(allGetObjs);

		for (int i = 0; i < received.Count; i++)
		{
			Add(AllGetPrefab, AllGetGrid, allGetObjs).GetComponent<AllGetMailObject>().Init(received[i]);
		}
		AllGetGrid.Reposition();
	}
}
