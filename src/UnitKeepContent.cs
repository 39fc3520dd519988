/*
 * Shows one kept unit as a clickable slot. Init takes an optional NetData.UnitData, and DataUpdate
 * either hides the view panel when there is none or fills the icon, level and grade stars from it.
 * A click passes this slot to CallBack once and then clears it, so later clicks do nothing until a
 * new callback is assigned.
 */
using System;

public class UnitKeepContent : SlotBase
{

    public UnityEngine.GameObject	Viewpanel;
    public UISprite ICon;
    public UISprite StarSprite;
    public UILabel  LvLbl;
    
	public NetData.UnitData unitdata;

    public Action<UnitKeepContent> CallBack;


    void Awake() 
    {
    	UIEventListener.Get (gameObject).onClick = (go) => {
    		
            if(unitdata==null)
                return;

            if(CallBack!=null)
            {
                CallBack(this);
                CallBack=null;
            }    			
    	};
    		
    }

    public override void Init(params object[] _baseData)
    {


        // A null or empty argument list, or a first entry that is not a UnitData, leaves unitdata
        // null (the as cast yields null) and the panel hidden.
        if (_baseData!=null && _baseData.Length>0 && _baseData[0]!=null ) {
            unitdata= _baseData[0] as NetData.UnitData;

        }else{
            unitdata=null;
            
        }
        DataUpdate ();
      
    }

    private void DataUpdate()
    {
        if(unitdata==null)
        {
            Viewpanel.SetActive( false);
            return;
        }else{
            Viewpanel.SetActive( true);

        }
        
        var gradeInfo = LowDataMgr.GetUnitGradeData(unitdata.pc_id, unitdata.star_grade, unitdata.pc_awaken_type);
        var unit=LowDataMgr.GetUnitResourceData (gradeInfo.resource);

        // The icon is set by sprite name on the sprite's current atlas.
        ICon.spriteName = unit.icon;
        LvLbl.text = DataManager.GetUnitLevel(unitdata.star_grade,unitdata.pc_exp,unitdata.pc_transcend_grade).ToString();
        UIHelper.ChangeGradeSprite(StarSprite,unitdata.star_grade, 1,unitdata.pc_awaken_type,(byte)unitdata.pc_transcend_grade);
    }

}
