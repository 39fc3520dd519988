/*
 * Plays an intro sequence once permission is confirmed, then runs EndCallBack and closes. LateInit
 * asks for permission first and starts the coroutine directly on success. On failure it opens the
 * permission panel with a retry action that starts the same coroutine.
 */
using UnityEngine;
using System.Collections;

using System;
public class IntroPanel : UIBasePanel {

	public GameObject[] panel;
	
	public Action EndCallBack;
	
	public override void Init ()
	{
		base.Init();
		panel[0].SetActive(false);
		panel[1].SetActive(false);

		//텍스쳐의 위치가 0,0에 위치해있기때문에 해상도비에 따른 조정이 필요할 시 설정.
		Vector3 reversescale = UIHelper.UIResolutionReveseScale(Vector3.one, false) ;
		// Both panels get the same inverse resolution scale.
		panel [1].transform.localScale = reversescale;
		panel[0].transform.localScale = reversescale;
	}
	
	public override void LateInit ()
	{
		base.LateInit ();
		
		Immortal<MinNativeMgr>.instance.CheckPermission(new Action<NativeData>(data =>
		{
			if( false == data.Success )
			{
				Action retryAction = () =>
				{
					StartCoroutine( update());
				};
				

				UIMgr.Open("PermissionCheckPanel", retryAction);
			}
			else
			{
				StartCoroutine( update());
			}
		}));

		
	}
	
	IEnumerator update()
	{
		panel[0].SetActive(true);
		panel[1].SetActive(false);
		
		int idx = 0;
		int loopCount = 0;
		while(true)
		{
			loopCount++;
			// Five half-second steps flip idx between 1 and 0, so panel[1] shows, hides, shows,
			// hides and shows, ending visible after about 2.5 seconds.
			yield return new WaitForSeconds(0.5f);
			
			idx = idx == 0 ? 1 : 0;
			
			panel[1].SetActive(1 == idx);
			
			if(loopCount == 5)
				break;
		}

		panel[0].SetActive(false);
		
		
		UITexture texture = panel[1].GetComponent<UITexture>();
		
		float alpha = 255f;
		
		while(true)
		{
			// Alpha drops from 255 by 400 per second, reaching zero after about 0.64 seconds.
			alpha -= 400f *Time.deltaTime;
			if(alpha <= 0)
				break;
			
			texture.color = new Color32(255,255,255, (byte)alpha);
			
			yield return null;
		}
		
		// EndCallBack has no null check, so it must be set before the sequence reaches this line.
		EndCallBack();
		Close();
	}
}
