/*
 * Shows a HUD for a PVP match. LateInit copies the player's and the enemy's units from the current
 * game info and fills up to four slots per side with icon, grade stars, name, level, class icon
 * and a buff list, hiding unused slots. Update then refreshes each filled slot's HP slider every
 * frame and the remaining-time label every 0.2 seconds. Clicking one of the player's slots makes
 * the camera follow that unit and marks the slot as selected, and DeleteUnit moves the camera on
 * when the followed unit is removed. The pause button, back input and app pause all open the pause
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuarryHudPanel : UIBasePanel
{
	public GameObject PauseButton;
	public GameObject[] MyUnitSlot;
	public GameObject[] TargetUnitSlot;
	public UILabel StartTimeLbl;
	
	/// <summary>
	/// Filled by LateInit; index i matches MyUnitList[i] and MyUnitSlot[i], and Update relies on
	/// LateInit having filled it first.
	/// </summary>
	private UISlider[] MyUnitHpSlider = new UISlider[4];
	private UISlider[] TargetUnitHpSlider = new UISlider[4];
	private PVPGameInfo gameInfo;

	private List<Unit> MyUnitList = new List<Unit>();
	private List<Unit> TargetUnitList = new List<Unit>();


	/// <summary>
	/// At most one slot has its selectSprite shown, and this field remembers which one, so it can
	/// be turned off when another slot is chosen.
	/// </summary>
	private GameObject SelectUnitSlot; // 현재 타겟으로 삼고 있는 유닛 슬롯

	private const float UpdateDelay = 0.2f;
	/// <summary>
	/// Counts down from 0.2 seconds, so the time label is rewritten about five times a second
	/// rather than every frame.
	/// </summary>
	private float timeUpdateDelay = UpdateDelay;
	
	
	
	static EventDelegate.Callback clt;
	
	
	public override void Init()
	{
		base.Init();

		UIEventListener.Get(PauseButton).onClick = (sender)=>OnClickPause();
	}

	public override void LateInit()
	{
		base.LateInit();
		
		gameInfo = G_GameInfo.GameInfo as PVPGameInfo;

		StartTimeLbl.text = "0";

		PlayerController mypc = gameInfo.GetPlayerController();
		PlayerController targetpc = gameInfo.GetEnemyPlayerController();

		// Index i in these lists is the slot index i used by every other method here.
		for(int i = 0; i < mypc.Units.Count; i++)
		{
			MyUnitList.Add(mypc.Units[i]);
		}

		for(int i = 0; i < targetpc.Units.Count; i++)
		{
			TargetUnitList.Add(targetpc.Units[i]);
		}

		// Only the first four units get a slot; with two units, slots 0 and 1 are filled and slots
		// 2 and 3 are deactivated.
		for(int i = 0; i < 4; i++)
		{
			if(MyUnitList.Count > i)
			{
				// Every player unit is read as a Pc here, while the enemy loop below checks
				// UnitType first.
				uint lowID = (MyUnitList[i] as Pc).syncData.LowID;
				byte grade = (MyUnitList[i] as Pc).syncData.Grade;
				byte awakenType = (byte)(MyUnitList[i] as Pc).syncData.AwakenType;
				byte transcendence = (MyUnitList[i] as Pc).syncData.Transcend;
				UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(lowID, 0);

				// Icon Sprite
				Immortal<AtlasMgr>.instance.SetUnitTex(UIBasePanel.Find<UISprite>(MyUnitSlot[i].transform, "Icon"), LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon);

				UIHelper.ChangeGradeSprite(UIBasePanel.Find<UISprite>(MyUnitSlot[i].transform, "StarSprite"), grade, 0.6f, awakenType, transcendence);

				UIBasePanel.Find<UILabel>(MyUnitSlot[i].transform, "NameLabel").text = LowDataMgr.GetLocale(gradeInfo.stringId).title;

				UIBasePanel.Find<UISprite>(MyUnitSlot[i].transform, "selectSprite").gameObject.SetActive(false);

				// 레벨 지정
				uint level = DataManager.GetUnitLevel(grade, (MyUnitList[i] as Pc).syncData.Exp, (MyUnitList[i] as Pc).syncData.Transcend);

				// Shows "Max" when the level computed from grade, exp and transcendence equals the
				// grade's max level.
				if ((MyUnitList[i] as Pc).comData.gradeInfo.maxLevel == level)
					UIBasePanel.Find<UILabel>(MyUnitSlot[i].transform, "LvLbl").text = "Max";
				else
					UIBasePanel.Find<UILabel>(MyUnitSlot[i].transform, "LvLbl").text = level.ToString();
				
				MyUnitHpSlider[i] = UIBasePanel.Find<UISlider>(MyUnitSlot[i].transform, "HpSlider");
				
                MyUnitSlot[i].transform.FindChild("classIcon").GetComponent<UISprite>().spriteName = MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(lowID).profession);
				
				// Buff panels go under the slot's parent, 100 units apart by index: slot 0 at x
				// -30, slot 3 at x 270.
				BuffListPanel.CreatePanel(MyUnitList[i]	, MyUnitSlot[i].transform.parent, new Vector3(-30 + i*100,-70,0), new Vector3(0.3f,0.3f,0.3f), false, 4, 5);

				// Only the player's slots get a click handler, so enemy slots never move the
				// camera.
				UIEventListener.Get(MyUnitSlot[i]).onClick = SetCameraTarget;
			}
			else
			{
				MyUnitSlot[i].SetActive(false);
			}
		}

		for(int i = 0; i < 4; i++)
		{
			if(TargetUnitList.Count > i)
			{
				// 몬스터 정보

				uint lowID = 0;
				byte grade = 0;
				byte awakenType = 0;
				byte transcendence = 0;

				// An enemy can be a player character or an NPC; for an NPC, awaken type and
				// transcendence stay 0.
				if(TargetUnitList[i].UnitType == UnitType.Unit)
				{
					lowID = (TargetUnitList[i] as Pc).syncData.LowID;
					grade = (TargetUnitList[i] as Pc).syncData.Grade;
					awakenType = (byte)(TargetUnitList[i] as Pc).syncData.AwakenType;
					transcendence = (TargetUnitList[i] as Pc).syncData.Transcend;
				}
				else
				{
					lowID = (TargetUnitList[i] as Npc).NpcLowID;
					grade = (TargetUnitList[i] as Npc).enemyInfo.grade;
				}




				UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(lowID, 0);

				// Icon Sprite
				Immortal<AtlasMgr>.instance.SetUnitTex(UIBasePanel.Find<UISprite>(TargetUnitSlot[i].transform, "Icon"), LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon);

				UIHelper.ChangeGradeSprite(UIBasePanel.Find<UISprite>(TargetUnitSlot[i].transform, "StarSprite"), grade, 0.6f, awakenType, transcendence);

				UIBasePanel.Find<UILabel>(TargetUnitSlot[i].transform, "NameLabel").text = LowDataMgr.GetLocale(gradeInfo.stringId).title;

				// 레벨 지정
				if(TargetUnitList[i].UnitType == UnitType.Unit)
				{
					uint level = DataManager.GetUnitLevel(grade, (TargetUnitList[i] as Pc).syncData.Exp, (TargetUnitList[i] as Pc).syncData.Transcend);

					if ((TargetUnitList[i] as Pc).comData.gradeInfo.maxLevel == level)
						TargetUnitSlot[i].transform.FindChild("LvLbl").GetComponent<UILabel>().text = "Max";
					else
						TargetUnitSlot[i].transform.FindChild("LvLbl").GetComponent<UILabel>().text = level.ToString();
				}

				
				TargetUnitHpSlider[i] = UIBasePanel.Find<UISlider>(TargetUnitSlot[i].transform, "HpSlider");
				
				TargetUnitSlot[i].transform.FindChild("classIcon").GetComponent<UISprite>().spriteName = MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(lowID).profession);

				BuffListPanel.CreatePanel(TargetUnitList[i]	, TargetUnitSlot[i].transform.parent, new Vector3(-30 + i*100,-70,0), new Vector3(0.3f,0.3f,0.3f), true, 4, 5);
			}
			else
			{
				TargetUnitSlot[i].SetActive(false);
			}
		}
	}
	
	void Update()
	{
		for (int i=0; i<MyUnitList.Count; ++i)
		{
			if (MyUnitList[i] == null)
				continue;

			// The ratio is clamped to 0..1; Hp 150 of MaxHp 200 gives 0.75.
			MyUnitHpSlider[i].value = Mathf.Clamp01((float)MyUnitList[i].CharInfo.Hp / (float)MyUnitList[i].CharInfo.MaxHp);
		}
		
		for (int i=0; i<TargetUnitList.Count; ++i)
		{
			if (TargetUnitList[i] == null)
				continue;
			
			TargetUnitHpSlider[i].value = Mathf.Clamp01((float)TargetUnitList[i].CharInfo.Hp / (float)TargetUnitList[i].CharInfo.MaxHp);
		}


		timeUpdateDelay -= Time.deltaTime;

		if(timeUpdateDelay <= 0)
		{
			timeUpdateDelay = UpdateDelay;

            // LimitTime is truncated to a whole number, so 59.8 shows as 59.
            StartTimeLbl.text = ((int)gameInfo.LimitTime).ToString();
		}
	}

	void SetCameraTarget(GameObject obj)
	{
		Unit TargetUnit = null;

		// The slot index comes from the object's name: "Unit3" gives 2, so slot names must follow
		// MyUnitSlot's order.
		int index = int.Parse(obj.name.Replace("Unit", string.Empty)) - 1;

		TargetUnit = MyUnitList[index];

		if(TargetUnit == null || TargetUnit.gameObject == null)
			return;

		Immortal<CameraManager>.instance.Follow(TargetUnit.transform, false);

		// Clear the previous slot's highlight before marking the new one.
		if(SelectUnitSlot != null)
			SelectUnitSlot.transform.FindChild("selectSprite").gameObject.SetActive(false);

		SelectUnitSlot = obj;
		SelectUnitSlot.transform.FindChild("selectSprite").gameObject.SetActive(true);
	}

	/// <summary>
	/// 카메라가 보고 있는 유닛이 삭제 됬다면 처리함
	/// </summary>
	/// <param name="unit">삭제한 유닛</param>
	public void DeleteUnit(Unit unit)
	{
		if(Immortal<CameraManager>.instance.RtsCamera == null)
			return;

		// Acts only when the removed unit is the camera's current follow target.
		if(Immortal<CameraManager>.instance.RtsCamera._followTarget == unit.transform)
		{
			for(int i = 0; i < MyUnitList.Count; i++)
			{
				// Picks the first non-null unit that is not dead; if none is found, the camera and
				// the selection stay as they are.
				if(MyUnitList[i] == null || MyUnitList[i].IsDie == true)
					continue;

				Immortal<CameraManager>.instance.Follow(MyUnitList[i].transform, false);

				if(SelectUnitSlot != null)
					SelectUnitSlot.transform.FindChild("selectSprite").gameObject.SetActive(false);

				SelectUnitSlot = MyUnitSlot[i].gameObject;
				SelectUnitSlot.transform.FindChild("selectSprite").gameObject.SetActive(true);

				break;
			}
		}
	}

	/// <summary>
	/// Back input opens the pause panel and returns Not.
	/// </summary>
	public override PrevReturnType	Prev()
	{
		OnClickPause();
		return PrevReturnType.Not;
	}

	void OnApplicationPause(bool bPause)
	{
		// Unity passes true when the app goes to the background, which opens the pause panel.
		if(bPause)
			OnClickPause();
	}

	void OnClickPause()
	{
		GameObject obj = UIMgr.Open("InGame/InGamePausePanel", G_GameInfo.GameMode);
		var script = obj.GetComponent<InGamePausePanel>() as InGamePausePanel;
		// EventDelegate.Set replaces the panel's onClose list with a single empty callback.
		EventDelegate.Set (script.onClose, delegate() {
		});
	}
}
