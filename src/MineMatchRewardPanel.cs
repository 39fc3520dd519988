/*
 * Result screen after a mine raid, driven by a bool success flag in parameters[0]. On success, it
 * fills four loot labels from the stored loot info and spawns two effects on each slot; otherwise
 * it hides the loot slots and shows the failure label. It then shows up to three deck units as
 * animated models and the remaining mine ticket count. Next returns to mine PvP; Exit, Back and
 * the back key all go to the next scene action.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineMatchRewardPanel : UIBasePanel
{
    public GameObject[] itemSlotList;

    public UILabel FailLbl;
    public UILabel TitleLbl;
    public UILabel TicketLbl;    
    public GameObject NextBtn;
    public GameObject ExitBtn;
    public GameObject BackBtn;

    Transform[] trn;
    bool isSuccess;

    List<Transform> Effects = new List<Transform>();

    public override void Init()
    {
        base.Init();
        // All child transforms, inactive ones included, are cached once so later name lookups can
        // reach hidden elements.
        trn = gameObject.GetComponentsInChildren<Transform>(true);

        UIEventListener.Get(NextBtn).onClick = delegate(GameObject go)
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MINE_PVP);
        };

        UIEventListener.Get(ExitBtn).onClick = delegate(GameObject go)
        {
            Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        };

        UIEventListener.Get(BackBtn).onClick = delegate(GameObject go)
        {
            Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        };

        TitleLbl.text = LowDataMgr.GetLocale(5113).title;
    }

    public override PrevReturnType Prev()
    {
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        // Returns Not after issuing the scene action itself.
        return PrevReturnType.Not;
    }

    public override void LateInit()
    {
        base.LateInit();

        // Unboxing throws if the first parameter is missing or is not a bool.
        isSuccess = (bool)parameters[0];

        FailLbl.text = "약탈 실패";

        if (isSuccess) //약탈 성공
        {
            FailLbl.gameObject.SetActive(false);
            //보상표시
            UIMgr.FindElement(trn, "LootItemSlot_1", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.MatchMingLootAssetInfo.loot_gold_value);
            UIMgr.FindElement(trn, "LootItemSlot_2", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.MatchMingLootAssetInfo.loot_ruby_value);
            UIMgr.FindElement(trn, "LootItemSlot_3", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.MatchMingLootAssetInfo.loot_diamond_value);
            UIMgr.FindElement(trn, "LootItemSlot_4", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.MatchMingLootAssetInfo.loot_essence_value);

            AssetInfoPanel.SetEssenceSprite(UIMgr.FindElement(trn, "LootItemSlot_4", "EssenceSprite").GetComponent<UISprite>(), Immortal<NetData>.instance.MatchMingLootAssetInfo.loot_essence_id);

            CreateItemSlotEffect(0);
            CreateItemSlotEffect(1);
            CreateItemSlotEffect(2);
            CreateItemSlotEffect(3);
        }
        else //실패
        {
            FailLbl.gameObject.SetActive(true);
            UIMgr.FindElement(trn, "LootItemSlot_1").gameObject.SetActive(false);
            UIMgr.FindElement(trn, "LootItemSlot_2").gameObject.SetActive(false);
            UIMgr.FindElement(trn, "LootItemSlot_3").gameObject.SetActive(false);
            UIMgr.FindElement(trn, "LootItemSlot_4").gameObject.SetActive(false);
        }

        // There are always three slots; with two deck units, Slot3 is hidden.
        for (int i = 0; i < 3; i++)
        {
            string path = "Slot" + (i+1).ToString();

            if (Immortal<NetData>.instance.QuarryDeckList.Count > i) //유닛 정보가 있으면
            {
                NetData.UnitData unitdata = Immortal<NetData>.instance.GetUnitData(Immortal<NetData>.instance.QuarryDeckList[i]);
                CreateModel(unitdata, path, UIMgr.FindElement(trn, path).transform);
            }
            else
            {
                UIMgr.FindElement(trn, path).SetActive(false);
            }
        }

        //티켓
        NetData.DailyTicket t = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Mine);
        // With no mine ticket entry, 0 is shown.
        if (t != null)
        {
            TicketLbl.text = t.daily_ticket_cnt.ToString();
        }
        else
        {
            TicketLbl.text = "0";
        }
    }

    /// <summary>
    /// Spawns two effects on the slot at idx, parents them there at unit scale, and records them in
    /// Effects. The second SetLayer call leaves them on this panel's layer.
    /// </summary>
    void CreateItemSlotEffect(int idx)  //금화 - 다이아 - 에센스 이펙트 추가
    {
        G_GameInfo.SpawnEffect("Fx_stageclearitem_01", 1f, null, null, Vector3.one,
            (Transform effect) =>
            {
                effect.parent = itemSlotList[idx].transform;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                NGUITools.SetLayer(effect.gameObject, 8);
                NGUITools.SetLayer(effect.gameObject, base.gameObject.layer);
                Effects.Add(effect);
            });

        G_GameInfo.SpawnEffect("Fx_UI_glow", 1f, null, null, Vector3.one,
            (Transform effect) =>
            {
                effect.parent = itemSlotList[idx].transform;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                NGUITools.SetLayer(effect.gameObject, 8);
                NGUITools.SetLayer(effect.gameObject, base.gameObject.layer);
                Effects.Add(effect);
            });

    }

    void CreateModel(NetData.UnitData unitdata, string RootName, Transform ModelParent)
    {
        // A deck id with no unit data hides that slot.
        if(unitdata == null) //비어 있는 슬롯
        {
            ModelParent.gameObject.SetActive(false);
            return;
        }

        UIMgr.FindElement(trn, RootName, "LvLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetUnitLevel(unitdata.star_grade, unitdata.pc_exp, unitdata.pc_transcend_grade).ToString();
        UIHelper.ChangeGradeSprite(UIMgr.FindElement(trn, RootName, "GradeIcon").GetComponent<UISprite>(), unitdata.star_grade, 1, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);
        UIMgr.FindElement(trn, RootName, "classIcon").GetComponent<UISprite>().spriteName = MathHelper.ClassimgToSring(LowDataMgr.GetUnitData(unitdata.pc_id).profession);

        //모델이 있으면 지워주고..
        Transform[] childTrn = ModelParent.GetComponentsInChildren<Transform>(true);

        // Removes only the first child whose name contains "(Clone)", the suffix Unity gives
        // instantiated copies, before a new model is created.
        for (int i = 0; i < childTrn.Length; i++)
        {
            if (childTrn[i].name.Contains("(Clone)"))
            {
                GameObject.DestroyImmediate(childTrn[i].gameObject);
                break;
            }
        }

        UIMgr.FindElement(trn, RootName, "PropertyIcon").GetComponent<UISprite>().spriteName = MathHelper.PropertiToString(LowDataMgr.GetUnitData(unitdata.pc_id).property);

        //모델 생성
        UIHelper.CreateAndPlacementUnit(unitdata.pc_gsn, ModelParent, 0f, (GameObject go) =>
        {
            // A null model is treated as a failed load: a popup sends the player back to login.
            if (go == null)
            {
                Immortal<UIMgr>.instance.OpenPopup("네트워크 상태가 원할하지 않습니다.\n게임을 재접속합니다.", delegate
                {
                    Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
                });
                return;
            }
            // The model is scaled 160 times and raised by 45 to fit the UI slot.
            go.transform.localScale = new Vector3(1.6f * 100, 1.6f * 100, 1.6f * 100);
            go.transform.localPosition = new Vector3(0, 45.0f, 0);
            NGUITools.SetChildLayer(go.transform, 8);

            ResourceLowData.UnitInfo ui = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(unitdata.pc_id, 0).resource);

            // On success, the victory animation is played through Unit.VictoryAniUpdate with the
            // idle animation; otherwise the idle animation is cross-faded.
            if (isSuccess) //약탈 성공
                StartCoroutine(Unit.VictoryAniUpdate(go, LowDataMgr.GetAniResourceData(ui.aniVictory).aniName, LowDataMgr.GetAniResourceData(ui.aniIdle01).aniName));
            else //패배
                go.animation.CrossFade(LowDataMgr.GetAniResourceData(ui.aniIdle01).aniName);

            // When an open event is running, the model is handed to it; otherwise the rim shader
            // color is applied directly.
            if(_UiOpenEvent != null)
            {
                _UiOpenEvent.AddUnits(go);
            }
            else
            {
                UIHelper.SetRimShaderColor(go.GetComponentsInChildren<SkinnedMeshRenderer>(true));
            }
        });

    }
}
