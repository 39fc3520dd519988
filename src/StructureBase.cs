/*
 * Controls one village building. Init stores the server build record, converts its upgrade times
 * from milliseconds to seconds, creates a name mark and may attach a build effect. Start then
 * builds a state machine whose states are components added to this same object. Init should run
 * before Start, because Start reads subid and bbuilding to choose the setup, and the construct
 * state reads enddt. A click selects the building with a punch-scale effect and opens the village
 * menu for an empty plot or the build menu for an owned building.
 */
using UnityEngine;
using static NetData;
using FSM;
using DG.Tweening;

[AddComponentMenu("TD/Village/Structure/StructureBase")]
public class StructureBase : MonoBehaviour, IInputObject
{
	public enum STRUCTURE_STATE
	{
		READY,
		CONSTRUCT,
		PROCESS,
		UPGRADE,
	}
	
	public enum STRUCTURE_EVENT
	{
		IDLE,
		COMPLETE,
		UPGRADE,
		CONSTRUCT,
		PROCESS,
	}
	
	/// <summary>
	/// Shared by all structures: this holds the last clicked building that has server data, and it
	/// is set just before the build menu opens.
	/// </summary>
	public static GameObject SelectBuild = null;
	
	public BuildInfo 	netData{get; private set;}
	public string		pidx = string.Empty;
	public uint 		subid;
	public double 		startdt;
	public double 		enddt;
	public bool 		bbuilding = true;
	
	public Transform 	DefaultUITrans;
	private GameObject 	Effect;
	private Tweener		transTw = null;
	private GameObject ExcalmationEffect = null;
	
	/// <summary>
	/// This stays null until Start runs, so ChangeState and CheckEvent depend on Start having run
	/// first.
	/// </summary>
	FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> FSM;
	public FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> fsm { get{ return this.FSM;} }
	public bool ChangeState(STRUCTURE_EVENT event_){return this.FSM.ChangeState(event_);}
	public bool CheckEvent(STRUCTURE_EVENT event_){return this.FSM.CheckEvent(event_);}
	
	void Start(){
		Init_FSM(out this.FSM, this);
	}
	
	void OnDestroy()
	{
		BuildingBoardPanel.RemoveUI(this);
	}
	
