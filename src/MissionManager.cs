/*
 * Turns in-game events into quest progress requests and sends them to the server one batch at a
 * time. Each event method clears the shared NetData.QuestAddCheckData buffer, asks
 * GetAfoodMissionId for the quest ids that match the event type and flag value, and fills the
 * buffer with ids and paired values. It then calls SuccessCheck, which filters the ids and
 * enqueues a copy on QuestAddDatas. The QueueUpdate coroutine, started from Start, drains that
 * queue with P_QUEST_ADD and waits for each response before sending the next. AddQuestUpdate and
 * NextMissionCheck register quests the player does not hold yet, sending directly instead of
 * through the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;
using DG.Tweening;

public class MissionManager : Immortal<MissionManager>
{
	/// <summary>
	/// One queued P_QUEST_ADD batch: parallel lists of quest ids and values, where the same index
	/// forms one pair, plus the callback run once the server answers.
	/// </summary>
	public class QuestAddData
	{
		public List<uint> nidarr = new List<uint>();
		public List<uint> valuearr = new List<uint>();
		public NetCallBack CB;

		/// <summary>
		/// Copies both lists item by item instead of keeping references. Callers pass the shared
		/// QuestAddCheckData lists, which the next event method clears with ClearData while this
		/// batch may still be waiting in the queue.
		/// </summary>
		public QuestAddData(List<uint> _nidarr, List<uint> _valuearr, NetCallBack _CB)
		{
			for (int i = 0; i < _nidarr.Count; i++)
				nidarr.Add(_nidarr[i]);
			for (int i = 0; i < _valuearr.Count; i++)
				valuearr.Add(_valuearr[i]);
			CB = _CB;
		}
	}

	/// <summary>
	/// Pending batches in FIFO order. SuccessCheck enqueues through the Immortal instance and
	/// QueueUpdate dequeues one at a time, so batches reach the server in the order the events were
	/// checked.
	/// </summary>
	public Queue<QuestAddData> QuestAddDatas = new Queue<QuestAddData>();

	public MissionManager()
	{

	}

	/// <summary>
	/// Collects table quests that are not in QuestDic yet, whose date window is open and whose
	/// tutorial value is not 1, and registers them all with one P_QUEST_ADD call. CB runs after the
	/// server response, or immediately when nothing qualifies, so callers can chain on it either
	/// way.
	/// </summary>
	public void AddQuestUpdate(Action CB)
	{
		List<uint> nidarr = new List<uint>();
		Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
		foreach (uint key in _datas.Keys)
		{
			QuestLowData.DataInfo data = _datas[key];
			if (!DayCheck(data))
				continue;
			if (!Immortal<NetData>.instance.QuestDic.ContainsKey(key))
			{
				if (data.tutorial == 1)
					continue;
				// acceptType 1 accepts only when acceptValue is 0 or equals the current level
				// exactly; with acceptValue 5, a level-6 player is not picked up here.
				if (data.acceptType == 1)
				{
					if (data.acceptValue == 0 || data.acceptValue == Immortal<NetData>.instance.UserLevel)
						nidarr.Add(key);
				}
				else if (data.acceptType == 2)
				{
					// acceptType 2 needs the quest named by acceptValue to be in QuestDic with a
					// quest_complete_dt other than 1000. acceptType 3 is always added, and any
					// other type is ignored.
					if (Immortal<NetData>.instance.QuestDic.ContainsKey(data.acceptValue) && Immortal<NetData>.instance.QuestDic[data.acceptValue].quest_complete_dt != 1000)
						nidarr.Add(key);
				}
				else if (data.acceptType == 3)
				{
					nidarr.Add(key);
				}
			}
		}
		if (nidarr.Count > 0)
		{
			// Every new quest is sent with value 0, one entry per id, so both lists keep the same
			// length.
			List<uint> valuearr = new List<uint>();
			for (int i = 0; i < nidarr.Count; i++)
				valuearr.Add(0);
			Singleton<WebSender>.instance.P_QUEST_ADD(nidarr, valuearr, (variant) =>
			{
				CB();
			});
		}
		else
			CB();
	}

	void Start()
	{
		// The coroutine is started by its name string, so QueueUpdate must keep this exact method
		// name or Unity will not find it.
		StartCoroutine("QueueUpdate");
	}

	/// <summary>
	/// Endless loop that sends at most one queued batch per pass and then waits 0.1 seconds; it
	/// runs for the life of this component.
	/// </summary>
	IEnumerator QueueUpdate()
	{
		// Created once and reused on every pass instead of allocating a new wait object each time.
		var _wait = new WaitForSeconds(0.1f);
		while (true)
		{
			if (QuestAddDatas.Count > 0)
			{
				QuestAddData data = QuestAddDatas.Dequeue();
				// Set inside the response callback. The loop below yields frame by frame until it
				// becomes true, so a second batch is never sent while one is still in flight.
				bool SendSuccess = false;
				Singleton<WebSender>.instance.P_QUEST_ADD(data.nidarr, data.valuearr, (variant) =>
				{
					// After the response, scans the sent ids for a tutorial-2 quest whose progress
					// has reached flagValue02 and whose quest_complete_dt is 1000. A match sets
					// NewClearQuest, which skips this scan in later responses until other code
					// resets it. Because NewClearCheck is marked on the quest, it is added to
					// ClearSubTutorials only once.
					if (!Immortal<NetData>.instance.NewClearQuest)
					{
						for (int i = 0; i < data.nidarr.Count; i++)
						{
							if (Immortal<NetData>.instance.QuestDic.ContainsKey(data.nidarr[i]))
							{
								QuestLowData.DataInfo questdata = LowDataMgr.GetQuestData(data.nidarr[i]);
								if (Immortal<NetData>.instance.QuestDic[data.nidarr[i]].quest_progress >= questdata.flagValue02 && Immortal<NetData>.instance.QuestDic[data.nidarr[i]].quest_complete_dt == 1000 && questdata.tutorial == 2 && !Immortal<NetData>.instance.QuestDic[data.nidarr[i]].NewClearCheck)
								{
									Immortal<NetData>.instance.NewClearQuest = true;
									Immortal<NetData>.instance.QuestDic[data.nidarr[i]].NewClearCheck = true;
									Immortal<NetData>.instance.ClearSubTutorials.Add(Immortal<NetData>.instance.QuestDic[data.nidarr[i]]);
								}
							}
						}
					}
					// The caller's callback receives the raw response; batches queued without a
					// callback just let the queue advance.
					if (data.CB != null)
						data.CB(variant);
					SendSuccess = true;
				});
				while (!SendSuccess)
					yield return null;
			}
			yield return _wait;
		}
	}

	/// <summary>
	/// Returns the ids of quests that can take progress from one event. flagType must equal the
	/// event type, flagValue01 must equal flagvalue1 (0 when omitted), and the date window must be
	/// open. The accept rules differ between quests already in QuestDic and quests not yet held.
	/// </summary>
	public static List<uint> GetAfoodMissionId(eQuestType missiontype, uint flagvalue1 = 0)
	{
		DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
		// Only the day of the month is stored and compared. The P_QUEST_UPDATE refresh is
		// therefore sent on the first call whose day differs from the stored one, for example
		// stored 14 and now 15. It is sent before the filtering below, which does not wait for its
		// response.
		if (PlayerPrefs.GetInt("LastLoginDay_Quest") != now.Day)
		{
			PlayerPrefs.SetInt("LastLoginDay_Quest", now.Day);
			PlayerPrefs.Save();
			Singleton<WebSender>.instance.P_QUEST_UPDATE(null);
		}

		List<uint> auquelist = new List<uint>();
		Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
		foreach (uint key in _datas.Keys)
		{
			QuestLowData.DataInfo data = _datas[key];
			//클리어 된적이 있는 퀘스트인지 확인해서 처리
			if (Immortal<NetData>.instance.QuestDic.ContainsKey(key))
			{
				// For a held quest, a quest_complete_dt of 1000 selects this branch. Here
				// acceptType 1 uses a minimum level (UserLevel >= acceptValue) instead of the
				// exact match used for unheld quests, and acceptType 2 or any other type passes
				// without further checks.
				if (Immortal<NetData>.instance.QuestDic[data.questId].quest_complete_dt == 1000)
				{
					//클리어 한적이 있음으로 반복 퀘스트라고 보면 됨
					if (_datas[key].flagType == (int)missiontype && _datas[key].flagValue01 == flagvalue1)
					{
						if (DayCheck(data))
						{
							if (data.acceptType == 2)
							{
								auquelist.Add(key);
							}
							else if (data.acceptType == 1)
							{
								if (Immortal<NetData>.instance.UserLevel >= data.acceptValue)
									auquelist.Add(key);
							}
							else
								auquelist.Add(key);
						}
					}
				}
				else
				{
					// Held quests with any other quest_complete_dt are offered again only when
					// their acceptType is 3.
					if (data.acceptType == 3)
					{
						// quest_complete_dt is divided by 1000 to get seconds for
						// UnixTimeToDateTime. Only the day of the month is then compared with
						// today's, so a quest completed on the 3rd is offered again on the 4th.
						DateTime questdt = UIMgr.UnixTimeToDateTime((ulong)(Immortal<NetData>.instance.QuestDic[data.questId].quest_complete_dt / 1000));
						DateTime todaydt = Immortal<TimeMgr>.instance.GetNowDateTime();
						if (questdt.Day != todaydt.Day && _datas[key].flagType == (int)missiontype && _datas[key].flagValue01 == flagvalue1)
						{
							if (DayCheck(data))
								auquelist.Add(key);
						}
					}
				}
			}
			else
			{
				// Quests not yet held use the same accept rules as AddQuestUpdate: an exact level
				// match or acceptValue 0, an open prerequisite quest, or acceptType 3 without
				// conditions.
				if (data.acceptType == 1)
				{
					if (data.acceptValue == 0 || data.acceptValue == Immortal<NetData>.instance.UserLevel)
					{
						if (data.flagType == (int)missiontype && _datas[key].flagValue01 == flagvalue1)
						{
							if (DayCheck(data))
								auquelist.Add(key);
						}
					}
				}
				else if (data.acceptType == 2)
				{
					if (Immortal<NetData>.instance.QuestDic.ContainsKey(data.acceptValue) && Immortal<NetData>.instance.QuestDic[data.acceptValue].quest_complete_dt != 1000)
					{
						if (_datas[key].flagType == (int)missiontype && _datas[key].flagValue01 == flagvalue1)
						{
							if (DayCheck(data))
								auquelist.Add(key);
						}
					}

				}
				else if (data.acceptType == 3)
				{
					if (_datas[key].flagType == (int)missiontype && _datas[key].flagValue01 == flagvalue1)
					{
						if (DayCheck(data))
							auquelist.Add(key);
					}
				}
			}
		}

		return auquelist;
	}

	/// <summary>
	/// Finds a follow-up quest for questid and registers it with value 1. CB runs when there is no
	/// follow-up, or when the server answers with ecode "0"; any other ecode returns without
	/// calling CB.
	/// </summary>
	public static void NextMissionCheck(uint questid, Action CB)
	{
		uint nextquestid = NextMissionCheck(questid);
		if (nextquestid != 0)
		{
			List<uint> nidarr = new List<uint>();
			List<uint> valuearr = new List<uint>();
			nidarr.Add(nextquestid);
			valuearr.Add(1);
			Singleton<WebSender>.instance.P_QUEST_ADD(nidarr, valuearr, (questresponse) =>
			{
				if ((string)questresponse["ecode"] != "0")
					return;

				if (CB != null)
					CB();
			});
		}
		else
		{
			if (CB != null)
				CB();
		}
	}

	/// <summary>
	/// Returns the id of a follow-up quest whose condition is already met, or 0 when there is none.
	/// Only the first match is returned, and Dictionary enumeration order decides which one that is
	/// when several match.
	/// </summary>
	static uint NextMissionCheck(uint questid)
	{
		QuestLowData.DataInfo data = LowDataMgr.GetQuestData(questid);
		Dictionary<uint, QuestLowData.DataInfo> questgroup = LowDataMgr.GetQuestGroup(data.group);
		//클리어 되었을 경우 다음 넘어간 퀘스트를 체크해서 알려줌
		//이렇게 하는 이유는 퀘스트가 클리어 될때 퀘스트 요구조건이 충족되지 못하는 퀘스트가 있을 수도 있음
		//그럴 경우를 체크해서 다시 한번 수주할 수 있게 처리
		if (data.acceptType == 3 && data.flagType != 61 && data.questType != 5)
		{
			// Any acceptType 3 quest outside questType 5 that is not itself flagType 61 leads to
			// the first flagType 61 quest in the whole table, regardless of its group or
			// condition.
			Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
			foreach (var item in _datas.Values)
			{
				if (item.flagType == 61)
					return item.questId;
			}
		}

		if (data.acceptType == 3 && data.flagType != 65 && data.questType == 5)
		{
			// The same rule for questType 5, pointing at the first flagType 65 quest instead.
			Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
			foreach (QuestLowData.DataInfo info in _datas.Values)
			{
				if (info.flagType == 65)
					return info.questId;
			}
		}

		// For the remaining cases, candidates are quests in the same group whose acceptValue names
		// this quest and whose flagValue02 is non-zero. Each case then checks whether the
		// candidate's goal has already been reached.
		switch (data.flagType)
		{
			//계정 레벨
			case 11:
				foreach (uint newid in questgroup.Keys)
				{
					if (questgroup[newid].flagValue02 != 0 && questgroup[newid].acceptValue == questid)
					{
						// Example: with flagValue02 10 and UserLevel 12, the candidate is returned
						// at once because its level goal is already met.
						if (questgroup[newid].flagValue02 <= Immortal<NetData>.instance.UserLevel)
							return questgroup[newid].questId;
					}
				}
				break;
			//스테이지 3성 클리어
			case 81:
				foreach (uint newids in questgroup.Keys)
				{
					if (questgroup[newids].flagValue02 != 0 && questgroup[newids].acceptValue == questid)
					{
						// Searches StageClearList for the stage named by flagValue01 with a
						// clear_rank of at least 3; case 101 below accepts any clear rank.
						foreach (NetData.StageData stagedata in Immortal<NetData>.instance.StageClearList)
						{
							if (stagedata.stage_id == questgroup[newids].flagValue01 && stagedata.clear_rank >= 3)
								return questgroup[newids].questId;
						}
					}
				}
				break;
			//스테이지 클리어
			case 101:
				foreach (uint newids in questgroup.Keys)
				{
					if (questgroup[newids].flagValue02 != 0 && questgroup[newids].acceptValue == questid)
					{
						foreach (NetData.StageData stagedata in Immortal<NetData>.instance.StageClearList)
						{
							if (stagedata.stage_id == questgroup[newids].flagValue01)
								return questgroup[newids].questId;
						}
					}
				}
				break;
			//보스 스테이지 도전
			case 131:
				foreach (uint newids in questgroup.Keys)
				{
					if (questgroup[newids].flagValue02 != 0 && questgroup[newids].acceptValue == questid)
					{
						// Whether the boss stage named by flagValue01 counts as reached is decided
						// by LowDataMgr.GetBossStageIdx.
						if (LowDataMgr.GetBossStageIdx(questgroup[newids].flagValue01))
							return questgroup[newids].questId;
					}
				}
				break;
		}

		return 0;
	}

	//여기서부터 클리어 체크 및 전송
	static void ClearData()
	{
		// Empties the shared buffer that every event method fills. Each event method calls this
		// first so that ids from an earlier event are not sent again.
		Immortal<NetData>.instance.QuestAddCheckData.idarr.Clear();
		Immortal<NetData>.instance.QuestAddCheckData.valuearr.Clear();
	}

	/// <summary>
	/// Filters the shared buffer and enqueues it as one batch, or calls _CB(null) at once when
	/// nothing is left. Both lists are edited in step, so index i always pairs an id with its
	/// value.
	/// </summary>
	static void SuccessCheck(NetCallBack _CB = null)
	{
		if (Immortal<NetData>.instance.QuestAddCheckData.idarr.Count > 0)
		{
			for (int i = 0; i < Immortal<NetData>.instance.QuestAddCheckData.idarr.Count; i++)
			{
				// Ids with no table entry are dropped from the buffer and from QuestDic. i is
				// stepped back so that the element that slid into slot i is not skipped.
				QuestLowData.DataInfo questdata = LowDataMgr.GetQuestData(Immortal<NetData>.instance.QuestAddCheckData.idarr[i]);
				if (questdata == null)
				{
					if (Immortal<NetData>.instance.QuestDic.ContainsKey(Immortal<NetData>.instance.QuestAddCheckData.idarr[i]))
						Immortal<NetData>.instance.QuestDic.Remove(Immortal<NetData>.instance.QuestAddCheckData.idarr[i]);
					Immortal<NetData>.instance.QuestAddCheckData.idarr.RemoveAt(i);
					Immortal<NetData>.instance.QuestAddCheckData.valuearr.RemoveAt(i);
					i--;
					continue;
				}

				// acceptType 2, and any type other than 1, stays. acceptType 1 stays only while
				// acceptValue is at most UserLevel; with acceptValue 20 and level 15, the id is
				// removed.
				if (questdata.acceptType == 2)
					continue;
				else if (questdata.acceptType == 1)
				{
					if (questdata.acceptValue > Immortal<NetData>.instance.UserLevel)
					{
						Immortal<NetData>.instance.QuestAddCheckData.idarr.RemoveAt(i);
						Immortal<NetData>.instance.QuestAddCheckData.valuearr.RemoveAt(i);
						i--;
					}
					else
						continue;
				}
			}

			if (Immortal<NetData>.instance.QuestAddCheckData.idarr.Count == 0)
			{
				if (_CB != null)
					_CB(null);
				return;
			}

			// The batch copies the buffer, so later ClearData calls leave it intact. On this path
			// _CB receives the server response from QueueUpdate instead of null.
			Immortal<MissionManager>.instance.QuestAddDatas.Enqueue(new QuestAddData(Immortal<NetData>.instance.QuestAddCheckData.idarr, Immortal<NetData>.instance.QuestAddCheckData.valuearr, _CB));
		}
		else
		{
			if (_CB != null)
				_CB(null);
		}
	}


	/// <summary>
	/// Returns true when the quest has no window (either date is "0") or when now falls between
	/// sDate and eDate, both ends included. For example, now one second before sDate gives spans of
	/// -1 second and returns false, while now equal to eDate gives 0 and returns true. The dates
	/// are parsed with DateTime.Parse on every call, and now comes from NetData.GameTimeSec.
	/// </summary>
	public static bool DayCheck(QuestLowData.DataInfo data)
	{
		if (data.sDate != "0" && data.eDate != "0")
		{
			DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			DateTime sdate = DateTime.Parse(data.sDate);
			DateTime edate = DateTime.Parse(data.eDate);
			TimeSpan spans = now - sdate;
			TimeSpan spane = edate - now;

			if (spans.TotalSeconds < 0 || spane.TotalSeconds < 0)
				return false;
		}
		return true;
	}

	//에너지 사용
	public static void UseEnergyQuestCheck(uint value)
	{
		// Every event method follows this order: ClearData, fill the buffer from
		// GetAfoodMissionId, then SuccessCheck. Here each matching id is paired with the value
		// passed in.
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.Energy);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(value);
			}
		}

		SuccessCheck();
	}

	//소탕권 사용
	public static void UseSwordQuestCheck(uint value)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.Sword);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(value);
			}
		}

		SuccessCheck();
	}
	//계정 레벨업
	public static void AccountLevelQuestCheck(ushort accountlv, NetCallBack _CB = null)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.AccountLevelUp);
		for (int i = 0; i < nidarr.Count; i++)
		{
			// Keeps a quest only when its flagValue01 does not exceed accountlv.
			if (nidarr[i] != 0 && LowDataMgr.GetQuestData(nidarr[i]).flagValue01 <= accountlv)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				// A quest not yet held is sent the full level, while a held one is sent the gain
				// over its stored progress; for example, progress 7 and level 10 sends 3.
				if (!Immortal<NetData>.instance.QuestDic.ContainsKey(nidarr[i]))
					Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(accountlv);
				else
				{
					if (accountlv > Immortal<NetData>.instance.QuestDic[nidarr[i]].quest_progress)
						Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(accountlv - Immortal<NetData>.instance.QuestDic[nidarr[i]].quest_progress);
					else
					{
						// When the level is not above a held quest's progress, _CB(null) runs and
						// the method returns without calling SuccessCheck, so nothing collected in
						// this call is sent.
						if (_CB != null)
							_CB(null);
						return;
					}
				}
			}
		}

		SuccessCheck(_CB);
	}

	//유닛 육성
	public static void UnitTrainingQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.Training);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//장비 강화
	public static void EquipItemUpgradeQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.Enchant);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//유닛 소환
	public static void UnitSummonQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.Summon);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		// Ruby summons also count toward SummonRuby quests, which are added to the same batch as
		// the Summon ids.
		if (Immortal<NetData>.instance.UnitSummonRuby)
		{
			nidarr = GetAfoodMissionId(eQuestType.SummonRuby);
			for (int i = 0; i < nidarr.Count; i++)
			{
				if (nidarr[i] != 0)
				{
					Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
					Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
				}
			}
		}

		SuccessCheck();
	}

	//유닛 소환특성 IN 일반 소환
	public static void UnitNormalSummonQuestCheck(uint count = 1)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.SummonNormal);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
			}
		}

		SuccessCheck();
	}

	//유닛 소환특성 IN 전설 소환
	public static void UnitLegendSummonQuestCheck(uint count = 1)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.SummonLegend);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
			}
		}

		SuccessCheck();
	}

	//길드 참가
	public static void GuildAttendQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GuildAttend);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//일간 퀘스트 모두 완료
	public static void DayQuestAllClearCheck(NetCallBack _CB = null)
	{
		ClearData();

		// Looks for quests of the all-dailies type. The daily quests are checked only when one
		// exists, and only nidarr[0] is credited, with value 1.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.DailyMission);
		if (nidarr.Count > 0)
		{
			bool BClear = true;

			Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
			foreach (uint key in _datas.Keys)
			{
				QuestLowData.DataInfo data = _datas[key];
				if (data.questType != 2)
					continue;

				// Each questType 2 quest is judged by the quest its acceptValue names: that quest
				// must be held, and its quest_complete_dt must not be 1000. Otherwise the scan
				// stops and nothing is added.
				if (!Immortal<NetData>.instance.QuestDic.ContainsKey(data.acceptValue))
				{
					BClear = false;
					break;
				}
				else if (Immortal<NetData>.instance.QuestDic[data.acceptValue].quest_complete_dt == 1000)
				{
					BClear = false;
					break;
				}
			}

			//완료
			if (BClear)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[0]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck(_CB);
	}

	//일간 퀘스트 모두 완료
	public static void GuildDayQuestAllClearCheck(NetCallBack _CB = null)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GuildDailyMission);
		if (nidarr.Count > 0)
		{
			bool BClear = true;

			Dictionary<uint, QuestLowData.DataInfo> _datas = LowDataMgr.GetQuestDatas();
			foreach (uint key in _datas.Keys)
			{
				QuestLowData.DataInfo data = _datas[key];
				// Same rule as DayQuestAllClearCheck, applied to questType 5 entries and the guild
				// all-dailies quest.
				if (data.questType != 5)
					continue;
				if (!Immortal<NetData>.instance.QuestDic.ContainsKey(data.acceptValue))
				{
					BClear = false;
					break;
				}
				else if (Immortal<NetData>.instance.QuestDic[data.acceptValue].quest_complete_dt == 1000)
				{
					BClear = false;
					break;
				}
			}

			//완료
			if (BClear)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[0]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck(_CB);
	}

	//미궁 PVP 타겟
	public static void TargetMinePvpQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.TargetMinePvp);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//미궁에서 속성 파츠 수급
	public static void GetMineMaterialQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetMineMaterial);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//스테이지 지정 별갯수 도전
	public static void StageClearMaxRank(uint stageid)
	{
		ClearData();

		// The stage id is used as the flag value, so only quests whose flagValue01 names this
		// stage match; each match is sent 1, not the rank.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.StageClearMaxRank, stageid);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck();
	}

	//스테이지 지정 속성 유닛 별갯수로 클리어
	//스테이지 별갯수 클리어
	//각각 체크
	public static void StageClearRankProperty(uint rank, uint property)
	{
		ClearData();

		// Matches on the unit property as the flag value and sends the rank as the value.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.StageClearRankProperty, property);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(rank);
			}
		}

		SuccessCheck();

		// Called after SuccessCheck has enqueued its own copy, so the ClearData inside
		// StageClearRank cannot wipe the property batch; the two go out as separate requests.
		StageClearRank(rank);
	}

	//스테이지 별갯수 클리어
	public static void StageClearRank(uint rank)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.StageClearRank);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(rank);
			}
		}

		SuccessCheck();
	}

	//스테이지 클리어
	public static void StageClearQuestCheck(NetData.StageData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.StageClear, data.stage_id);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (LowDataMgr.GetQuestData(nidarr[i]).flagValue01 == data.stage_id)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		// StageClearRandom ids are added to the same batch as the stage-specific ids. They are
		// looked up with flag value 0, so they are not tied to this stage's id.
		nidarr = GetAfoodMissionId(eQuestType.StageClearRandom);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//무한의 탑 클리어
	public static void InfiniteTopClearQuestCheck(eQuestType type, uint _value)
	{
		ClearData();

		// The caller chooses the quest type, and _value must equal the quest's flagValue01.
		List<uint> nidarr = GetAfoodMissionId(type, _value);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//장비를 획득한 경우
	public static void GetItemQuestCheck(NetData.ItemData data)
	{
		ClearData();

		// Equipment quests match on the item's star grade; the grade-independent GetItemAll check
		// follows as a separate batch.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetEquipment, (uint)data.star_grade);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();

		GetItemAllQuestCheck(data);
	}

	//장비를 획득한 경우 다체크
	public static void GetItemAllQuestCheck(NetData.ItemData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetItemAll);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//유닛을 획득했을 경우
	public static void UnitQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetUnit, (uint)data.star_grade);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();

		GetUnitAllQuestCheck(data);
	}

	//유닛을 획득했을 경우 다체크
	public static void GetUnitAllQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetAllUnit);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//유닛 진화
	public static void UnitEvolutionQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitEvolution);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//유닛 각성
	public static void UnitAwakenQuestCheck(NetData.UnitData data)
	{
		ClearData();

		// Awaken quests match on the unit's property, looked up from the unit table by pc_id.
		// AllUnitAwakenQuestCheck then sends a separate batch that does not depend on the
		// property.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitAwakenProperty, LowDataMgr.GetUnitData(data.pc_id).property);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();

		AllUnitAwakenQuestCheck(data);
	}

	//유닛 각성 전체 체크
	public static void AllUnitAwakenQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitAwaken);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//유닛 만각
	public static void UnitMaxLevelQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitMaxLevel);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//유닛 합성
	public static void UnitMixQuestCheck(NetData.UnitData data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitMix);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//건굴 생성
	public static void BuildingCreateCheck(NetData.BuildInfo data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.CreateBuilding, data.building_id);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//건물 업그레이드
	public static void BuildingUpgradeCheck(NetData.BuildInfo data)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UpgradeBuilding, data.building_id);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//몬스터 삼
	public static void MonsterKillQuestCheck(uint npcid)
	{
		ClearData();

		// The npc id is used as the flag value, so only quests naming this monster in flagValue01
		// match.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.MonsterKill, npcid);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	public static void AllMonsterKillQuestCheck(uint count)
	{
		ClearData();

		// Quests of this type match any monster and are sent the kill count instead of 1.
		List<uint> nidarr = GetAfoodMissionId(eQuestType.AllMonsterKill);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
		}

		SuccessCheck();
	}

	public static void AllBossMonsterKillQuestCheck(uint count)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.AllBossMonsterKill);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
		}

		SuccessCheck();
	}

	//레이드 보스 특정 속성킬
	public static void RaidBossKillPropertyQuestCheck(byte Property)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.RaidBossKillProperty, Property);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//m레이드 보스 특정 타입
	public static void RaidBossTypeKillQuestCheck(eQuestType type, uint level)
	{
		ClearData();

		// The caller chooses the quest type, and level must equal the quest's flagValue01.
		List<uint> nidarr = GetAfoodMissionId(type, level);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//레이드 보스 킬
	public static void RaidBossKillQuestCheck(byte Property)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.RaidBossKill);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();

		// Sends the general raid-kill batch first, then the property-specific one as its own
		// batch.
		RaidBossKillPropertyQuestCheck(Property);
	}

	//친구 보물 획득
	public static void TakeFriendQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.TakeFriend);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//친구 하트 수횓
	public static void SendHeartQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.SendHeart);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//골드 획득
	public static void GetGoldQuestCheck(uint value)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GetGold);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(value);
		}

		SuccessCheck();
	}

	//장비 판매
	public static void SellItemQuestCheck(uint count)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.SellItem);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
		}

		SuccessCheck();
	}

	//유닛추출
	public static void UnitExtractQuestCheck(uint count)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitExtract);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(count);
		}

		SuccessCheck();
	}

	//길드전 승리
	public static void GuildWarWinQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GuildWarWin);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	//길드전 참여
	public static void GuildWarTryQuestCheck()
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.GuildWarTry);
		for (int i = 0; i < nidarr.Count; i++)
		{
			Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
			Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
		}

		SuccessCheck();
	}

	/// <summary>
	/// Like the level and daily checks, passes _CB through to SuccessCheck. _CB receives null when
	/// no UnitDie quest applies, or the server response once the batch has been sent.
	/// </summary>
	public static void UnitDieCheck(NetCallBack _CB)
	{
		ClearData();

		List<uint> nidarr = GetAfoodMissionId(eQuestType.UnitDie);
		for (int i = 0; i < nidarr.Count; i++)
		{
			if (nidarr[i] != 0)
			{
				Immortal<NetData>.instance.QuestAddCheckData.idarr.Add(nidarr[i]);
				Immortal<NetData>.instance.QuestAddCheckData.valuearr.Add(1);
			}
		}

		SuccessCheck(_CB);
	}
}
