using System;

/// <summary>
/// A unit of the enemy table.
/// </summary>
public class Npc : Unit
{
	public uint NpcLowID;
	public UnitLowData.EnemyInfo enemyInfo;

	// The spawner that made this npc, if any.
	public ISpawner spawnner;

	protected override void Awake()
	{
		base.Awake();
		UnitType = UnitType.Npc;
	}

	/// <summary>
	/// args: group number, team id, level, enemy table id.
	/// </summary>
	public override void Init(object[] args)
	{
		NpcLowID = Convert.ToUInt32(args[3]);
		enemyInfo = LowDataMgr.GetUnitOfEnemyData(NpcLowID);
		LowDataMgr.NpcCompositionData data = new LowDataMgr.NpcCompositionData();
		data.Info = enemyInfo;
		data.abilityInfo = LowDataMgr.GetUnitAbilityData(NpcLowID);

		CharInfo = new GameCharacterInfo(GK_StatGenerator.GenerateDefaultStats(data), data.abilityInfo, null, enemyInfo, Convert.ToInt32(args[2]));
		CharInfo.Property = (eUnitProperty)enemyInfo.property;

		ResourceLowData.AniInfo[] aniDatas;
		UnitDataFactory.SetupDefaultAnimForNpc(NpcLowID, out aniDatas);
		Animator.Init(Model.Main, null, aniDatas);
		SkillCtlr.UnitId = NpcLowID;

		base.Init(args);
	}
}
