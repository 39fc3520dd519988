/*
 * Shows the result popup after a mine battle and offers ways out to the next scene step, the map
 * or the mine. Init caches every child transform once, wires the buttons and fills the fixed
 * labels. LateInit must follow Init, because it reads those cached transforms and takes the win
 * flag from parameters[0]. For each of up to three quarry deck units, LateInit fills a slot and
 * CreateModel spawns the unit's 3D model asynchronously. Each model plays a victory or idle
 * animation depending on the stored win flag.
 */
using UnityEngine;
/// <summary>
/// UIMgr - 광산 보상 결과 팝업
/// </summary>
public class MineRewardPanel : UIBasePanel 
{
	/// <summary>
	/// Every child transform, inactive ones included, is collected once in Init, and each lookup by
	/// element name searches this array.
	/// </summary>
	UnityEngine.Transform[] trn;

	public GameObject MineBtn;
	public GameObject ExitBtn;
	public GameObject MapBtn;
	public GameObject BackBtn;

	public UILabel TitleLbl;
	/// <summary>
	/// Set in LateInit and read again inside the asynchronous model callback, so it decides the
	/// animation each spawned unit plays.
	/// </summary>
	bool IsWin = false;

	public override void Init()
	{
        base.Init();

		trn = gameObject.GetComponentsInChildren<UnityEngine.Transform>(true);

		UIEventListener.Get(ExitBtn).onClick = ( _GameObject ) => {
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT); 
		};

		// While the content-open tutorial check returns true, the map and mine buttons are hidden.
		if(TutorialMgr.ContentOpenTutorialCheck() == true) {
			MapBtn.SetActive(false);
			MineBtn.SetActive(false);
		}

		UIEventListener.Get(MapBtn).onClick = ( _GameObject ) => {
			Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP);
		};

		UIEventListener.Get(MineBtn).onClick = ( _GameObject ) => {
			Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MINE);
		};

		UIEventListener.Get(BackBtn).onClick = ( _GameObject ) => {
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		};
		UIMgr.FindElement(trn , "TitleLbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5113).title;                     // 광산 결과
		UIMgr.FindElement(trn , "MineButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5100).title;             // 광산
		UIMgr.FindElement(trn , "MapButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5115).title;              // 맵
		UIMgr.FindElement(trn , "TownButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5114).title;             // 마을
	}

	/// <summary>
	/// Prev UI
	/// </summary>
	public override PrevReturnType Prev ()
	{		
		// The back key sends the same GO_NEXT action as the exit and back buttons.
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT); 

		return PrevReturnType.Not;
	}

    public override void LateInit()
    {
        base.LateInit();
		TitleLbl.text = LowDataMgr.GetLocale(5100).title;                                                                       // 광산

		// parameters[0] must be a bool, because a missing or non-bool first parameter throws here.
		IsWin = (bool)parameters[0];

		// A win fills the message with the floor number of the mine selected in
		// QuarrySettingPanel, and a loss uses a message without arguments.
		if (IsWin) UIMgr.FindElement(trn , "InfoLabel").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(5112).desc, QuarrySettingPanel.SelectMineInfo.floor_number);
		else UIMgr.FindElement(trn , "InfoLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5117).desc ;

		// Slots are named Slot1 to Slot3. With two deck entries, for example, Slot1 and Slot2 show
		// units and Slot3 is hidden.
		for (int i = 0; i < 3; i++) { 
			string RootName = "Slot" + (i+1);
			
			if (Immortal<NetData>.instance.QuarryDeckList.Count > i) {
				NetData.UnitData unitdata = Immortal<NetData>.instance.GetUnitData(Immortal<NetData>.instance.QuarryDeckList[i]);

				UIMgr.FindElement(trn, RootName).SetActive(true);
				CreateModel(unitdata, RootName, UIMgr.FindElement(trn, RootName).transform);
				
			}
			else UIMgr.FindElement(trn , RootName).SetActive(false);
		}
		

    }

	private void CreateModel(NetData.UnitData unitdata, string RootName, Transform ModelParent)
	{
		// The level is derived from star grade, experience and transcend grade together rather
		// than read from the unit record.
		UIMgr.FindElement(trn, RootName, "LvLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetUnitLevel(unitdata.star_grade, unitdata.pc_exp, unitdata.pc_transcend_grade);
		
		UIHelper.ChangeGradeSprite(UIMgr.FindElement(trn, RootName, "GradeIcon").GetComponent<UISprite>(), unitdata.star_grade, 1.0f, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);
		
		UIMgr.FindElement(trn, RootName, "classIcon").GetComponent<UISprite>().spriteName = MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(unitdata.pc_id).profession);
		
		// A slot reused on a later open still holds the model spawned last time, whose name
		// contains (Clone). The first such child is destroyed immediately so it is gone before the
		// new model is attached.
		Transform[] transforms = ModelParent.GetComponentsInChildren<Transform>(true);
		for (int m = 0; m < transforms.Length; m++)
		{
			if (transforms[m].name.Contains("(Clone)"))
			{
				Object.DestroyImmediate(transforms[m].gameObject);
				break;
			}
		}
		UIMgr.FindElement(trn, RootName, "PropertyIcon").GetComponent<UISprite>().spriteName = MathHelper.PropertiToString(LowDataMgr.GetUnitData(unitdata.pc_id).property);
		
		// The model arrives through a callback. A null object means spawning failed, and the
		// popup's action then sends the game back to login.
		UIHelper.CreateAndPlacementUnit(unitdata.pc_gsn, ModelParent, 0.0f, delegate(GameObject go)
		{
			if (go == null)
			{
				Immortal<UIMgr>.instance.OpenPopup("네트워크 상태가 원할하지 않습니다.\n게임을 재접속합니다.", delegate()
				{
					Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
				}, false);
			}
			else
			{
				// The spawned model is scaled by 160, raised 30 units inside the slot, and moved
				// with its children to layer 8.
				go.transform.localScale = new Vector3(160f, 160f, 160f);
				go.transform.localPosition = new Vector3(0f, 30f, 0f);
				NGUITools.SetChildLayer(go.transform, 8);
				ResourceLowData.UnitInfo unitResourceData = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(unitdata.pc_id, 0).resource);
				
				// On a win, a coroutine is started with both the victory and idle animation names.
				// On a loss, the model cross-fades straight to idle.
				if (IsWin == true) StartCoroutine(Unit.VictoryAniUpdate(go, LowDataMgr.GetAniResourceData(unitResourceData.aniVictory).aniName, LowDataMgr.GetAniResourceData(unitResourceData.aniIdle01).aniName));
				else go.animation.CrossFade(LowDataMgr.GetAniResourceData(unitResourceData.aniIdle01).aniName);
				
				UIHelper.SetRimShaderColor(go.GetComponentsInChildren<SkinnedMeshRenderer>(true));
			}
            
        });
	}
}
