/*
 * Shows one deck unit: its 3D model under CharRoot plus level, grade, name, property and class
 * icons, for the player's team or an opponent's. Init stores the unit id and team, and FillSlot
 * redraws from them, looking the unit up in NetData's own or target data and building the model
 * asynchronously. SelectUnitGsn remembers which unit's model was already requested so refilling
 * the same unit skips the rebuild. SetTargetUnit and SetAttriButeData mark whether the unit's
 * property wins or loses against a given target.
 */
using UnityEngine;

public class DeffenseSlot : SlotBase
{
    public Transform CharRoot;
    public UILabel LvLbl;
    public UILabel NameLbl;
    public UISprite Property;
    public UISprite GradeIcon;
    public UISprite emptySlot;
    public UISprite classIcon;

    public GameObject AttriButePanel;

    public uint unitGsn;
    /// <summary>
    /// Chooses whether FillSlot reads own or target unit data; Init keeps the previous value when
    /// given only an id.
    /// </summary>
    public TeamType curTeamType;

	public uint SelectUnitGsn;//중복 리소스 방지 변수

    public NetData.UnitData unitData;

    public string ParentPanelName = string.Empty;

    public enum TeamType
    {
        MyTeam, 
        EnermyTeam,
    }

    /// <summary>
    /// Takes the unit id as a boxed uint and optionally a TeamType; an enemy id with no target data
    /// in NetData becomes 0 so the slot shows empty.
    /// </summary>
    public override void Init(params object[] _baseData)
    {
		if(_baseData.Length == 1)
		{
			unitGsn = (uint)_baseData[0];
		}
		else
		{
			unitGsn = (uint)_baseData[0];
			curTeamType = (TeamType)_baseData[1];
		}
		if(curTeamType == TeamType.EnermyTeam && unitGsn != 0 && Immortal<NetData>.instance.GetTargetUnitData(unitGsn) == null)
		{
			Debug.Log("상대의 덱이 비어있음(서버에서 잘못넘어온 데이터) "+unitGsn);
			unitGsn = 0;
		}

		// A zero id clears unitData, which makes SetTargetUnit hide the attribute panel.
		if(unitGsn == 0)
		{
			unitData = null;
		}

		// base.Init receives the original arguments, not the adjusted id.
		base.Init(_baseData);
    }