	public void Init(BuildInfo buildData, uint _subid = 0)
	{
		subid = _subid;
		netData = buildData;
		if(netData != null)
		{
			// Server times are in milliseconds; dividing by 1000 and casting to uint drops the
			// fraction, so 1500500 ms becomes 1500 s.
			enddt = (uint)(netData.upgrade_expire_dt/1000.0d);
			startdt = (uint)(netData.upgrade_start_dt/1000.0d);
		}
		DefaultUI();
		// Only building id 1021 is turned -45 degrees about Y.
		if(netData != null &&  netData.building_id == 1021)
			this.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -45.0f, 0.0f));
		
		// Once an earlier effect has arrived, Effect is set and no second effect is spawned;
		// nothing is spawned when GamePerformance is off.
		if(netData != null && Effect == null && GameDefine.GamePerformance)
		{
			BuildLowData.DataInfo buildData1 = LowDataMgr.GetBuildData(netData.building_id);
			// Table entries of "0" are skipped.
			if(buildData1.buildEffect != "0")
				G_GameInfo.SpawnEffect(buildData1.buildEffect, 1.0f, this.transform, this.transform, Vector3.one, (effect)=>{
					if( null == effect ) return;
					Effect = effect.gameObject;
				});
		}
	}
	
	void DefaultUI()
	{
		DefaultUITrans = BuildingBoardPanel.CreateStructureNameMark(this);
	}
	
	public void InputEvent(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.CLICK)
		{
			// While the buy event is active, clicks are ignored completely, including the select
			// effect.
			if(Immortal<UIMgr>.instance.BuildBuyEventActive)
				return;

			SelectEffect();
			// Without server data the plot is treated as empty, and the village menu opens unless
			// the panel mode is FriendMenu.
			if(netData == null)
			{
				if(VillagePanel.curVillage != VillagePanel.eVillage.FriendMenu)
					UIMgr.Open("VillagePanel",VillagePanel.eVillage.VillageMenu);
			}
			else
			{
				SelectBuild = this.gameObject;
				UIMgr.Open("VillagePanel",VillagePanel.eVillage.BuildMenu, netData.building_id);
				
				SoundHelper.UIClickSound(201);
			}
		}
	}
	
	void SelectEffect()
	{
		Singleton<StructureMgr, StructureBase>.instance.ShowSelectFx(this);
		
		// Restarting a running tween avoids stacking punches, and each new tween resets the scale
		// to one when it finishes.
		if(transTw != null && transTw.IsPlaying())
		{
			transTw.Restart();
		}
		else
		{
			transTw = transform.DOPunchScale(new Vector3(0.2f, 0.4f, 0.2f), 0.3f, 10, 1.0f)
			.OnComplete(()=>{
				transform.localScale = Vector3.one;
			});
		}
	}
	
	public Vector2 GetRadiusAndHeight()
	{
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		// Without a BoxCollider, (1,1) is returned.
		if( null == box ) return Vector2.one;
		
		// The radius is the mean of width and depth, so a size of (4,6,2) gives (3,6).
		return new Vector2((box.size.x + box.size.z)*0.5f, box.size.y);
	}
	
	public void CreateExcalmation(bool bExcal)
	{
		// Any existing marker is destroyed first, so false only clears it and true replaces it.
		if(ExcalmationEffect != null) {
			Destroy(ExcalmationEffect);
			ExcalmationEffect = null;
		}
		
		if(bExcal)
		{
			AssetbundleLoader.GetEffect("Fx_action_on", 
					(GameObject eff) => {
								if(eff == null) {
									return ;
								}
								// The load is asynchronous, and this check stops two pending loads
								// from both instantiating a marker.
								if(ExcalmationEffect == null) {
									ExcalmationEffect = Instantiate(eff) as GameObject;
								}
								if(ExcalmationEffect != null ) {
									ExcalmationEffect.transform.parent = transform;
									// The marker is scaled to 5% and placed 10 units above the
									// structure's origin, on the structure's layer.
									ExcalmationEffect.transform.localScale = Vector3.one * 0.05f;
									ExcalmationEffect.transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
									
									NGUITools.SetLayer(ExcalmationEffect, gameObject.layer);
									// Passing true includes inactive children, so every
									// SetRenderQueue under the marker gets queue 3500.
									SetRenderQueue[] rqs = ExcalmationEffect.gameObject.GetComponentsInChildren<SetRenderQueue>( true );
									for( int k = 0; k < rqs.Length; ++k )
									{
										rqs[k].renderQueue = 3500;
									}
								}
							}, false, false
					);
		}
	}
	
	
	#region FSM
	static void Init_FSM( out FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> fsm, StructureBase parent )
	{
		fsm = new FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase>(parent);
		
		// When bbuilding is false the machine gets no states and Enable is never called.
		if(!parent.bbuilding)
			return;
		
		// Rune and skill subids use the product setup and every other subid uses the normal one;
		// both setups register the same states and transitions.
		switch(parent.subid)
		{
		case (uint)BUILDSUBID.RUNE:
		case (uint)BUILDSUBID.SKILL:
			StructureBase.Init_FSM_PRODUCT_BUILDING(fsm, parent.gameObject);
			break;
		default:
			StructureBase.Init_FSM_NORMAL_BUILDING(fsm, parent.gameObject);
			break;
		}
		
		fsm.Enable(true);
	}
	
	static void Init_FSM_MAIN_BUILDING( FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> fsm, GameObject go )
	{
		fsm.AddState(StructureBase.STRUCTURE_STATE.READY, go.AddComponent<StructureBase_IDLE>());
		fsm.AddState(StructureBase.STRUCTURE_STATE.UPGRADE, go.AddComponent<StructureBase_UPGRADE>());
		
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.READY, StructureBase.STRUCTURE_EVENT.UPGRADE, StructureBase.STRUCTURE_STATE.UPGRADE);
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.UPGRADE, StructureBase.STRUCTURE_EVENT.COMPLETE, StructureBase.STRUCTURE_STATE.READY);
		
		fsm.Enable(StructureBase.STRUCTURE_STATE.READY);
	}
	
	static void Init_FSM_NORMAL_BUILDING( FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> fsm, GameObject go )
	{
		// Each state is a component on this GameObject. The machine starts in READY; CONSTRUCT or
		// UPGRADE events leave READY, and COMPLETE returns to READY.
		fsm.AddState(StructureBase.STRUCTURE_STATE.READY, go.AddComponent<StructureBase_IDLE>());
		
		fsm.AddState(StructureBase.STRUCTURE_STATE.CONSTRUCT, go.AddComponent<StructureBase_CONSTRUCT>());
		fsm.AddState(StructureBase.STRUCTURE_STATE.UPGRADE, go.AddComponent<StructureBase_UPGRADE>());
		
		
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.READY, StructureBase.STRUCTURE_EVENT.CONSTRUCT, StructureBase.STRUCTURE_STATE.CONSTRUCT);
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.CONSTRUCT, StructureBase.STRUCTURE_EVENT.COMPLETE, StructureBase.STRUCTURE_STATE.READY);
		
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.READY, StructureBase.STRUCTURE_EVENT.UPGRADE, StructureBase.STRUCTURE_STATE.UPGRADE);
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.UPGRADE, StructureBase.STRUCTURE_EVENT.COMPLETE, StructureBase.STRUCTURE_STATE.READY);
		
		fsm.Enable(StructureBase.STRUCTURE_STATE.READY);
	}
	
	static void Init_FSM_PRODUCT_BUILDING( FSM<STRUCTURE_EVENT, STRUCTURE_STATE, StructureBase> fsm, GameObject go )
	{
		fsm.AddState(StructureBase.STRUCTURE_STATE.READY, go.AddComponent<StructureBase_IDLE>());
		
		fsm.AddState(StructureBase.STRUCTURE_STATE.CONSTRUCT, go.AddComponent<StructureBase_CONSTRUCT>());
		fsm.AddState(StructureBase.STRUCTURE_STATE.UPGRADE, go.AddComponent<StructureBase_UPGRADE>());
		
		
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.READY, StructureBase.STRUCTURE_EVENT.CONSTRUCT, StructureBase.STRUCTURE_STATE.CONSTRUCT);
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.CONSTRUCT, StructureBase.STRUCTURE_EVENT.COMPLETE, StructureBase.STRUCTURE_STATE.READY);
		
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.READY, StructureBase.STRUCTURE_EVENT.UPGRADE, StructureBase.STRUCTURE_STATE.UPGRADE);
		fsm.RegistEvent(StructureBase.STRUCTURE_STATE.UPGRADE, StructureBase.STRUCTURE_EVENT.COMPLETE, StructureBase.STRUCTURE_STATE.READY);
		
		fsm.Enable(StructureBase.STRUCTURE_STATE.READY);
	}
	#endregion
}
