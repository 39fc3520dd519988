/*
 * Unity component storing a skill id, set through SetSkillId or directly, plus a public flag that
 * starts false.
 */
using UnityEngine;

public class SkillSettingId : MonoBehaviour
{
	public uint SkillId = 0;
	public bool bSettingcomplete = false;

	public void SetSkillId(uint skillid)
	{
		SkillId = skillid;
	}
}
