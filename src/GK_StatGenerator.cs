/*
 * Builds a unit's stat dictionary with one Attribute per AbilityType, each holding a base value
 * plus named BaseAttribute contributions. GenerateTotalStatsFromNetData picks the data source
 * (own, helper, friend or target) and starts from GenerateDefaultStats. It then adds equipment
 * through JoinItemStats, set bonuses through JoinSetItemStats, building buffs through
 * JoinBuildingStats and, for the own team, account buffs. Contributions are added to named
 * entries, so repeated sources with the same name sum into one entry. ComputeLevelForStats runs
 * separately and overwrites the zero "UnitLevelAbility" entries that the default stats create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kpro;
using UnityEngine;
using Attribute = Kpro.Attribute;

/// <summary>
/// GK_StatGenerator.cs
/// 스탯 계산기.
/// 특정 캐릭터 관련된 스탯만 합산한다.
/// (ex, 유닛 기본 + 아이템 + 훈련소 합산은 가능하지만, 팀 전체 보유효과 합산은 하지 않는다.)
/// 각 스탯의 이름은 영문 대문자 표기법(Standard)이다. 
/// (ex, Normal => N, Attack => Atk, AttackRate = AtkRate, Critical => Cri, CriticalDamage => CriDmg, CriticalDamageRate => CriDmgRate)
/// </summary>

public class GK_StatGenerator
{
	/// <summary>
	/// Every key made by GeneratorEmptyStats uses BaseStatOwnerName as its owner; ItemStatOwnerName
	/// matches the literal that item code uses when it has to create a missing key.
	/// </summary>
	public const string BaseStatOwnerName = "StatOwner";
	public const string ItemStatOwnerName = "ItemStatOwner";
	public const string ItemPrefixName = "Item";


	/// <summary>
	/// Uses the global NetData with both flags off, so a nonzero teamID reads the target unit's
	/// data.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GenerateTotalStats(uint unitGsn, byte teamID)
	{
		return GenerateTotalStatsFromNetData(Immortal<NetData>.instance, unitGsn, teamID, false);
	}
	
	public static Dictionary<AbilityType, Attribute> GenerateTotalStatsFromNetData(NetData netData, uint unitGsn, byte teamID, bool helper = false, bool friend = false)
	{
		//스파링 팀의 경우는 팀번호 0 으로 넣어줘야한다.
		if (G_GameInfo.GameInfo != null && G_GameInfo.GameMode == GAME_MODE.PVP && PVPGameInfo.PvpType == ePVPTYPE.SPARRING)
		{
			// With team 0, the rest of this method reads the local player's own unit, items and
			// buildings, and applies account buffs.
			teamID = 0;
		}


		// A null source yields an empty dictionary, not one from GeneratorEmptyStats, so callers
		// indexing by AbilityType must expect missing keys.
		if(null == netData)
		{
			return new Dictionary<AbilityType, Attribute>();
		}

		NetData.UnitData prevInfo = null;
		// Team 0 with no flags reads the player's own data. Otherwise helper takes priority over
		// friend, and with neither flag the target unit is read. The same order repeats for items
		// and buildings.
		if (teamID == 0 && !helper && !friend)
		{
			prevInfo = netData.GetUnitData(unitGsn);
		}
		else if (helper)
		{
			prevInfo = netData.GetHelperUnitData(unitGsn);
		}
		else if (friend)
		{
			prevInfo = netData.GetFriendUnitData(unitGsn);
		}
		else
		{
			prevInfo = netData.GetTargetUnitData(unitGsn);
		}

		if (prevInfo == null)
		{
			return new Dictionary<AbilityType, Attribute>();
		}
		// The transcend grade is narrowed to byte for the composition lookup.
		LowDataMgr.UnitCompositionData data = LowDataMgr.GetCompositionDataOfUnit(prevInfo.pc_id, prevInfo.star_grade, prevInfo.pc_awaken_type, (byte)prevInfo.pc_transcend_grade);

		Dictionary<AbilityType, Attribute> stats = GenerateDefaultStats(data);

		List<NetData.ItemData> items = null;
		if (teamID == 0 && !helper && !friend)
		{
			items = netData.GetUnitEquippedItems(unitGsn);
		}
		else if (helper)
		{
			items = netData.GetHelperUnitEquippedItems(unitGsn);
		}
		else if (friend)
		{
			items = netData.GetFriendUnitEquippedItems(unitGsn);
		}
		else
		{
			items = netData.GetTargetUnitEquippedItems(unitGsn);
		}
		JoinItemStats(ref stats, items.ToArray());
		// Only non-accessory items count toward the set bonus; for example, four armour pieces and
		// two accessories pass 4.
		int idx = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (!items[i].IsAccessory())
			{
				idx++;
			}
		}
		// Set bonuses are skipped when nothing is equipped.
		if (items.Count > 0)
		{
			JoinSetItemStats(ref stats, data.dataInfo.setId, idx);
		}
		
		JoinBuildingStats(ref stats, teamID, helper, friend);

		// The buff level comes from the local user's account experience, even when the unit itself
		// was read from helper or friend data.
		if(teamID == 0 || G_GameInfo._GameInfo == null)
		{
			// 군단레벨 버프 계산

			ExpLowData.AccountInfo info = DataManager.GetAccountExpData(Immortal<NetData>.instance.userInfo.account_exp);

			if(info.buffAtk != 0f)
			{
				// Table buff values are fractions. Multiplying by 100 and passing PERCENT lets
				// ApplyValueToStat divide back, so 0.1 becomes 10 and then 0.1 again in an
				// "AccountBuff" entry at depth 1.
				GK_StatGenerator.ApplyValueToStat(ref stats, AbilityType.AttackRate, "AccountBuff", info.buffAtk * 100f, StatValueType.PERCENT, 1);
			}

			if(info.buffDef != 0f)
			{
				GK_StatGenerator.ApplyValueToStat(ref stats, AbilityType.DefenceRate, "AccountBuff", info.buffDef * 100f, StatValueType.PERCENT, 1);
			}

			if(info.buffHp != 0f)
			{
				GK_StatGenerator.ApplyValueToStat(ref stats, AbilityType.MaxHpRate, "AccountBuff", info.buffHp * 100f, StatValueType.PERCENT, 1);
			}
		}

		return stats;
	}

	/// <summary>
	/// Variant for a unit passed in directly. The transcend grade is passed as 0, items come from
	/// the friend-item lookup, and building buffs use the local player's own data. No account buff
	/// is added.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GenerateTotalStatsFromNetData(NetData.UnitData unitNetData, List<UnitLowData.RelationInfo> relation = null)
	{
		LowDataMgr.UnitCompositionData data = LowDataMgr.GetCompositionDataOfUnit(unitNetData.pc_id, unitNetData.star_grade, unitNetData.pc_awaken_type, 0);
		
		Dictionary<AbilityType, Attribute> stats = GenerateDefaultStats(data);

		List<NetData.ItemData> items = Immortal<NetData>.instance.GetFriendUnitEquippedItems(unitNetData);
		JoinItemStats(ref stats, items.ToArray());
		int idx = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (!items[i].IsAccessory())
			{
				idx++;
			}
		}
		if (items.Count > 0)
		{
			JoinSetItemStats(ref stats, data.dataInfo.setId, idx);
		}

		JoinBuildingStats(ref stats, 0);

		
		return stats;
	}
		
	/// <summary>
	/// Every AbilityType gets an Attribute with value 0, multiplier 0 and depth 0, so later code
	/// can index any key.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GeneratorEmptyStats()
	{
		Dictionary<AbilityType, Attribute> result = new Dictionary<AbilityType, Attribute>();
		
		Type aType = typeof(AbilityType);
		Array allAbility = Enum.GetValues(aType);
		foreach (AbilityType att in allAbility)
		{
			// Enum.GetValues lists aliased members that share a number separately; this check
			// keeps Add from throwing on the repeated key.
			if (result.ContainsKey(att))
			{
				continue;
			}
			
			//보유 효과 처럼 레벨과 관계 없이 입력 되는 값들은 Security로 처리가 되면 안된다.
			//그래서 일단 이렇게 기본으로 만든다.
			result.Add(att, new Attribute(0f, 0f, BaseStatOwnerName, 0));
		}

		return result;
	}

	/// <summary>
	/// Plain float counterpart with the same duplicate-key guard.
	/// </summary>
	public static Dictionary<AbilityType, float> UIGeneratorEmptyStats()
	{
		Dictionary<AbilityType, float> result = new Dictionary<AbilityType, float>();
		
		Type aType = typeof(AbilityType);
		Array allAbility = Enum.GetValues(aType);
		foreach (AbilityType att in allAbility)
		{
			if (result.ContainsKey(att))
			{
				continue;
			}
			result.Add(att, 0);
		}
		
		return result;
	}

	/// <summary>
	/// Only attack, defence, max HP, HP regen and attack range are flagged Security here; every
	/// other stat is a plain value.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GenerateDefaultStats(LowDataMgr.UnitCompositionData data)
	{
		Dictionary<AbilityType, Attribute> result = GeneratorEmptyStats();

		// When a transcend row exists, its atk, def and hp replace the grade data for those three
		// stats.
		UnitLowData.TranscendInfo trans = LowDataMgr.GetTranscendInfo(data.Transcend, data.dataInfo.id);

		// Attack
		//UnitLevelAbility와는 별도 룰을 가져가야 한다.
		result[AbilityType.Attack].Security = true;

		if (trans != null)
		{
			result[AbilityType.Attack].Value  = (float)trans.atk;
		}
		else
		{
			result[AbilityType.Attack].Value  = (float)data.gradeInfo.atk;
		}
		
		// This zero entry is the slot ComputeLevelForStats overwrites with level growth; without
		// it, that method would add a new entry instead.
		result[AbilityType.Attack].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));
		
		// Defence
		result[AbilityType.Defence].Security = true;

		if (trans != null)
		{
			result[AbilityType.Defence].Value = (float)trans.def;
		}
		else
		{
			result[AbilityType.Defence].Value = (float)data.gradeInfo.def;
		}

		result[AbilityType.Defence].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));

		// Hp
		result[AbilityType.MaxHp].Security = true;

		if (trans != null)
		{
			result[AbilityType.MaxHp].Value = (float)trans.hp;
		}
		else
		{
			result[AbilityType.MaxHp].Value = (float)data.gradeInfo.hp;
		}
		
		result[AbilityType.MaxHp].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));

		// CriRate
		result[AbilityType.CriticalChance].Value = (float)data.gradeInfo.criticalChance / 1000000f; // Million scale

		// CriRateDamage
		result[AbilityType.CriticalDamageRate].Value = (float)data.gradeInfo.criticalDamage / 1000000f; // Million scale

		// HpRegen
		result[AbilityType.HpRegen].Security = true;
		result[AbilityType.HpRegen].Value = (float)data.gradeInfo.regenHp;

		// AtkRange
		result[AbilityType.AtkRange].Security = true;
		result[AbilityType.AtkRange].Value = data.abilityInfo.range;

		result[AbilityType.AtkAngle].Value = data.abilityInfo.angle;

		// AtkSpeed
		result[AbilityType.AtkSpeed].Value = data.abilityInfo.attackSpeed;

		// MoveSpeed
		result[AbilityType.MoveSpeed].Value = data.abilityInfo.moveSpeed;

		// Resistance
		result[AbilityType.KnockBackResist].Value = data.gradeInfo.knockBack;
		result[AbilityType.FreezeResist].Value = (float)data.gradeInfo.freezeResistance;
		result[AbilityType.MetResist].Value = (float)data.gradeInfo.metResistance;
		result[AbilityType.ConfusionResist].Value = (float)data.gradeInfo.confusionResistance;
		result[AbilityType.StunResist].Value = (float)data.gradeInfo.stunResistance;
		result[AbilityType.DownResist].Value = (float)data.gradeInfo.downResistance;
		result[AbilityType.FlyResist].Value = (float)data.gradeInfo.flyResistance;

		// Like the critical values, these table integers are divided by 1,000,000, so 150000
		// becomes 0.15.
		result[AbilityType.AttriButeAtk].Value = (float)data.gradeInfo.attributeAtk 
			/ 1000000f; // Million scale
		result[AbilityType.AttriButeDcreAtk].Value = (float)data.gradeInfo.attributeDcreAtk 
			/ 1000000f; // Million scale
		return result;
	}

	/// <summary>
	/// NPC variant: the same fields come from one Info row plus ability data, with no transcend
	/// lookup and no Security flags.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GenerateDefaultStats(LowDataMgr.NpcCompositionData data)
	{
		Dictionary<AbilityType, Attribute> result = GeneratorEmptyStats();
		
		// Attack
		result[AbilityType.Attack].Value  = (float)data.Info.atk;
		result[AbilityType.Attack].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));
		
		// Defence
		result[AbilityType.Defence].Value = (float)data.Info.def;
		result[AbilityType.Defence].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));

		// Hp
		result[AbilityType.MaxHp].Value = (float)data.Info.hp;
		result[AbilityType.MaxHp].Add(new BaseAttribute(0f, 0f, "UnitLevelAbility", 0));
		
		result[AbilityType.CriticalChance].Value = (float)data.Info.criticalChance / 1000000f; // Million scale

		// CriRateDamage
		result[AbilityType.CriticalDamageRate].Value = (float)data.Info.criticalDamage /
			1000000f; // Million scale

		// HpRegen
		result[AbilityType.HpRegen].Value = (float)data.Info.regenHp;

		result[AbilityType.AtkRange].Value = data.abilityInfo.range;

		result[AbilityType.AtkAngle].Value = data.abilityInfo.angle;

		result[AbilityType.AtkSpeed].Value = data.abilityInfo.attackSpeed;

		result[AbilityType.MoveSpeed].Value = data.abilityInfo.moveSpeed;

		result[AbilityType.KnockBackResist].Value = data.Info.knockBack;
		result[AbilityType.FreezeResist].Value = (float)data.Info.freezeResistance;
		result[AbilityType.MetResist].Value = (float)data.Info.metResistance;
		result[AbilityType.ConfusionResist].Value = (float)data.Info.confusionResistance;
		result[AbilityType.StunResist].Value = (float)data.Info.stunResistance;
		result[AbilityType.DownResist].Value = (float)data.Info.downResistance;
		result[AbilityType.FlyResist].Value = (float)data.Info.flyResistance;

		result[AbilityType.AttriButeAtk].Value = (float)data.Info.attributeAtk
			/ 1000000f; // Million scale
		result[AbilityType.AttriButeDcreAtk].Value = (float)data.Info.attributeDcreAtk
			/ 1000000f; // Million scale
		return result;
	}

	/// <summary>
	/// Same result as GeneratorEmptyStats, for callers with no table data.
	/// </summary>
	public static Dictionary<AbilityType, Attribute> GenerateDefaultStats()
	{
		Dictionary<AbilityType, Attribute> result = GeneratorEmptyStats();
		return result;
	}

	/// <summary>
	/// For each item, adds its primary stat, enchant growth, main and sub options and gem into
	/// stats. Items missing from the equipment table are skipped, and the method returns false only
	/// for a null array.
	/// </summary>
	public static bool JoinItemStats(ref Dictionary<AbilityType, Attribute> stats, params NetData.ItemData[] itemDatas)
	{
		if (itemDatas == null)
		{
			return false;
		}

		int length = itemDatas.Length;
		for (int idx = 0; idx < length; idx++)
		{
			NetData.ItemData itemData = itemDatas[idx];

			String primaryName = "Equipment";
			String subName = "EquipmentOption";

			EquipmentLowData.DataInfo itemLowData = LowDataMgr.GetEquipmentData(itemData.item_id);
			if (itemLowData == null)
			{
				continue;
			}

			// The enchant table is looked up at grade 15 at most; growth above 15 is applied by
			// the loops below.
			EquipmentLowData.EnchantmentInfo enchantData = LowDataMgr.GetEquipmentEnchantData(itemLowData.equipmentType, itemData.star_grade,
																							  itemData.enchant_grade > 15? 15 : itemData.enchant_grade);
			EquipmentLowData.GradeInfo gradeData = LowDataMgr.GetEquipmentGradeData(itemData.item_id, itemData.star_grade);

			AbilityType primaryType = (AbilityType)gradeData.abilityType;
			StatValueType primaryValueType = (StatValueType)gradeData.valueType;

			// One for multiplier value should be 1,000,000.
			float[] enchantRateUps = new float[5];

			// Rates come from config keys ending 16 through 20 (10 + 6 + e for e = 0..4), scaled
			// from millionths. Enchant step e reads entry e - 15, so the array covers steps 15 to
			// 19.
			for (int e = 0; e < enchantRateUps.Length; e++)
				enchantRateUps[e] = LowDataMgr.GetConfigValue("Equipment_OptionForce_" + (10 + 6 + e))
				/ 1000000.0f;

			// Primary 능력치 더함
			float primaryValue = 0;

			// ABSOLUTE values are used as they are; any other type is stored in millionths, so
			// 50000 becomes 0.05.
			if (primaryValueType == StatValueType.ABSOLUTE)
			{
				primaryValue = (float)(gradeData.value + enchantData.value);
			}
			else
			{
				primaryValue = (float)(gradeData.value + enchantData.value) / 1000000.0f;
			}

			// 15 강 이상에 대한 계산
			if (itemData.enchant_grade > 15)
			{
				// Each step above 15 adds the current value times that step's rate, rounded up to
				// four decimals for positive values: scale by 10000, truncate and increment any
				// fraction, then scale back. For example, 0.12345 becomes 1234.5, then 1235,
				// adding 0.1235. Growth compounds because each step uses the value already grown.
				for (int e = 15; e < itemData.enchant_grade; e++)
				{
					float val = primaryValue * enchantRateUps[e - 15] * 10000.0f;

					if (val % 1 != 0)
					{
						int val2 = (int)val;
						val2++;
						val = val2;
					}

					val = val * 0.0001f;

					primaryValue += val;
				}
			}

			// 키 값 없으면 새로 만들어 준다.
			if (!stats.ContainsKey(primaryType))
			{
				// A key created here gets the item value as its base and then also receives the
				// "Equipment" entry below.
				stats.Add(primaryType, new Attribute(primaryValue, 0f, "ItemStatOwner", 0));
			}

			// 1차 옵션이 존재하지 않으면 새로 만들어 준다.
			BaseAttribute primaryAtt = stats[primaryType].Find(primaryName);
			// All items feed one shared "Equipment" entry per stat, so values from several items
			// sum.
			if (primaryAtt != null)
			{
				primaryAtt.Value += primaryValue;
			}
			else
			{
				stats[primaryType].Add(new BaseAttribute(primaryValue, 0f, primaryName, 0));
			}

			// 메인 서브 반복문
			for (int subIdx = itemData.main_opt_id_arr.Length, i = 0; i < subIdx; i++)
			{
				//값이 비어있는 스탯은 건너 뜁니다.
				if (itemData.main_opt_id_arr[i] == 0)
				{
					continue;
				}

				// Value
				float value = itemData.main_opt_value_arr[i];

				// 15 강 이상에 대한 계산
				if (itemData.enchant_grade > 15)
				{
					//강화 효과
					for (int e = 15; e < itemData.enchant_grade; e++)
					{
						float val = value * enchantRateUps[e - 15] * 10000.0f;

						if (val % 1 != 0)
						{
							int val2 = (int)val;
							val2++;
							val = val2;
						}

						val = val * 0.0001f;

						value += val;
					}
				}
				
				// The grown value is truncated to int before ApplyItemOptionToStat scales it;
				// every main option goes into the shared "EquipmentOption" entry.
				ApplyItemOptionToStat(ref stats, itemData.main_opt_id_arr[i], (int)value,  subName);
			}

			//악세사리 확정 옵션 설정
			if (itemData.IsAccessory())
			{
				// The sub option id is written back onto the passed item data, so the change
				// persists on that object.
				itemData.sub_opt_id = itemData.SetAccessorySubOpt();
			}

			// 서브 옵션의 응용 방식
			if (itemData.sub_opt_id != 0)
			{
				// Value
				float value = itemData.sub_opt_value;

				// Accessories ignore the rolled sub value and use the option table's maximum
				// instead.
				if (itemData.IsAccessory())
				{
					//최대 수치 확인하여 넣어주기
					value = LowDataMgr.GetEquipmentOptionData((ushort)itemData.sub_opt_id).maxValue;
				}


				// 15 강 이상에 대한 계산
				if (itemData.enchant_grade > 15)
				{
					for (int e = 15; e < itemData.enchant_grade; e++)
					{
						float val = value * enchantRateUps[e - 15] * 10000.0f;

						if (val % 1 != 0)
						{
							int val2 = (int)val;
							val2++;
							val = val2;
						}

						val = val * 0.0001f;

						value += val;
					}
				}

				ApplyItemOptionToStat(ref stats, itemData.sub_opt_id, (int)value, subName);
			}

			if (itemData.gem_slot_1 > 0)
			{
				//젬
				GemLowData.DataInfo gem = LowDataMgr.GetGemData(itemData.gem_slot_1);

				// Maps gem ability codes to stats. An unknown code leaves primaryType as the
				// item's primary stat from its grade data.
				switch (gem.abilityType)
				{
					case 101:
						primaryType = AbilityType.Attack;
						break;
					case 102:
						primaryType = AbilityType.Defence;
						break;
					case 103:
						primaryType = AbilityType.MaxHp;
						break;
					case 104:
						primaryType = AbilityType.AttackRate;
						break;
					case 105:
						primaryType = AbilityType.DefenceRate;
						break;
					case 106:
						primaryType = AbilityType.MaxHpRate;
						break;
					case 107:
						primaryType = AbilityType.CriticalChance;
						break;
					case 108:
						primaryType = AbilityType.CriticalDamageRate;
						break;
					default:
						//젬 관련 수치가 없음...
						break;

				}


				// 키 값 없으면 새로 만들어!
				if (!stats.ContainsKey(primaryType))
				{
					stats.Add(primaryType, new Attribute(gem.value, 0f, "ItemStatOwner", 0));
				}

				// The gem's code, as a string, names the entry, so gems with the same code sum
				// together; the value is scaled by the gem's value type.
				ApplyValueToStat(ref stats, primaryType, gem.abilityType.ToString(), gem.value, (StatValueType)gem.valueType);
			}
		}

		return true;
	}
	/// <summary>
	/// itemCount selects which set rows apply. A valMesure of 1 keeps the raw value; otherwise the
	/// value is divided by 10,000 (500 becomes 0.05) before ApplyValueToStat, which divides again
	/// by 100 for PERCENT. Each entry is named by set and stat, for example "SetItem_3_7".
	/// </summary>
	public static void JoinSetItemStats(ref Dictionary<AbilityType, Attribute> stats, uint setID, int itemCount)
	{
		List<UnitLowData.EquipmentSetInfo> setInfo = LowDataMgr.GetUnitEquipmentSet(setID, itemCount);
		for (int idx = 0; idx < setInfo.Count; idx++)
		{
			EquipmentLowData.AbilityInfo typeInfo = LowDataMgr.GetEquipmentAbilityInfo((ushort)setInfo[idx].abilityType);

			float value = typeInfo.valMesure == 1 ? setInfo[idx].value : (float)setInfo[idx].value / 10000.0f;

			ApplyValueToStat(ref stats, (AbilityType)typeInfo.typeIdx, "SetItem_" + setID + "_" + typeInfo.typeIdx, value, (StatValueType)typeInfo.valMesure);
		}
	}

	/// <summary>
	/// The applied amount is optionValue times the option's multiplyValue. An empty attrName falls
	/// back to the option id as the entry name.
	/// </summary>
	public static void ApplyItemOptionToStat(ref Dictionary<AbilityType, Attribute> stats, uint optionID, int optionValue, string attrName = "")
	{
		EquipmentLowData.OptionInfo optInfo = LowDataMgr.GetEquipmentOptionData(optionID);
		EquipmentLowData.AbilityInfo typeInfo = LowDataMgr.GetEquipmentAbilityInfo((ushort)optInfo.abilityType);
		
		ApplyValueToStat(ref stats, (AbilityType)typeInfo.typeIdx, string.IsNullOrEmpty(attrName) ? optInfo.id.ToString() : attrName, optionValue * optInfo.multiplyValue, (StatValueType)typeInfo.valMesure);
	}

	/// <summary>
	/// Stat keys not in the dictionary are ignored, with a log only in test mode. PERCENT values
	/// are divided by 100 and added to the entry named attrName. That entry is created at the given
	/// depth on first use; later calls with the same name add to it and keep the first depth.
	/// </summary>
	public static void ApplyValueToStat(ref Dictionary<AbilityType, Attribute> stats, AbilityType abilityType, string attrName, float applyingValue, StatValueType valueType, int depth = 0)
	{
		if(!stats.ContainsKey(abilityType))
		{
			if (GameDefine.TestMode)
			{
				Debug.LogWarning("존재하지 않는 AbilityType입니다!! : " + abilityType);
			}
			return;
		}
		
		Attribute targetAttr = stats[abilityType];
		
		// apply value
		float applyingVal = valueType == StatValueType.PERCENT ? applyingValue / 100.0f : applyingValue;
		
		// get BaseAttribute if nothing, make a new one.
		BaseAttribute applier = targetAttr.Find(attrName);
		if(null == applier)
		{
			applier = new BaseAttribute(0f, 0f, attrName, depth);
			targetAttr.Add(applier);
		}
		applier.Value += applyingVal;
	}

	/// <summary>
	/// 건물 효과
	/// </summary>
	/// <param name="stats"></param>
	public static void JoinBuildingStats(ref Dictionary<AbilityType, Attribute> stats, byte TeamID, bool helper = false, bool friend = false)
	{
		List<BuildLowData.DataInfo> dataInfoList = LowDataMgr.GetBuildBuffInfoList();
		for (int i = 0; i < dataInfoList.Count; i++)
		{
			BuildLowData.OptionInfo optInfo = LowDataMgr.GetBuildOptionData(dataInfoList[i].id);
			AbilityType abilityType = (AbilityType)optInfo.abilityType;
			String name = "BuildBuff";
			NetData.BuildInfo buildInfo = null;
			if (TeamID == 0 && !helper && !friend)
			{
				buildInfo = Immortal<NetData>.instance.GetBuildData(dataInfoList[i].id);
			}
			else if (helper)
			{
				buildInfo = Immortal<NetData>.instance.GetHelperBuildData(dataInfoList[i].id);
			}
			else if (friend)
			{
				buildInfo = Immortal<NetData>.instance.GetFriendBuildData(dataInfoList[i].id);
			}
			else
			{
				buildInfo = Immortal<NetData>.instance.GetTargetBuildData(dataInfoList[i].id);
			}

			if (buildInfo == null)
			{
				continue;
			}

			// Level 1 gives value01, and each further level adds enchant; for example, value01 10,
			// enchant 2 and level 5 give 18.
			float applyValue = optInfo.value01 + (buildInfo.building_level - 1) * optInfo.enchant;

			if (!stats.ContainsKey(abilityType))
			{
				stats.Add(abilityType, new Attribute(applyValue, 0f, name, 1));
			}

			// Several buildings affecting the same stat sum into one "BuildBuff" entry.
			BaseAttribute buildingAttr = stats[abilityType].Find(name);
			if (buildingAttr == null)
			{
				stats[abilityType].Add(new BaseAttribute(applyValue, 0f, name, 1));
			}
			else
			{
				buildingAttr.Value += applyValue;
			}
		}

		
	}
	
	/// <summary>
	/// 레벨로 인한 스탯 계산
	/// </summary>
	/// <param name="stats"></param>
	public static void ComputeLevelForStats(ref Dictionary<AbilityType, Attribute> stats, UnitLowData.GradeInfo gradeInfo, int curLevel)
	{
		if(curLevel <= 1)
		{
			return;
		}
		
		float newAtk   = 0;
		float newDef   = 0;
		float newHp    = 0;
		
		DataManager.ComputeUnitGrowthStats(gradeInfo, curLevel, out newAtk, out newDef, out newHp);
		ComputeLevelForStats(ref stats, newAtk, newDef, newHp);
	}
	
	/// <summary>
	/// 적은 다른 데이터를 사용함...
	/// </summary>
	public static void ComputeLevelForStats(ref Dictionary<AbilityType, Attribute> stats, UnitLowData.EnemyInfo enemyInfo, int curLevel)
	{
		if(curLevel <= 1)
		{
			return;
		}
		float newAtk   = 0;
		float newDef   = 0;
		float newHp    = 0;
		
		DataManager.ComputeUnitGrowthStats(enemyInfo, curLevel, out newAtk, out newDef, out newHp);
		ComputeLevelForStats(ref stats, newAtk, newDef, newHp);
	}

	/// <summary>
	/// Needs attack, defence and max HP keys. Each growth value is rounded up with CeilToInt and
	/// assigned, not added, so a later call for a new level replaces the earlier growth; 120.2
	/// becomes 121.
	/// </summary>
	private static void ComputeLevelForStats(ref Dictionary<AbilityType, Attribute> stats, float newAtk, 
		float newDef, float newHp)
	{
		//스탯의 데이터가 정상 상태가 아님
		if(!stats.ContainsKey(AbilityType.Attack)
			|| !stats.ContainsKey(AbilityType.Defence)
			|| !stats.ContainsKey(AbilityType.MaxHp))
		{
			return;
		}
		
		//스탯 만들어 주기
		BaseAttribute attAttr = stats[AbilityType.Attack].Find("UnitLevelAbility");
		BaseAttribute defAttr = stats[AbilityType.Defence].Find("UnitLevelAbility");
		BaseAttribute hpAttr = stats[AbilityType.MaxHp].Find("UnitLevelAbility");

		
		
		if(null != attAttr)
		{
			attAttr.Value = Mathf.CeilToInt(newAtk);
		}
		else
		{
			stats[AbilityType.Attack].Add(new BaseAttribute(Mathf.CeilToInt(newAtk), 0f, 
				"UnitLevelAbility", 0));
		}

		if(null != defAttr)
		{
			defAttr.Value = Mathf.CeilToInt(newDef);
		}
		else
		{
			stats[AbilityType.Defence].Add(new BaseAttribute(Mathf.CeilToInt(newDef), 0f, 
				"UnitLevelAbility", 0));
		}

		if(null != hpAttr)
		{
			hpAttr.Value = Mathf.CeilToInt(newHp);
		}
		else
		{
			stats[AbilityType.MaxHp].Add(new BaseAttribute(Mathf.CeilToInt(newHp), 0f, 
				"UnitLevelAbility", 0));
		}
	}

	/// <summary>
	/// 스탯 프린팅
	/// </summary>
	/// <param name="stats"></param>
	/// <returns></returns>
	public static string PrintStat(ref Dictionary<AbilityType, Attribute> stats)
	{
		string result = string.Empty;
		foreach(KeyValuePair<AbilityType, Attribute> pa in stats)
		{
			result += string.Concat(new object[]{"<b>", pa.Key, "[", pa.Value.Name, "]</b> : Val [ ", pa.Value.Value, " ], Mul [ ", pa.Value.Multiplier, " ], FinalValue : <color=red>", pa.Value.GetTotalFinalValue(), "</color>", pa.Value.Print(), "\n"});
		}
		return result;
	}
}
