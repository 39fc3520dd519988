/*
 * Makes a town unit clickable and opens its info panel on click.
 */
using UnityEngine;


public class InputTownUnit : MonoBehaviour ,IInputObject {

	NetData.UnitData unitData;
	

	
	public void Init(NetData.UnitData _unitData)
	{
		unitData = _unitData;
		BoxCollider box = GetComponent<BoxCollider>();
		
		if(box == null)
		{
			box = this.gameObject.AddComponent<BoxCollider>();
		}
		
		// The box is 2 units on each side and centred 1 unit up, so it spans from the pivot up to
		// 2 units above it.
		box.size = new Vector3(2,2,2);
		box.center = new Vector3(0,1,0);
	}
	
	public void InputEvent(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.CLICK)
		{
			// Clicks are ignored while the build-buy event is active.
			if(Immortal<UIMgr>.instance.BuildBuyEventActive)
				return;

			// The unit is stopped and faced forward before its info panel opens; the panel's
			// button resets rotation again when pressed.
			this.GetComponent<Navitest>().SetStop();
			transform.rotation = Quaternion.identity;

			GameObject obj = UIMgr.Open("UnitInfoPanel", unitData);

			obj.GetComponent<UnitInfoPanel>().SetOneButtonType("확인", () => {
				
				transform.rotation = Quaternion.identity;
				
			}, false, null, () => { });
			
			obj.GetComponent<UnitInfoPanel>().BackGround.gameObject.SetActive(true);
			obj.GetComponent<UnitInfoPanel>().bGetItemLink = true;
		
			SoundHelper.UIClickSound(211);
		}
	}
}
