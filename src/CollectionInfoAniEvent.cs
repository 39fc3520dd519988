/*
 * Receives animation event callbacks for a unit shown in a collection info view; only PlaySound
 * and SpawnFx do anything, and the other handlers are empty.
 */
using UnityEngine;
using System;

public class CollectionInfoAniEvent : MonoBehaviour
{
	public CollectionInfoPanel parent;
	
	public Unit MyUnit;
	public int NowSkillIdx;
	
	public NetData.SkillDataGrop _SkillGroupInfo;
	
	public void SkillUse(int verifyId)
	{
		
	}
	
	public void Attack(float DamageRatio = 1f)
	{
	}
	
	public void AttackEnd()
	{
	}
	
	public void DieEnd()
	{
	}

	public void SkillUse_Child(int childGroupID)
	{
	}

	public void SkillEnd()
	{
	}
	
	public void CameraShake(float ShakePower)
	{
	}

	public void PlaySound(int soundID)
	{
		// The event passes an int ID, which is cast to uint for SoundHelper.
		SoundHelper.PlaySfxSound((uint)soundID);
	}
	
	public void SkillMove(string SpawnProjectile)
	{
	}
	
	public void DoAction(int actionID)
	{
	}


	// 속성별 이펙트 생성
	public void SpawnFx(string effectName)
	{
		if (MyUnit == null)
			return;

		// For names containing "TerFx_", the marker is removed and the unit's property value is
		// appended, so "TerFx_Hit" with property 2 becomes "Hit2". A unit that is neither Pc nor
		// Npc spawns nothing here.
		if (effectName.Contains("TerFx_"))
		{
			effectName = effectName.Replace("TerFx_", string.Empty);
			if (MyUnit is Pc)
			{
				effectName += LowDataMgr.GetUnitData((MyUnit as Pc).syncData.LowID).property.ToString();
				MyUnit.SpawnEffect(effectName, 1.0f, MyUnit.transform);
			}
			else if (MyUnit is Npc)
			{
				effectName += LowDataMgr.GetUnitData((MyUnit as Npc).enemyInfo.UnitId).property.ToString();
				MyUnit.SpawnEffect(effectName, 1.0f, MyUnit.transform);
			}
		}
		else
			MyUnit.SpawnEffect(effectName, 1.0f, MyUnit.transform);
	}
}
