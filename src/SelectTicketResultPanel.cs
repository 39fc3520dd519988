using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SelectTicketResultPanel관련 처리
/// </summary>
public class SelectTicketResultPanel : UIBasePanel
{
	public GameObject[] EquipResultObj;
	public GameObject ResultOkBtn;
	private bool EndResult;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(ResultOkBtn).onClick = delegate(GameObject sender)
		{
			if (EndResult)
				Close();
		};
	}

	/// <summary>
	/// Always returns Not, but it closes the panel only after the reveal sequence has ended.
	/// </summary>
	public override PrevReturnType Prev()
	{
		if (EndResult == false)
			return PrevReturnType.Not;

		Close();
		return PrevReturnType.Not;
	}

	public override void LateInit()
	{
		base.LateInit();

		// StartCoroutine runs _CreateList up to its first yield at once, so EndResult is already
		// false when LateInit returns.
		EndResult = true;
		StartCoroutine(_CreateList());
	}

	/// <summary>
	/// Hides and shrinks every slot to 0.1 scale, then reveals one slot every 0.2 s. With 5 slots
	/// the whole sequence takes 5 × 0.2 + 1 = 2 s before EndResult unblocks closing.
	/// </summary>
	IEnumerator _CreateList()
	{
		EndResult = false;

		for (int i = 0; i < EquipResultObj.Length; i++)
		{
			EquipResultObj[i].gameObject.SetActive(false);
			EquipResultObj[i].transform.localScale = Vector3.one * 0.1f;
		}


		for (int i = 0; i < EquipResultObj.Length; i++)
		{
			SelectTicketEquipResultContent content = EquipResultObj[i].GetComponent<SelectTicketEquipResultContent>();
			// Slots past the end of listGacha stay hidden and get Init(null), but still take their
			// 0.2 s wait.
			if (Immortal<NetData>.instance.NewGachaData.listGacha.Count > i)
			{
				NetData.ItemData m_itemData = Immortal<NetData>.instance.NewGachaData.listGacha[i].userItem;
				EquipResultObj[i].gameObject.SetActive(true);
				content.Init(m_itemData);

				EquipResultObj[i].GetComponent<TweenScale>().PlayForward();

				string effectName = "Fx_item_gamble_01";
				// Items of star grade 6 or higher get the second effect.
				if (m_itemData.star_grade >= 6)
				{ effectName = "Fx_item_gamble_02"; }

				Create11summonEffect(effectName, content);

                SoundHelper.PlaySfxSound(SfxSoundType.BOMB_ITEM_B, 1f, false, null);
			}
			else
			{
				content.Init(null);
			}

			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(1f);
		EndResult = true;
	}

	void Create11summonEffect(string EffectName, SelectTicketEquipResultContent content)
	{
		//런타임 
		AssetbundleLoader.GetEffect(EffectName, delegate(GameObject obj)
		{
			// The effect loads through a callback, so it is dropped if the panel has been
			// deactivated by the time it arrives.
			if (null == obj || false == this.gameObject.activeInHierarchy)
				return;

			GameObject effgo_temp = GameObject.Instantiate(obj) as GameObject;

			effgo_temp.transform.parent = content.Icon.gameObject.transform;
			//조정 
			effgo_temp.transform.localPosition = Vector3.zero;
			effgo_temp.transform.localScale = Vector3.one;
			NGUITools.SetLayer(effgo_temp, (int)Layer.Effect2D);

			// Parented under the slot icon at zero offset and destroyed after 2 s.
			Destroy(effgo_temp, 2.0f);
		}, false, false);
	}
}
