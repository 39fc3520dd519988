/*
 * Drives the in-match HUD for a team PVP game. LateInit, which needs the current game info to be a
 * TeamPvpGameInfo, copies both sides' units into lists. It then fills up to five slots per side
 * with icon, grade, name, class, level and a buff panel, hiding slots that have no unit. Update
 * reads those lists every frame to move the HP sliders and dim dead units, and refreshes the spawn
 * timer text every 0.2 seconds. Clicking one of the player's own slots points the camera at that
 * unit, and the back key or pausing the app opens the pause panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic;

public class TeamPvpHudPanel : UIBasePanel
{
	public GameObject PauseButton;
	public GameObject ChattingButton;

	public GameObject[] MyUnitSlot;
	public GameObject[] TargetUnitSlot;

	/// <summary>
	/// Five entries each, one per slot; LateInit fills an entry only for a slot that has a unit,
	/// and Update indexes them by the same position as the unit lists.
	/// </summary>
	UISlider[] MyUnitHpSlider = new UISlider[5];
	UISlider[] TargetUnitHpSlider = new UISlider[5];

	public UILabel StartTimeLbl;
	public UILabel TimeInfoLbl;
	public UILabel myNameLbl;
	public UILabel targetNameLbl;

	private TeamPvpGameInfo gameInfo;
	private List<Unit> MyUnitList = new List<Unit>();
	private List<Unit> TargetUnitList = new List<Unit>();

	/// <summary>
	/// Seconds left before the timer labels are next refreshed.
	/// </summary>
	private float timeUpdateDelay = 0.2f;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(PauseButton).onClick = (GameObject sender) =>
		{
			OnClickPause();
		};

		UIEventListener.Get(ChattingButton).onClick = (GameObject obj) =>
		{
			UIMgr.Open("Chatting/ChattingPanel");
		};

	}

	public override void LateInit()
	{
		base.LateInit();

		gameInfo = G_GameInfo.GameInfo as TeamPvpGameInfo;

		StartTimeLbl.text = "0";

		PlayerController myController = gameInfo.GetPlayerController();
		PlayerController targetController = gameInfo.GetEnemyPlayerController();

		for (int i =0 ; i < myController.Units.Count ; i++)
		{
			MyUnitList.Add(myController.Units[i] as Unit);
		}


		for (int i = 0 ; i < targetController.Units.Count ; i++)
		{
			TargetUnitList.Add(targetController.Units[i] as Unit);
		}

		// Slot i shows unit i; own units are always read as Pc, so this side assumes player units
		// only.
		for (int i = 0 ; i < 5 ; i ++)
		{
			if (MyUnitList.Count > i)
			{
				uint myUnitLowId = (MyUnitList[i] as Pc).syncData.LowID;
				byte myUnitGrade = (MyUnitList[i] as Pc).syncData.Grade;
				byte myAwakenType = (byte)(MyUnitList[i] as Pc).syncData.AwakenType;
				byte myTranscend = (MyUnitList[i] as Pc).syncData.Transcend;

				UnitLowData.GradeInfo myInfo = LowDataMgr.GetUnitGradeInfo(myUnitLowId);
				Immortal<AtlasMgr>.instance.SetUnitTex(UIBasePanel.Find<UISprite>(MyUnitSlot[i].transform, "Icon"), LowDataMgr.GetUnitResourceData(myInfo.resource).icon);
				UIHelper.ChangeGradeSprite(UIBasePanel.Find<UISprite>(MyUnitSlot[i].transform, "StarSprite"), myUnitGrade, 0.6f, myAwakenType, myTranscend);
				UIBasePanel.Find<UILabel>(MyUnitSlot[i].transform, "NameLabel").text = LowDataMgr.GetLocale(myInfo.stringId).title;
				MyUnitHpSlider[i] = UIBasePanel.Find<UISlider>(MyUnitSlot[i].transform, "HpSlider");
				MyUnitSlot[i].transform.FindChild("classIcon").GetComponent<UISprite>().spriteName
					= MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(myUnitLowId).profession);

				uint unitLevel = DataManager.GetUnitLevel(myUnitGrade, (MyUnitList[i] as Pc).syncData.Exp,(MyUnitList[i] as Pc).syncData.Transcend);

				// A unit at its grade's maxLevel shows "Max" instead of the number.
				if ((MyUnitList[i] as Pc).comData.gradeInfo.maxLevel == unitLevel)
				{
					MyUnitSlot[i].transform.FindChild("LvLabel").GetComponent<UILabel>().text = "Max";
				}
				else
				{
					MyUnitSlot[i].transform.FindChild("LvLabel").GetComponent<UILabel>().text = unitLevel.ToString();
				}

				// Buff panels are spaced 100 apart, to the right of -35 for own units (slot 2 sits
				// at 165) and to the left for the target side (slot 2 sits at -235).
				BuffListPanel.CreatePanel(MyUnitList[i],MyUnitSlot[i].transform.parent,new Vector3((float)(-35 + i * 100),-70f,0f),new Vector3(0.3f,0.3f,0.3f),false,4,4);

				// Only own slots get a click handler, which SetCameraTarget maps back to a unit by
				// the slot's name.
				UIEventListener.Get(MyUnitSlot[i]).onClick = SetCameraTarget;
			}
			else
			{
				MyUnitSlot[i].SetActive(false);
			}
		}

		for(int i =0 ; i < 5 ; i ++)
		{
			if (TargetUnitList.Count > i)
			{
				uint targetUnitLowId  = 0;
				byte targetUnitGrade = 0;
				byte targetAwakenType = 0;
				byte targetTranscend = 0;

				// Target units may be Npc; those read their grade from the enemy info, keep awaken
				// type and transcend at 0, and get no level text.
				if (TargetUnitList[i].UnitType == UnitType.Unit)
				{
					targetUnitLowId = (TargetUnitList[i] as Pc).syncData.LowID;
					targetUnitGrade = (TargetUnitList[i] as Pc).syncData.Grade;
					targetAwakenType = (byte)(TargetUnitList[i] as Pc).syncData.AwakenType;
					targetTranscend = (TargetUnitList[i] as Pc).syncData.Transcend;
				}
				else 
				{
					targetUnitLowId = (TargetUnitList[i] as Npc).NpcLowID;
					targetUnitGrade = (TargetUnitList[i] as Npc).enemyInfo.grade;
				}


				UnitLowData.GradeInfo targetInfo = LowDataMgr.GetUnitGradeInfo(targetUnitLowId);
				Immortal<AtlasMgr>.instance.SetUnitTex(UIBasePanel.Find<UISprite>(TargetUnitSlot[i].transform, "Icon"), LowDataMgr.GetUnitResourceData(targetInfo.resource).icon);
				UIHelper.ChangeGradeSprite(UIBasePanel.Find<UISprite>(TargetUnitSlot[i].transform, "StarSprite"), targetUnitGrade, 0.6f,targetAwakenType,targetTranscend);
				UIBasePanel.Find<UILabel>(TargetUnitSlot[i].transform, "NameLabel").text = LowDataMgr.GetLocale(targetInfo.stringId).title;
				TargetUnitHpSlider[i] = UIBasePanel.Find<UISlider>(TargetUnitSlot[i].transform, "HpSlider");
				TargetUnitSlot[i].transform.FindChild("classIcon").GetComponent<UISprite>().spriteName
					= MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(targetUnitLowId).profession);

				if (TargetUnitList[i].UnitType == UnitType.Unit)
				{
					uint unitLevel = DataManager.GetUnitLevel(targetUnitGrade, (TargetUnitList[i] as Pc).syncData.Exp,
						(TargetUnitList[i] as Pc).syncData.Transcend);

					if ((TargetUnitList[i] as Pc).comData.gradeInfo.maxLevel == unitLevel)
					{
						TargetUnitSlot[i].transform.FindChild("LvLabel").GetComponent<UILabel>().text = "Max";
					}
					else
					{
						TargetUnitSlot[i].transform.FindChild("LvLabel").GetComponent<UILabel>().text = unitLevel.ToString();
					}
				}

				BuffListPanel.CreatePanel(TargetUnitList[i],TargetUnitSlot[i].transform.parent,new Vector3((float)(-35 - i * 100),-70f,0f),new Vector3(0.3f,0.3f,0.3f),true,4,4);
			}
			else
			{
				TargetUnitSlot[i].SetActive(false);
			}
		}

		myNameLbl.text = Immortal<NetData>.instance.Nickname;
		targetNameLbl.text = Immortal<NetData>.instance.arenaTargetInfo.target_nickname;

	}

	void Update()
	{
		for (int i = 0 ; i < MyUnitList.Count ; i++)
		{
			if (MyUnitList[i] == null)
			{
				continue;
			}
			// The HP share is clamped to 0..1, so 30 of 120 HP gives 0.25; at 0 HP or below, the
			// slot's blind sprite is shown.
			MyUnitHpSlider[i].value = Mathf.Clamp01((float)MyUnitList[i].CharInfo.Hp / (float)MyUnitList[i].CharInfo.MaxHp);

			if (MyUnitList[i].CharInfo.Hp <= 0)
			{
				MyUnitSlot[i].transform.FindChild("blindSprite").gameObject.SetActive(true);
			}
			else
			{
				MyUnitSlot[i].transform.FindChild("blindSprite").gameObject.SetActive(false);
			}
		}

		for(int i = 0 ; i < TargetUnitList.Count ; i ++)
		{
			if (TargetUnitList[i] == null)
			{
				continue;
			}
			TargetUnitHpSlider[i].value = Mathf.Clamp01((float)TargetUnitList[i].CharInfo.Hp / (float)TargetUnitList[i].CharInfo.MaxHp);

			if (TargetUnitList[i].CharInfo.Hp <= 0)
			{
				TargetUnitSlot[i].transform.FindChild("blindSprite").gameObject.SetActive(true);
			}
			else
			{
				TargetUnitSlot[i].transform.FindChild("blindSprite").gameObject.SetActive(false);
			}
		}

		// The delay is reset to a full 0.2 rather than carrying over the overshoot.
		timeUpdateDelay -= Time.deltaTime;

		if (timeUpdateDelay <= 0)
		{
			timeUpdateDelay = 0.2f;
		
			TimeInfoLbl.text = gameInfo.SpawnLive ? "다음 소환 : " : "남은 시간 : ";
			// The int cast drops the fraction, so 12.9 seconds shows as 12.
			StartTimeLbl.text = ((int)gameInfo.NextSpawnTime).ToString();
		}
	}

	void SetCameraTarget(GameObject obj)
	{
		Unit tempUnit = null;

		// Slot objects are named Unit followed by a number starting at 1, so "Unit3" maps to index
		// 2; a name whose remainder is not a number makes int.Parse throw.
		int unitNum = int.Parse(obj.name.Replace("Unit",string.Empty)) - 1;

		tempUnit = MyUnitList[unitNum];

		// A null unit leaves the camera where it is.
		if (tempUnit == null || tempUnit.gameObject == null)
		{
			return;
		}

		Immortal<CameraManager>.instance.Follow(tempUnit.transform, false);
	}

	public void DeleteUnit(Unit unit)
	{
		if (Immortal<CameraManager>.instance.RtsCamera == null)
		{
			return;
		}
	}

	#region HandleEvent
	public override PrevReturnType Prev()
	{
		OnClickPause();

		return PrevReturnType.Not;
	}

	/// <summary>
	/// Unity calls this when the app is paused or resumed; only pausing opens the pause panel.
	/// </summary>
	private void OnApplicationPause(bool bPause)
	{
		if (bPause == true)
			OnClickPause();
	}

	private void OnClickPause()
	{
		InGamePausePanel pause = UIMgr.Open("InGame/InGamePausePanel", G_GameInfo.GameMode).GetComponent<InGamePausePanel>();

		// EventDelegate.Set replaces whatever was on onClose with this single empty delegate.
		EventDelegate.Set(pause.onClose, delegate()
		                  {
		});
	}

	#endregion
}
