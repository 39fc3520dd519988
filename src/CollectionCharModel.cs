/*
 * Shows one collection unit's card and its 3D model. SetData fills the star, class, property,
 * max-level stats, name, skill icons and passive icon from the low-data tables, then stores the
 * unit id and awakening. It also records the model file, so the model is built at once when the
 * town map is loaded, or later in OnEnable. CreateModel loads the model asset bundle
 * asynchronously, instantiates it under ModelRoot, adds unit and animation components and applies
 * awakening visuals. When loads overlap, only the most recently requested model is kept. Dragging
 * the background spins the model, clicking it plays a victory animation and voice, and the buttons
 * open assessment or detail panels for the same unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionCharModel : MonoBehaviour
{
	public	GameObject			charroot;
	public	GameObject			detailbtn;
	public	GameObject			charbackgo;
	public	GameObject			UnitInfobtn;
	
	public	UILabel				maxlvlabel;
	public	UILabel				atklabel;
	public	UILabel				deflabel;
	public	UILabel				hplabel;
	public	UILabel				charnamelabel;
	public	UILabel				classlabel;

	public	UISprite			starimg;
	public	UISprite			classimg;
	public	UISprite			propertiimg;
	
	/// <summary>
	/// Four skill icon slots; SetSkill fills them in order from the unit's skill list and hides any
	/// slot beyond the list's count.
	/// </summary>
	public	UISprite[]			SkillTr								= new UISprite[4];
	public	UISprite			PassiveSkill;
	
	public	List<GameObject>	skillgolist;
	
	public	Transform		    EvtCamera							= null;
	public  Transform           ModelRoot;
	
	public  System.Action       CallGoCollection;

	public System.Action PrevCallBack;

	/// <summary>
	/// Model instance currently shown. Each completed CreateModel load replaces it, OnDisable and
	/// RemoveModel destroy it, and every handler that touches it checks it for null first.
	/// </summary>
	public	GameObject			createdGO							= null;
	/// <summary>
	/// Model file recorded by SetData, so OnEnable can rebuild the model after OnDisable destroyed
	/// it.
	/// </summary>
	private string					CreateModelName						= string.Empty;
	/// <summary>
	/// Latest requested model name; a load callback for any other name is dropped, so a slow
	/// earlier load cannot replace a newer model.
	/// </summary>
	private string					LoadModelName						= string.Empty;
	
	/// <summary>
	/// Filled by SetupDefaultAnimForUnit in CreateModel, then used both to attach the clips and to
	/// initialise the animator.
	/// </summary>
	private ResourceLowData.AniInfo[] 				animDatas	= null;

	private Shader					CustomAlphaShader_Additive			= null;
	private Shader					CustomAlphaShader_Rim				= null;
	
	/// <summary>
	/// Last voice clip handed back by SoundHelper, kept so it can be stopped before a new voice
	/// plays, on SetData and on disable.
	/// </summary>
	private AudioObject 			_AudioObject						= null;

	
	
	private uint				selectpcid;
	private uint				awaken;
	
	/// <summary>
	/// True while the victory animation plays, so repeated clicks don't restart it; SetIdle or
	/// LateInit clears it.
	/// </summary>
	private bool				bModelAnimation						= false;
	
	void Start()
	{
		// Rotates the model about Y by the horizontal drag scaled by frame time; at 60 fps
		// deltaTime*60 is about 1, so a delta.x of 10 turns it about -10 degrees.
		UIEventListener.Get(charbackgo).onDrag = (go, delta) =>
		{
			if(createdGO != null)
			{
				createdGO.transform.localRotation = Quaternion.Euler(0, -delta.x * Time.deltaTime * 60, 0) * createdGO.transform.localRotation;
			}
		};
		
		// Victory plays only when no victory is running and returns to idle after its clip length,
		// but the voice plays on every click after the previous voice is stopped.
		UIEventListener.Get(charbackgo).onClick = (go) =>{
			if(createdGO != null)
			{
				if(bModelAnimation == false)
				{
					bModelAnimation = true;
					
					createdGO.GetComponent<GK_BaseUnit>().Animator.PlayAnim(eAnimName.Anim_victory, false, 0.1f, false, false, false);
					
					StartCoroutine(SetIdle(createdGO.GetComponent<GK_BaseUnit>().Animator.GetAnimLength(eAnimName.Anim_victory)));
				}

				// The voice comes from the grade-0 resource of the unit, whatever awakening is
				// shown.
				var fdata = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(selectpcid, 0).resource);
				
				if(fdata != null)
				{
					if(_AudioObject != null)
						_AudioObject.Stop();
					
					SoundHelper.PlaySfxSound( fdata.seVoiceNormal, 3f, false, (sound) => {
						_AudioObject = sound;
					});
				}
			}
		};
		
		UIEventListener.Get(UnitInfobtn).onClick = (go) =>
		{
			// Opens the panel 500 units back along Z and passes on the same callbacks this
			// component was given.
			GameObject obj = UIMgr.Open("AssessmentPanel", selectpcid, awaken);
			obj.transform.localPosition -= Vector3.forward * 500.0f;	
			obj.GetComponent<AssessmentPanel>().CallGoCollection = CallGoCollection;
			
			obj.GetComponent<AssessmentPanel>().PrevCallBack = PrevCallBack;
		};

		UIEventListener.Get(detailbtn).onClick = OnClickDetail;
		
		// Looked up once here; CreateModel's callbacks swap particle, mesh and skinned-mesh
		// shaders to these.
		CustomAlphaShader_Additive = Shader.Find("Custom/CustomAlphaShader_Additive");
		CustomAlphaShader_Rim = Shader.Find("Custom/RimSpec2");
	}
	
	private IEnumerator SetIdle(float time)
	{
		yield return new WaitForSeconds(time);
		
		if(createdGO != null)
			createdGO.GetComponent<GK_BaseUnit>().Animator.PlayAnim(eAnimName.Anim_idle, false, 0.1f, false, false, false);
		
		// Cleared even if the model was destroyed while waiting, so clicks work again on the next
		// model.
		bModelAnimation = false;
	}
	
	void OnEnable()
	{
		// Rebuilds the model recorded by the last SetData; does nothing before SetData has set a
		// name.
		if(CreateModelName != string.Empty)
			CreateModel(CreateModelName);
	}
	void OnDisable()
	{
		// Destroyed at once rather than kept hidden; OnEnable recreates it from CreateModelName.
		if(createdGO != null)
			DestroyImmediate(createdGO);
		
		if(_AudioObject != null)
			_AudioObject.Stop();
	}
	
	/// <summary>
	/// Lets callers clear the animation flag when SetIdle did not run to its end.
	/// </summary>
	public void LateInit()
	{
		bModelAnimation = false;
	}
	
	/// <summary>
	/// If any table row is missing (unit, grade for this awakening, per-level data or resource),
	/// the card is hidden and the stored unit id stays unchanged.
	/// </summary>
	public void SetData(uint pcid, uint _awaken)
	{
		awaken = _awaken;
		
		if(_AudioObject != null)
			_AudioObject.Stop();
		
		var unitdata = LowDataMgr.GetUnitData(pcid);
		
		if(unitdata == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		var griddata = LowDataMgr.GetUnitGradeInfo(pcid, (byte)_awaken);
		
		if(griddata == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		var fdata	 = LowDataMgr.GetUnitPerLevelUpData(griddata.perLevelUpId);
		var fdata2	 = LowDataMgr.GetUnitResourceData(griddata.resource);

		if(fdata == null || fdata2 == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		starimg.spriteName	= MathHelper.StarGradeToString(unitdata.defaultGrade,(byte)_awaken);
		starimg.MakePixelPerfect();
		
		classimg.spriteName = MathHelper.ClassimgToSring(unitdata.profession);
		maxlvlabel.text		= griddata.maxLevel.ToString();
		// Stats are shown at max level as base plus per-level gain times max level; e.g. atk 100,
		// atkPerLevel 5 and maxLevel 30 give 100 + 150 = 250.
		atklabel.text		= (griddata.atk + fdata.atkPerLevel * griddata.maxLevel).ToString();
		deflabel.text		= (griddata.def + fdata.defPerLevel * griddata.maxLevel).ToString();
		hplabel.text		= (griddata.hp + fdata.hpPerLevel * griddata.maxLevel).ToString();
		
		charnamelabel.text	= LowDataMgr.GetLocale(griddata.stringId).title;
		
		// Professions other than 1 to 3 leave the class label with its previous text.
		switch(unitdata.profession)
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
		
		// Stored before CreateModel runs, since CreateModel reads it to look up the unit and grade
		// data.
		selectpcid			   = pcid;
		
		// The model is built only while the map is loaded; the name is still stored below so
		// OnEnable can build it later.
		if(TownState.IsMapLoad == true)//Current map.draw 
			CreateModel(fdata2.modelFile);

		CreateModelName			= fdata2.modelFile;

		SetSkill(pcid, unitdata);
	}
	
	/// <summary>
	/// Picks the card background for property values 1 to 6; any other value uses the same sprite
	/// as 6.
	/// </summary>
	void SetCharBack(int iProperty)
	{
		switch (iProperty)
		{
		case 1:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_07";	break;	// °Ç
		case 2:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_06";	break;	// ¸ñ
		case 3:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_05";	break;	// Åä
		case 4:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_04";	break;	// Han
		case 5:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_03";	break;	// ¼ö
		case 6:	charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_02";	break;	// Áö
		default:charbackgo.GetComponent<UISprite>().spriteName = "n_bg_card_02";	break;
		}
	}
	
	/// <summary>
	/// Animation set and scale come from the unit's grade-0 entry. Awakening visuals use the stored
	/// awaken value unless that grade-0 entry is itself awakened.
	/// </summary>
	private void CreateModel(string model)
	{
		var data		= LowDataMgr.GetUnitData(selectpcid);
		var gradeinfodata = LowDataMgr.GetUnitGradeInfo(selectpcid, 0);
		
		var resdata = LowDataMgr.GetUnitResourceData(gradeinfodata.resource);
		
		LoadModelName = model;
		
		AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform(model, ".assetbundle"), (_asset) => {
			
			if(_asset == null)
				return ;
			
			if(LoadModelName != model)
				return ;
			
			//Delete the temporary model
			if(createdGO != null) {
				DestroyImmediate(createdGO);
			}
			
			//Create a model
			createdGO = Instantiate(_asset) as GameObject;

			// Puts the model on ModelRoot's layer so it renders with the other objects under that
			// root.
			NGUITools.SetLayer(createdGO, ModelRoot.gameObject.layer);

			//Script 붙여서 까 붙이기
			GK_BaseUnit baseUnit = createdGO.AddComponent<GK_BaseUnit>();
			createdGO.AddComponent<DummyAniEvent>();
			
			//Necessary for creating the unit information that the default information.
			baseUnit.Init(0, (byte)0, UnitType.Unit, true);
			
			baseUnit.Model.Init(createdGO, createdGO, 1.0f);
			
			animDatas = null;
			
			UnitDataFactory.SetupDefaultAnimForUnit(data.id, gradeinfodata.grade, 0, out animDatas);

			// Animator setup and idle playback wait until the clips have been attached.
			AssetbundleLoader.AddAnimationClips((createdGO as GameObject).animation, animDatas, ()=>{
				
				baseUnit.Animator.Init(createdGO, createdGO.animation, animDatas);
				baseUnit.Animator.PlayAnim(eAnimName.Anim_idle, false, 0.1f, false, false, false);

			});
			
			createdGO.transform.parent		= ModelRoot;
			createdGO.transform.localPosition	= Vector3.zero;
			createdGO.transform.localScale		= Vector3.one;
			// Scale is the resource's collectionSize times 90; e.g. collectionSize 1.5 gives 135
			// on each axis.
			createdGO.transform.localScale		*= resdata.collectionSize * 90f;
			createdGO.transform.localRotation 	= Quaternion.identity;			
			
			// In each extra model, particles using Particles/Additive and meshes using
			// Particles/Alpha Blended get the custom shaders; only the first material of each
			// renderer is checked.
			GK_ModelCreator.SetupExtraModels(baseUnit.Model, resdata.dummyId, (trans)=>{
				//¸¸¾à Alpha Particles/Additive ÀÌ¸é CustomAlphaShader_Additive ·Î¹Ù²Ù±â 
				if(trans == null)
					return;
				
				ParticleSystem[] particlelist = trans.GetComponentsInChildren<ParticleSystem>(true);	
				if(particlelist != null)
				{
					for(int i = 0; i < particlelist.Length; i++)
					{
						if(particlelist[i].renderer.materials[0].shader.name == "Particles/Additive")
						particlelist[i].renderer.materials[0].shader = CustomAlphaShader_Additive;
					}
				}
				
				MeshRenderer[] meshrender = trans.GetComponentsInChildren<MeshRenderer>(true);
				if(meshrender != null)
				{
					for(int i = 0; i < meshrender.Length; i++)
					{
						if(meshrender[i].renderer.materials[0].shader.name == "Particles/Alpha Blended")
						meshrender[i].renderer.materials[0].shader = CustomAlphaShader_Rim;
					}
				}
			
			});
			
			NavMeshAgent agent = createdGO.GetComponent<NavMeshAgent>();
			if(agent != null)
			{
				Destroy(agent);
			}
			
			UIHelper.SetAwakenModel(createdGO, (uint)((gradeinfodata.awaken == 1 ? 1 : awaken)), selectpcid);

			// Only while the collection panel's opening event is live does the model join it. When
			// that event ends, every material of every skinned mesh switches to the rim shader
			// with the unit rim colour.
			UIBasePanel bp = UIMgr.GetUI("Collection/CollectionPanel").GetComponent<UIBasePanel>();
			
			if(bp != null && bp._UiOpenEvent != null && bp._UiOpenEvent.Live == true){ 
				
				bp._UiOpenEvent.AddUnits(createdGO);
			
			
				bp._UiOpenEvent.EndCallBack += ()=>{

					if(createdGO == null)
						return;

					if(CustomAlphaShader_Rim != null)
					{
						SkinnedMeshRenderer[] meshrender = createdGO.GetComponentsInChildren<SkinnedMeshRenderer>(true);
						for(int i = 0; i < meshrender.Length; i++)
						{
							for(int j = 0; j < meshrender[i].materials.Length; j++)
							{
								meshrender[i].materials[j].shader = CustomAlphaShader_Rim;
								meshrender[i].materials[j].SetColor("_RimColor", GameDefine.UnitRimColor);
							}
						}
					}
				};
			}	
		
		}, data.id, false);
	}
	
	/// <summary>
	/// Destroys the model but keeps CreateModelName, so the next OnEnable still rebuilds it.
	/// </summary>
	public void RemoveModel()
	{
		if(createdGO != null) {
			DestroyImmediate(createdGO);
		}
	}
	
	
	/// <summary>
	/// Skills beyond the unit's slot count stay visible but are drawn at alpha 100/255; e.g. with 4
	/// skills and 2 slots, icons 0 and 1 are opaque and 2 and 3 are dimmed.
	/// </summary>
	private void SetSkill(uint pcid, UnitLowData.DataInfo data)
	{
		List<SkillTablesLowData.ActionInfo> skillinfolist 	= LowDataMgr.GetSkillActions(pcid, data.defaultGrade, true);
		int skillslotmaxcount = LowDataMgr.GetUnitSkillSlotCount(data.defaultGrade);
		
		if(skillinfolist == null)
			return;
		
		for(int i = 0; i < SkillTr.Length; i++)
		{
			if(skillinfolist.Count > i)
			{
				SkillTr[i].gameObject.SetActive(true);
				SkillTr[i].spriteName = skillinfolist[i].icon;
				
				if(skillslotmaxcount > i)
				{
					SkillTr[i].color = new Color32(255, 255, 255, 255);
				}
				else
				{
					SkillTr[i].color = new Color32(255, 255, 255, 100);
				}
			}
			else
			{
				SkillTr[i].gameObject.SetActive(false);
				continue;
			}
		}
		
		var skillpassivelist 							= LowDataMgr.GetSkillPassiveData(pcid);//º¸À¯ Passive就 settriggerid°ªÀÌ 1ÀÌ°í, ºñ¸®¾ðÆ®»¡°£Ä­ÀÌ º¸À¯¸ðµÎ¸®¾ðÆ®ÀÌ´Ù.

		// The passive icon appears only for awakening value 1 and shows the first passive entry.
		if(skillpassivelist.Count > 0 && awaken == 1)
		{
			PassiveSkill.gameObject.SetActive(true);
			
			PassiveSkill.spriteName = skillpassivelist[0].icon;

		}
		else
		{
			PassiveSkill.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The detail panel opens only for units of type 1 while the town is active; otherwise an error
	/// popup or a toast appears. The panel gets a callback that rebuilds the last requested model.
	/// </summary>
	void OnClickDetail(GameObject go)
	{
		UnitLowData.DataInfo info = LowDataMgr.GetUnitData(selectpcid);
		if(info.type != 1)
		{
			StartCoroutine(UIHelper.ErrPopup("재료 유닛은 볼 수 없습니다.",()=>{},null,null,null,null,true));
			return;
		}

		if(TownState.TownActive == false)
		{
			Immortal<UIMgr>.instance.OpenToastPanel("마을에서만 이용이 가능합니다.");
			return;
		}

		System.Action<bool> e = (b) =>
		{
			CreateModel(LoadModelName);
		};

		UIMgr.Open("CollectionInfoPanel", selectpcid, awaken, e);
	}
}
