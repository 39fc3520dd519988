/*
 * Shows attendance reward boards one after another. LateInit keeps NetData attendance entries that
 * have daily data and have not passed their end date, sorts them by the daily data's array field,
 * and shows the first. Each Close then advances attendIdx and rebuilds the grid, and it only
 * closes the panel after the last entry. CreateList grows Grid with copies of the resources
 * template, fills each cell through AttendanceObj.Setup, and switches between a tall and a compact
 * frame layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AttendancePanel : UIBasePanel {
    public enum AttendType
    {
        Normal = 1,
        New,
        Return,
        Event,
    }

    /// <summary>
    /// Follows the attend_type of the entry on screen, which SetTitleAndRemainDay reads to pick the
    /// title. An attend_type outside 1 to 4 picks no title.
    /// </summary>
    public AttendType eAttendType = AttendType.Normal;
    public GameObject resources;
    public GameObject Grid;
    public GameObject CloseButton;
    public UILabel TitleLabel;
    public UILabel InfoLabel;

    public UISprite MainFrame;
    public UISprite SubFrame;
    public UISprite title;
    
    List<NetData.AttendData> ListAttend = new List<NetData.AttendData>();

	private void Awake()
	{
		// The template stays inactive, so copies made in CreateList start inactive until its
		// activation pass.
		resources.SetActive(false);
	}

	public override void Init()
	{
		base.Init();		
	}

	/// <summary>
	/// Back goes through Close, so it steps to the next board rather than dismissing all of them.
	/// </summary>
	public override PrevReturnType Prev()
	{       
		Close();        
		return PrevReturnType.Not;
	}

    public override void LateInit()
    {
        base.LateInit();
        UIEventListener.Get(CloseButton).onClick = (GameObject go) =>
            {
                Close();
            };

		ListAttend.Clear();
		// When there is nothing to show, ListAttend has just been cleared, so Close falls straight
		// through to base.Close.
		if (Immortal<NetData>.instance.AttendsList == null
			||Immortal<NetData>.instance.AttendsList.Count == 0)
		{
			Close ();
			return;
		}

		for (int i=0;i<Immortal<NetData>.instance.AttendsList.Count;i++)
		{
			DailyCheckLowData.DataInfo dailydata = LowDataMgr.GetIndexDailyData(Immortal<NetData>.instance.AttendsList[i].attend_id);
			
			if (dailydata == null)
			{
				continue;
			}

			// DateTime.Parse throws if eDate is not a recognizable date. The current time comes
			// from TimeMgr.RealTime as unix seconds, and only entries whose end is strictly in the
			// past are dropped.
			DateTime endtime = DateTime.Parse(dailydata.eDate);
			DateTime nowDateTime = UIMgr.UnixTimeToDateTime((ulong)Immortal<TimeMgr>.instance.RealTime);
			TimeSpan diff = nowDateTime - endtime;

			if (diff.TotalSeconds > 0)
			{
				continue;
			}

			ListAttend.Add(Immortal<NetData>.instance.AttendsList[i]);
		}

		if (ListAttend.Count == 0)
		{
            Close();
			return;
		}

		// Sorts ascending by the array field. This lookup goes by attend_type, while the filtering
		// above looked up by attend_id.
		ListAttend.Sort((NetData.AttendData tmp1, NetData.AttendData tmp2) => {

            var an1 = LowDataMgr.GetDailyData(tmp1.attend_type);
            var an2 = LowDataMgr.GetDailyData(tmp2.attend_type);

            return an1.array.CompareTo(an2.array);
        });
		
		attendIdx = 0;
		eAttendType = (AttendType)ListAttend[attendIdx].attend_type;
		CreateList();
	}
	int attendIdx = 0;
	
	/// <summary>
	/// With three entries, the first two Close calls show boards two and three, and the third call
	/// closes the panel.
	/// </summary>
	public override void Close()
	{       
		if (ListAttend.Count == 0) base.Close();
		else
		{
			if (attendIdx == ListAttend.Count - 1) base.Close();
			else
			{
				attendIdx++;
				eAttendType = (AttendType)ListAttend[attendIdx].attend_type;
				CreateList();
			}
		}
    }

    void CreateList()
    {
		DailyCheckLowData.DataInfo dailydata = LowDataMgr.GetIndexDailyData(ListAttend[attendIdx].attend_id);

        if (dailydata != null)
        {
			int cnt = 1;
            bool isCheck = false;
			// cnt takes attend_cnt from the last entry whose attend_type equals the daily data's
			// type.
			for (int i = 0; i < ListAttend.Count; i++)
			{           
				if (ListAttend[i].attend_type == dailydata.type)
				{
					isCheck = true;
					cnt = ListAttend[i].attend_cnt;
				}
			}
			// With no matching entry, every cell is hidden and the method returns before the
			// layout is touched.
			if (isCheck == false)
			{
				for (int idx = 0; idx < Grid.transform.childCount; idx++)
				{
					Grid.transform.GetChild(idx).gameObject.SetActive(false);
				}
				Debug.LogWarning("AttendData : " + eAttendType);
				return;
			}

                // The grid only grows. Cells left from a longer earlier board are reused here and
                // hidden in the pass below.
                for (int i = 0; i < dailydata.maxday; i++)
                {
                    if (Grid.transform.childCount <= i)
                    {
                        GameObject ttmp = GameObject.Instantiate(resources) as GameObject;
                        ttmp.transform.parent = Grid.transform;
                        ttmp.transform.localPosition = Vector3.zero;
                        ttmp.transform.localScale = Vector3.one;
                    }
                }

                for (int i = 0; i < dailydata.maxday; i++)
                {
					// Days are 1-based, and cell i counts as claimed when cnt > i. For example,
					// cnt 3 marks days 1 to 3.
					Grid.transform.GetChild(i).gameObject.GetComponent<AttendanceObj>().Setup(ListAttend[attendIdx].attend_id, (i + 1), (cnt > i));
                }

			
				Grid.GetComponent<UIGrid>().repositionNow = true;

				for (int i = 0; i < Grid.transform.childCount; i++)
				{                
          if (dailydata.maxday > i)
					    Grid.transform.GetChild(i).gameObject.SetActive(true);
          else
            Grid.transform.GetChild(i).gameObject.SetActive(false);
        }

			SetTitleAndRemainDay(dailydata);
			// Boards longer than 7 days use the tall frame and raised positions, while 7 or fewer
			// use the compact one.
			if (dailydata.maxday > 7) {
				Grid.transform.localPosition = new Vector3(-415f, 187f, 0f);
				title.transform.localPosition = new Vector3(0f, 305f, 0f);
				InfoLabel.transform.localPosition = new Vector3(-498f, 283f, 0f);
				CloseButton.transform.localPosition = new Vector3(499f, 302f, 0f);
				MainFrame.height = 633;
				SubFrame.height = 577;
			} else {
				Grid.transform.localPosition = new Vector3(-415f, -20f, 0f);
				title.transform.localPosition = new Vector3(0f, 100f, 0f);
				InfoLabel.transform.localPosition = new Vector3(-498f, 74f, 0f);
				CloseButton.transform.localPosition = new Vector3(499f, 96f, 0f);
				MainFrame.height = 225;
				SubFrame.height = 170;
			}
        }
    }

    void SetTitleAndRemainDay(DailyCheckLowData.DataInfo dailydata)
    {
        switch (eAttendType)
        {
            case AttendType.Normal:
                TitleLabel.text = LowDataMgr.GetLocale(101).title;
                break;
            case AttendType.New:
                TitleLabel.text = LowDataMgr.GetLocale(9501).title;
                break;
            case AttendType.Return:
                TitleLabel.text = LowDataMgr.GetLocale(9502).title;
                break;
            case AttendType.Event:
                TitleLabel.text = LowDataMgr.GetLocale(9500).title;
                break;
        }
        // The info text is the same for every attendance type.
        InfoLabel.text = LowDataMgr.GetLocale(102).desc;
    }
}
