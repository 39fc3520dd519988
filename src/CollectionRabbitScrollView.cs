/*
 * Shows a fixed list of four rabbit units in a paged vertical list, and for the selected one fills
 * a right-side panel with stats, class, property art, skill icons and a rotatable 3D model.
 * CreateList sets the ids and hands them to ObjectPaging, whose PagingCallback fills each
 * CollectionRabbitContent cell and picks the first cell when nothing is selected yet. Selection,
 * from that callback or a click, sets SelectIdx and runs SetRightPanel, which reads the unit
 * tables and, only when the town map is loaded, starts an asynchronous model load. The model
 * callback drops results that no longer match the last requested model name, parents the instance
 * under charroot and swaps certain particle and mesh shaders. Dragging the background rotates the
 * model, and disabling the view destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One list cell: an icon, name and description for a unit id, plus a back sprite tinted by
/// selection state.
/// </summary>
public class CollectionRabbitContent : MonoBehaviour
{
    public GameObject center;
    public UISprite icon;
    public UILabel nameLbl;
    public UILabel guideLbl;
    public uint RabbitId;

    bool bSelect = false;

    public void Init(uint _id)
    {
        // Id 0 marks an empty cell, so its content is hidden and RabbitId keeps its previous
        // value.
        if (_id == 0)
        {
            center.SetActive(false);
        }
        else
        {
            center.SetActive(true);
            RabbitId = _id;
            UnitLowData.GradeInfo unitgradedata = LowDataMgr.GetUnitGradeInfo(_id, 0);
            ResourceLowData.UnitInfo unitinfo = LowDataMgr.GetUnitResourceData(unitgradedata.resource);
            Immortal<AtlasMgr>.instance.SetUnitTex(icon, unitinfo.icon);

            // Name and description both come from the same locale entry, using its title and desc
            // fields.
            LocaleLowData.DataInfo charname = LowDataMgr.GetLocale(unitgradedata.stringId);
            nameLbl.text = charname.title;
            LocaleLowData.DataInfo chardesc = LowDataMgr.GetLocale(unitgradedata.stringId);
            guideLbl.text = chardesc.desc;

            bSelect = false;
            SetSelect(bSelect);
        }
    }

    /// <summary>
    /// The back sprite is orange-red when selected and brown otherwise.
    /// </summary>
    public void SetSelect(bool _bSelect)
    {
        bSelect = _bSelect;

        if (bSelect)
        {
            center.transform.FindChild("back").GetComponent<UISprite>().color = new Color32(255, 87, 38, 255);
        }
        else
        {
            center.transform.FindChild("back").GetComponent<UISprite>().color = new Color32(137,91, 70, 255);
        }
    }



}

/// <summary>
/// Owns the list, the selection and the model shown for it; SelectItem is the highlighted cell and
/// SelectIdx is its unit id.
/// </summary>
public class CollectionRabbitScrollView : MonoBehaviour
{
    public UIScrollView ScrollView;
    public UIGrid Grid;
    private List<UInt32> rabbitList = new List<UInt32>();
    ObjectPaging paging = null;
    public GameObject Prefab;

    /// <summary>
    /// Zero means no unit chosen, which makes the next filled cell the selection.
    /// </summary>
    uint SelectIdx = 0;
    uint awaken = 0;

    CollectionRabbitContent SelectItem = null;
    public CollectionPanel parentPanel;

    public Transform charroot;
    public GameObject createdGO;

    public UISprite[] SkillTr = new UISprite[4];

    public GameObject UnitInfobtn;

    public UILabel maxlvlabel;
    public UILabel atklabel;
    public UILabel deflabel;
    public UILabel hplabel;

    public UILabel charnamelabel;
    public UILabel classlabel;
    public UISprite starimg;
    public UISprite classimg;
    public UISprite propertiimg;

    public UISprite charbackgo;

    /// <summary>
    /// Name of the model most recently requested; load callbacks for any other name are ignored.
    /// </summary>
    private string LoadModelName = string.Empty;

    private ResourceLowData.AniInfo[] animDatas;

    private Shader CustomAlphaShader_Additive;
    private Shader CustomAlphaShader_Rim;

    public UISprite PassiveSkill;

    void Start()
    {
        // Dragging rotates the model about its local Y axis by -delta.x * deltaTime * 60 degrees;
        // e.g. a 10-pixel drag at 60 fps turns it -10 degrees.
        UIEventListener.Get(charbackgo.gameObject).onDrag = delegate (GameObject go, Vector2 delta)
        {
            if (createdGO != null)
            {
                createdGO.transform.localRotation = Quaternion.Euler(0f, -delta.x * Time.deltaTime * 60f, 0f) * createdGO.transform.localRotation;
            }
        };

        // Opens the assessment panel for the selected unit, pushed 500 units back along Z, with an
        // empty go-to-collection callback.
        UIEventListener.Get(UnitInfobtn).onClick = delegate
        {
            GameObject A = UIMgr.Open("AssessmentPanel", SelectIdx);
            A.transform.localPosition -= Vector3.forward * 500f;
            A.GetComponent<AssessmentPanel>().CallGoCollection = () =>
            {
            };
        };

        // The prefab is only a template for paging, so it stays hidden.
        Prefab.SetActive(false);

        CustomAlphaShader_Additive = Shader.Find("Custom/CustomAlphaShader_Additive");
        CustomAlphaShader_Rim = Shader.Find("Custom/RimSpec2");
    }

    public void SetList()
    {
        // Clears the highlight before rebuilding; SelectIdx is kept, so the same unit is picked
        // again as cells fill.
        if (SelectItem != null)
        {
            SelectItem.SetSelect(false);
            SelectItem = null;
        }

        
        CreateList();
    }

    private void CreateList()
    {
        rabbitList.Clear();

        // Four fixed unit ids in display order; their position in this list decides the scroll
        // offset in SetScrollPos.
        rabbitList.Add(61);
        rabbitList.Add(64);
        rabbitList.Add(62);
        rabbitList.Add(63);
   
        if (ScrollView.transform.localPosition != Vector3.zero)
            ScrollView.SetPanelPos(Vector3.zero);

        // The paging panel is built once (one column, four rows, ten pooled objects as passed);
        // later calls only re-create it for the new count.
        if (paging == null)
        {
            paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid.gameObject, Prefab, 1, 4, rabbitList.Count, 10, PagingCallback, ObjectPaging.eScrollType.Vertical);
        }
        else
        {
            paging.NowCreate(rabbitList.Count);
        }
        // Scroll is reset, moved to the selection, and then set back to zero at the end.
        ScrollView.ResetPosition();
        SetScrollPos();
        ScrollView.SetPanelPos(Vector3.zero);
    }

    public void PagingCallback(int idx, GameObject obj)
    {
        CollectionRabbitContent item = obj.GetComponent<CollectionRabbitContent>();

        // Indices past the list end get an empty cell.
        if (rabbitList.Count > idx)
        {
            UInt32 id = rabbitList[idx];
            item.Init(id);
            UIEventListener.Get(obj).onClick = OnClickSlot;

            // Init has already set RabbitId to id, so this matches the selected unit, or when
            // SelectIdx is 0 the first filled cell becomes the selection.
            if (SelectIdx == item.RabbitId || SelectIdx == 0)
            {
                SelectItem = item;
                SelectIdx = id;
                SetRightPanel();
                SelectItem.SetSelect(true);
            }
        }
        else
        {
            item.Init(0);
        }
    }

    private void SetScrollPos()
    {
        ScrollView.enabled = true;

        if (SelectIdx > 0)
        {
            int _setselectlocation = 0;

            for (int i = 0; i < rabbitList.Count; i++)
            {
                if (SelectIdx == rabbitList[i])
                {
                    _setselectlocation = i;
                    break;
                }
            }

            // Each entry is treated as 300 units tall; e.g. selecting id 62 (index 2) gives 600,
            // so the panel moves to y = -600.
            float pox = _setselectlocation * 300;

            // A SpringPanel is added once, on first use, and enabled before the position is set.
            if (!ScrollView.GetComponent<SpringPanel>())
            {
                ScrollView.gameObject.AddComponent<SpringPanel>();
                ScrollView.GetComponent<SpringPanel>().enabled = true;
                ScrollView.ResetPosition();
            }

            ScrollView.SetPanelPos(new Vector3(0, -pox, 0));
        }
    }

    private void OnClickSlot(GameObject sender)
    {
        CollectionRabbitContent item = sender.GetComponent<CollectionRabbitContent>();

        // The old cell is un-highlighted before the new one takes over, so only one stays
        // highlighted.
        if (SelectItem != null)
        {
            SelectItem.SetSelect(false);
        }
        SelectItem = item;
        SelectIdx = item.RabbitId;
        SetRightPanel();
        SelectItem.SetSelect(true);
    }

    void SetRightPanel()
    {
        // Any previous model is destroyed first, so a click with no map loaded leaves no model
        // shown.
        if (createdGO != null)
            GameObject.DestroyImmediate(createdGO);

        UnitLowData.DataInfo unitdata;
        UnitLowData.GradeInfo unitgradedata;
        UnitLowData.PerLevelUpInfo unitperleveldata;

        if(SelectIdx != 0)
        {
            LocaleLowData.DataInfo charname;

            unitdata = LowDataMgr.GetUnitData(SelectIdx);
            unitgradedata = LowDataMgr.GetUnitGradeInfo(SelectIdx, (byte)awaken);
            unitperleveldata = LowDataMgr.GetUnitPerLevelUpData(unitgradedata.perLevelUpId);

            starimg.spriteName = MathHelper.StarGradeToString(unitdata.defaultGrade, (byte)awaken);
            starimg.MakePixelPerfect();
            classimg.spriteName = MathHelper.ClassimgToSring(unitdata.profession);

            maxlvlabel.text = unitgradedata.maxLevel.ToString();
            // Shows stats at max level as base + per-level gain × maxLevel; e.g. atk 100,
            // atkPerLevel 5, maxLevel 30 gives 250.
            atklabel.text = (unitgradedata.atk + (unitperleveldata.atkPerLevel * unitgradedata.maxLevel)).ToString();
            deflabel.text = (unitgradedata.def + (unitperleveldata.defPerLevel * unitgradedata.maxLevel)).ToString();
            hplabel.text = (unitgradedata.hp + (unitperleveldata.hpPerLevel * unitgradedata.maxLevel)).ToString();

            charname = LowDataMgr.GetLocale(unitgradedata.stringId);
            charnamelabel.text = charname.title;

            // Only professions 1 to 3 set the class label; other values leave the previous text.
            switch (unitdata.profession)
            {
                case 1:
                    classlabel.text = LowDataMgr.GetLocale(1212).title;
                    break;
                case 2:
                    classlabel.text = LowDataMgr.GetLocale(1213).title;
                    break;
                case 3:
                    classlabel.text = LowDataMgr.GetLocale(1214).title;
                    break;
            }

            propertiimg.spriteName = MathHelper.PropertiToString(unitdata.property);

            SetCharBack(unitdata.property);

            SetSkill(SelectIdx, unitdata);

            ResourceLowData.UnitInfo unitres;
            unitres = LowDataMgr.GetUnitResourceData(unitgradedata.resource);

            // The model is loaded only while the town map is loaded; the text and icons above are
            // filled either way.
            if (TownState.IsMapLoad)
            {
                CreateModel(unitres.modelFile);
            }
        }


    }

    private void SetCharBack(int iProperty)
    {
        // Property values 1 to 6 each pick a card background; any other value uses the same sprite
        // as 6.
        switch (iProperty)
        {
            case 1:
                charbackgo.spriteName = "n_bg_card_07";
                break;
            case 2:
                charbackgo.spriteName = "n_bg_card_06";
                break;
            case 3:
                charbackgo.spriteName = "n_bg_card_05";
                break;
            case 4:
                charbackgo.spriteName = "n_bg_card_04";
                break;
            case 5:
                charbackgo.spriteName = "n_bg_card_03";
                break;
            case 6:
                charbackgo.spriteName = "n_bg_card_02";
                break;
            default:
                charbackgo.spriteName = "n_bg_card_02";
                break;
        }
    }

    /// <summary>
    /// The model lives outside the pooled cells, so it is destroyed when this view is disabled.
    /// </summary>
    void OnDisable()
    {
        if (createdGO != null)
            GameObject.DestroyImmediate(createdGO);
    }

    void CreateModel(string model)
    {
        // Table data is read at grade 0 for the selected unit and captured by the load callback
        // below.
        UnitLowData.DataInfo data = LowDataMgr.GetUnitData(SelectIdx);
        UnitLowData.GradeInfo gradeinfodata = LowDataMgr.GetUnitGradeInfo(SelectIdx, 0);
        ResourceLowData.UnitInfo unitRes = LowDataMgr.GetUnitResourceData(gradeinfodata.resource);

        // Recorded before the load starts so that, if another model is requested before this one
        // arrives, the older callback sees a different name and returns.
        LoadModelName = model;
        AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform(model, ".assetbundle")
            , (GameObject _asset) =>
        {
            // Bails out on a failed load, and on a stale one as explained above.
            if (_asset == null) return;
            if (LoadModelName != model) return;

            if (createdGO != null)
                GameObject.DestroyImmediate(createdGO);

            // Replaces any model created since the request, keeping at most one instance.
            createdGO = Instantiate(_asset) as GameObject;

            NGUITools.SetLayer(createdGO, charroot.gameObject.layer);

            // The unit component is set up here only so its animator can play the idle animation
            // once the clips are added.
            GK_BaseUnit unit = createdGO.AddComponent<GK_BaseUnit>();
            createdGO.AddComponent<DummyAniEvent>();

            unit.Init(0, (byte)0, UnitType.Unit, true);
            unit.Model.Init(createdGO, createdGO, 1f);

            animDatas = null;
            UnitDataFactory.SetupDefaultAnimForUnit(data.id
                , gradeinfodata.grade
                , awaken
                , out animDatas);

            // The animator is started in the completion callback, after the clips have been
            // attached.
            AssetbundleLoader.AddAnimationClips(createdGO.animation, animDatas, () =>
            {
                unit.Animator.Init(createdGO, createdGO.animation, animDatas);
                unit.Animator.PlayAnim(eAnimName.Anim_idle, false, 0.1f, false, false, false);
            }, false, true);

            createdGO.transform.parent = charroot;
            createdGO.transform.localPosition = Vector3.zero;
            createdGO.transform.localScale = Vector3.one;
            // Scale is the table's collection size × 90; e.g. collectionSize 0.02 gives a uniform
            // scale of 1.8.
            createdGO.transform.localScale *= unitRes.collectionSize * 90f;
            createdGO.transform.localRotation = Quaternion.identity;

            // For each extra model, particles whose first material uses the additive particle
            // shader and meshes using the alpha-blended one are switched to the two custom shaders
            // loaded in Start.
            GK_ModelCreator.SetupExtraModels(unit.Model, unitRes.dummyId, (Transform trn) =>
            {
                if (trn == null) return;

                ParticleSystem[] particleSystems = trn.GetComponentsInChildren<ParticleSystem>(true);
                if (particleSystems != null)
                {
                    for (int i = 0; i < particleSystems.Length; i++)
                    {
                        if (particleSystems[i].renderer.materials[0].shader.name == "Particles/Additive")
                        {
                            particleSystems[i].renderer.materials[0].shader = CustomAlphaShader_Additive;
                        }
                    }
                }

                MeshRenderer[] meshRenderers = trn.GetComponentsInChildren<MeshRenderer>(true);
                if (meshRenderers != null)
                {
                    for (int i = 0; i < meshRenderers.Length; i++)
                    {
                        if (meshRenderers[i].renderer.materials[0].shader.name == "Particles/Alpha Blended")
                        {
                            meshRenderers[i].renderer.materials[0].shader = CustomAlphaShader_Rim;
                        }
                    }
                }
            });

            // A NavMeshAgent on the prefab is removed, so the model does not move under
            // navigation.
            NavMeshAgent agent = createdGO.GetComponent<NavMeshAgent>();
            if (agent != null) GameObject.Destroy(agent);

            UIHelper.SetAwakenModel(createdGO, 0, SelectIdx);



            // While the panel's open event is live, the model joins it, and when the event ends
            // every skinned material gets the rim shader and the unit rim colour.
            var ob = UIMgr.GetUI("Collection/CollectionPanel").GetComponent<UIBasePanel>();
            if (ob != null && ob._UiOpenEvent != null && ob._UiOpenEvent.Live)
            {
                ob._UiOpenEvent.AddUnits(createdGO);
                ob._UiOpenEvent.EndCallBack += () =>
                {
                    if (createdGO == null) return;

                    if (CustomAlphaShader_Rim != null)
                    {
                        SkinnedMeshRenderer[] renderers = createdGO.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                        for (int i = 0; i < renderers.Length; i++)
                        {
                            for (int j = 0; j < renderers[i].materials.Length; j++)
                            {
                                renderers[i].materials[j].shader = CustomAlphaShader_Rim;
                                renderers[i].materials[j].SetColor("_RimColor", GameDefine.UnitRimColor);
                            }
                        }
                    }
                };
            }
        }
        , data.id
        ,false
        ,checkOutList:true);
    }

    private void SetSkill(uint pcid, UnitLowData.DataInfo data)
    {
        List<SkillTablesLowData.ActionInfo> acts = LowDataMgr.GetSkillActions(pcid, data.defaultGrade, true);
        // Skills at an index below this slot count are drawn opaque; the rest are dimmed to alpha
        // 100 of 255.
        int UnitSkillCount = LowDataMgr.GetUnitSkillSlotCount(data.defaultGrade);

        // With no action data, the skill icons and passive icon keep their previous state.
        if( acts == null)
        {
            return;
        }

        for (int i = 0; i < SkillTr.Length; ++i)
        {
            if (acts.Count > i)
            {
                SkillTr[i].gameObject.SetActive(true);			
                SkillTr[i].spriteName = acts[i].icon;

                // E.g. with three actions and two slots, icons 0 and 1 are opaque, icon 2 is
                // dimmed and icon 3 is hidden.
                if (UnitSkillCount > i)
                    SkillTr[i].color = new Color32(255, 255, 255, 255);
                else
                    SkillTr[i].color = new Color32(255, 255, 255, 100);
            }
            else
                SkillTr[i].gameObject.SetActive(false);			//해당 캐릭터가 스킬이 없을 때는 비활성화
        }
     
        // Only the first passive entry's icon is shown.
        List<SkillTablesLowData.AwakenInfo> awakenInfos = LowDataMgr.GetSkillPassiveData(pcid);
        if (awakenInfos.Count > 0 && awaken == 1)		//각성 스킬이 있고, 각성했을 때 적용
        {
            PassiveSkill.gameObject.SetActive(true);
            PassiveSkill.spriteName = awakenInfos[0].icon;
        }
        else		//아니면 비활성화
            PassiveSkill.gameObject.SetActive(false);
    }
}
