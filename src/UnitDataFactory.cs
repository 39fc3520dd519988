/// <summary>
/// Builds a unit's animation rows from its resource row. The first entries follow eAnimName, so an
/// eAnimName value indexes its row; the unit's other clips follow (entry 22 is the intro).
/// </summary>
public static class UnitDataFactory
{
	public static void SetupDefaultAnimForUnit(uint unitId, byte grade, uint awaken, out ResourceLowData.AniInfo[] aniDatas)
	{
		UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeData(unitId, grade, awaken);
		SetupAnim(gradeInfo != null ? LowDataMgr.GetUnitResourceData(gradeInfo.resource) : null, out aniDatas);
	}

	public static void SetupDefaultAnimForNpc(uint npcId, out ResourceLowData.AniInfo[] aniDatas)
	{
		UnitLowData.EnemyInfo enemyInfo = LowDataMgr.GetUnitOfEnemyData(npcId);
		SetupAnim(enemyInfo != null ? LowDataMgr.GetUnitResourceData(enemyInfo.resource) : null, out aniDatas);
	}

	// No resource row gives no rows.
	static void SetupAnim(ResourceLowData.UnitInfo res, out ResourceLowData.AniInfo[] aniDatas)
	{
		if (res == null)
		{
			aniDatas = new ResourceLowData.AniInfo[0];
			return;
		}

		uint[] ids = new uint[]
		{
			res.aniIdle01, res.aniRun, res.aniDash01,
			res.AniAttack01, res.AniAttack02, res.AniAttack03, res.AniAttack04, res.aniAttack01F,
			res.aniDie01, res.aniVictory,
			res.aniWork, res.aniHit01,
			res.AniSkill01, res.AniSkill02, res.AniSkill03, res.AniSkill04,
			res.aniBerserker, res.aniCallSummons, res.aniStun, res.aniDodge,
			res.aniStand, res.aniDown, res.aniIntro, res.aniSpecial,
		};

		aniDatas = new ResourceLowData.AniInfo[ids.Length];
		for (int i = 0; i < ids.Length; i++)
			aniDatas[i] = LowDataMgr.GetAniResourceData(ids[i]);
	}
}