    public override void FillSlot()
    {
        base.FillSlot();

        if (null != emptySlot)
        {
            // The empty frame stays visible until a placed model is shown.
            emptySlot.gameObject.SetActive(true);
        }

        // Children are counted once up front; DestroyImmediate removes a child at once, so
        // destroying child 0 that many times clears every model.
        int childCount = this.CharRoot.childCount;
		if(unitGsn == 0)
		{			
            // An empty slot hides its info widgets; NameLbl, classIcon and AttriButePanel are
            // optional and checked for null.
            Property.gameObject.SetActive(false);
            GradeIcon.gameObject.SetActive(false);
            LvLbl.gameObject.SetActive(false);

            if (NameLbl != null)
            {
                NameLbl.gameObject.SetActive(false);
            }
            

            if (classIcon != null)
            {
                classIcon.gameObject.SetActive(false);
            }

            if (AttriButePanel != null)
            {
                AttriButePanel.SetActive(false);
            }

            int length;
            for (length = 0; length < childCount; length++)
            {
                DestroyImmediate(CharRoot.GetChild(0).gameObject);
            }

            // Forgets the built unit so a later fill with any unit rebuilds its model.
            SelectUnitGsn = 0;
			return;
		}
	

		Property.gameObject.SetActive(true);
		GradeIcon.gameObject.SetActive(true);
		LvLbl.gameObject.SetActive(true);	

        if (NameLbl != null)
        {
            NameLbl.gameObject.SetActive(true);
        }        
          
        if (classIcon != null)
        {
            classIcon.gameObject.SetActive(true);
        }
       

        // This unit's model was already requested; only the empty frame is hidden, and only when a
        // model child is actually present.
        if (SelectUnitGsn == unitGsn)
        {
            if (null != emptySlot && CharRoot.childCount > 0)
            {
                emptySlot.gameObject.SetActive(false);
            }
            return;
        }

        for (int  i = 0; i < childCount; i ++)
        {            
            DestroyImmediate(CharRoot.GetChild(0).gameObject);
        }

		NetData netData = Immortal<NetData>.instance;
		// Own units come from the player's data and enemy units from the target data, matching the
		// check in Init.
		if(curTeamType == TeamType.MyTeam)
		{
			unitData = netData.GetUnitData(unitGsn);
		}
		else
		{
			unitData = netData.GetTargetUnitData(unitGsn);
		}
		

		if(unitData != null)
		{
			// Set before the model load starts, so refilling the same unit while it loads takes
			// the early return above.
			SelectUnitGsn = unitGsn;
			UnitLowData.DataInfo unitdata = LowDataMgr.GetUnitData(unitData.pc_id);

            UIHelper.ChangeGradeSprite(GradeIcon, unitData.star_grade, 1, unitData.pc_awaken_type, (byte)unitData.pc_transcend_grade);
            GradeIcon.MakePixelPerfect();

            // The level is computed from star grade, experience and transcend grade.
            LvLbl.text = "Lv." + DataManager.GetUnitLevel(unitData.star_grade, unitData.pc_exp, unitData.pc_transcend_grade).ToString();
			Property.spriteName = unitdata.propertyIcon;

            if (classIcon != null)
            {
                classIcon.spriteName = MathHelper.ClassimgToSring(unitdata.profession);
            }
           

			UnitLowData.GradeInfo gradedata = LowDataMgr.GetUnitGradeData(unitData.pc_id,unitData.star_grade, unitData.pc_awaken_type);
			ResourceLowData.UnitInfo data = LowDataMgr.GetUnitResourceData(gradedata.resource);
            if (NameLbl != null)
            {
                NameLbl.text = LowDataMgr.GetLocale(gradedata.stringId).title;
            }

			// Builds the model at 100 times the resource's resultSize, e.g. 1.2 gives 120, and
			// calls back with it or with null; the last argument is ALLY for own units and ENERMEY
			// otherwise.
			UIHelper.CreateAndPlacementUnit(unitGsn,CharRoot,100f*data.resultSize,delegate(GameObject trn){

				// A failed load shows a popup whose confirm sends the game back to login.
				if(trn == null)
				{
					Immortal<UIMgr>.instance.OpenPopup("네트워크 상태가 원할하지 않습니다.\n게임을 재접속합니다.",delegate{
				
						Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
					
					},false);
					
					return;				
				}

				// Destroys every child but the last, so only the most recently placed model
				// remains; it is then lifted 22 units.
				for (int i = CharRoot.childCount-2; i >= 0; i --)
				{
					DestroyImmediate(CharRoot.GetChild(i).gameObject);
				}
				trn.transform.localPosition += Vector3.up *22;

				
				UIBasePanel basepanel = null;

                // The owning panel is named explicitly, or found by probing five known panels in
                // order until one is active; if none is active, the last one found stays in
                // basepanel even though inactive.
                if (ParentPanelName != string.Empty)
                {
                    if (UIMgr.GetUI( ParentPanelName ) != null)
                        basepanel = UIMgr.GetUI(ParentPanelName).GetComponent<UIBasePanel>();
                }
                else
                {
                    if (UIMgr.GetUI("Deffense/DeffenseDeckPanel") != null)
                        basepanel = UIMgr.GetUI("Deffense/DeffenseDeckPanel").GetComponent<UIBasePanel>();

                    if (basepanel == null || basepanel.gameObject.activeSelf == false)
                    {
                        if (UIMgr.GetUI("Pvp/PvpDeckSettingPanel") != null)
                            basepanel = UIMgr.GetUI("Pvp/PvpDeckSettingPanel").GetComponent<UIBasePanel>();
                    }

                    if (basepanel == null || basepanel.gameObject.activeSelf == false)
                    {
                        if (UIMgr.GetUI("Sparring/SparringPanel") != null)
                        {
                            basepanel = UIMgr.GetUI("Sparring/SparringPanel").GetComponent<UIBasePanel>();
                        }
                    }

                    if (basepanel == null || basepanel.gameObject.activeSelf == false)
                    {
                        if (UIMgr.GetUI("Sparring/SparringResultPanel") != null)
                        {
                            basepanel = UIMgr.GetUI("Sparring/SparringResultPanel").GetComponent<UIBasePanel>();
                        }
                    }

                    if (basepanel == null || basepanel.gameObject.activeSelf == false)
                    {
                        if (UIMgr.GetUI("Arena/ArenaDeckSettingPanel") != null)
                            basepanel = UIMgr.GetUI("Arena/ArenaDeckSettingPanel").GetComponent<UIBasePanel>();
                    }
                }

				// The model goes to the panel's open event when there is one; otherwise the rim
				// shader color is set on its skinned meshes directly.
				if(basepanel != null && basepanel._UiOpenEvent != null)
				{
					basepanel._UiOpenEvent.AddUnits(trn);
				}				
				else
				{
					UIHelper.SetRimShaderColor(trn.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true));
				}
                
                
                if (null != emptySlot)
                {
                    emptySlot.gameObject.SetActive(false);
                }

			},curTeamType == TeamType.MyTeam?eTeamType.ALLY:eTeamType.ENERMEY);

		}

    }

    /// <summary>
    /// Shows the attribute panel only when the slot holds a unit and targetid is non-zero; targetid
    /// is looked up as a unit table id, while this unit uses its pc_id.
    /// </summary>
    public void SetTargetUnit(uint targetid)
    {
        if( AttriButePanel == null || unitData == null )
        {
            if (AttriButePanel != null)
                AttriButePanel.gameObject.SetActive(false);
            return;
        }

        AttriButePanel.gameObject.SetActive(targetid != 0 && unitGsn != 0);
        
        if (unitGsn == 0 || targetid == 0) return;

        UnitLowData.DataInfo data1 = LowDataMgr.GetUnitData(unitData.pc_id);

        if (data1 == null) return;

        UnitLowData.DataInfo data2 = LowDataMgr.GetUnitData(targetid);

        if (data2 == null) return;

        SetAttriButeData(AttriButePanel.transform, data2.property, data1.property);
    }

    /// <summary>
    /// When GetWinAttriBute holds for target then own property, the arrow stands upright in the win
    /// color with text 1723; when GetLoseAttriBute holds, it is turned 180 degrees in the lose
    /// color with text 1724; otherwise the panel is hidden even if isEnable is true. The win check
    /// runs first.
    /// </summary>
    public static void SetAttriButeData(Transform AttriButePanel, byte targetproperty, byte myproperty, bool isEnable = true)
    {
        UISprite spr = null;
        UILabel lbl = null;

        AttriButePanel.gameObject.SetActive(isEnable);

        if (GK_DamageCalculator.GetWinAttriBute((eUnitProperty)targetproperty, (eUnitProperty)myproperty))
        {
            spr = AttriButePanel.FindChild("Sprite").GetComponent<UISprite>();
            lbl = AttriButePanel.FindChild("Label").GetComponent<UILabel>();

            // Rotation and scale are set on every call because the same panel may still carry the
            // 180 degree turn from an earlier lose result.
            spr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            spr.transform.localScale = Vector3.one;

            spr.color = DamageUI.WinAttriButeColor;
            lbl.color = DamageUI.WinAttriButeColor;

            lbl.text = LowDataMgr.GetLocale(1723).title;
        }
        else if (GK_DamageCalculator.GetLoseAttriBute((eUnitProperty)targetproperty, (eUnitProperty)myproperty))
        {
            spr = AttriButePanel.FindChild("Sprite").GetComponent<UISprite>();
            lbl = AttriButePanel.FindChild("Label").GetComponent<UILabel>();

            spr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            spr.transform.localScale = Vector3.one;

            spr.color = DamageUI.LoseAttriButeColor;
            lbl.color = DamageUI.LoseAttriButeColor;

            lbl.text = LowDataMgr.GetLocale(1724).title;
        }
        else
        {
            AttriButePanel.gameObject.SetActive(false);
        }
    }
}
