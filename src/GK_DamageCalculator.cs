/*
 * Turns a raw damage number into the integer damage a target takes. CalcDamage applies, in order,
 * an element bonus or penalty, a critical multiplier and defense reduction, then floors the result
 * at 1. The two lookup methods hold the element matchup tables that CalcDamage checks, and no pair
 * appears in both.
 */
using UnityEngine;

public static class GK_DamageCalculator
{
  /// <summary>
  /// through is extra defense penetration added to the attacker's IgnoreDefPer buff value; all
  /// attacker stats come from attacker.CharInfo and defense and level from target.CharInfo.
  /// </summary>
  public static int CalcDamage(Unit attacker, Unit target, float damage, bool isCritical, eAttackType atkType, float through = 0.0f)
  {
    GameCharacterInfo charInfo = target.CharInfo;
    float v = damage;
    // At most one of the next two adjustments applies, since no element pair is in both tables; a
    // 0.3 AttriButeAtk turns 100 into 130.
    if (GK_DamageCalculator.GetWinAttriBute(target.CharInfo.Property, attacker.CharInfo.Property))
      v += v * attacker.CharInfo[AbilityType.AttriButeAtk].FinalValue;
    if (GK_DamageCalculator.GetLoseAttriBute(target.CharInfo.Property, attacker.CharInfo.Property))
      v -= v * attacker.CharInfo[AbilityType.AttriButeDcreAtk].FinalValue;
    if (isCritical)
      v *= 1f + attacker.CharInfo.CriticalDmgRate;
    // Any positive IgnoreDef buff skips defense entirely, as does a target defense of zero or
    // less.
    if ((double) attacker.CharInfo.GetBuffValue(BuffType.IgnoreDef) <= 0.0)
    {
      float num1 = charInfo.Def;
      if ((double) num1 > 0.0)
      {
        // The defense ratio grows with Def and shrinks with target level. If the two config values
        // were 200 and 10 and a level 11 target had Def 100, the ratio would be 100 / (100 + 200 +
        // 100) = 0.25.
        float num2 = num1 / (num1 + LowDataMgr.GetConfigValue("Defense_DefendVariable") + (float) (charInfo.Level - 1) * LowDataMgr.GetConfigValue("Defense_LevelVariable"));
        // Penetration removes a fraction of the ratio: with 0.2 total, 0.25 becomes 0.2 and damage
        // is multiplied by 0.8. Penetration above 1 makes the ratio negative, and Clamp01 then
        // caps the multiplier at 1.
        float num3 = num2 - num2 * (attacker.CharInfo.GetBuffValue(BuffType.IgnoreDefPer) + through);
        v *= Mathf.Clamp01(1f - num3);
      }
    }
    // Values under 1 are raised to 1; the cast then drops the fraction.
    float num = Mathf.Clamp(v, 1f, v);
    return (int) num;
  }

  /// <summary>
  /// True when the attacker's element is strong against the target's: Fire beats Nature, Nature
  /// beats Poison, Poison beats Ice, Ice beats Metal, Metal beats Fire, and Holy and Dark beat each
  /// other. Every other pair gives false.
  /// </summary>
  public static bool GetWinAttriBute(eUnitProperty target, eUnitProperty attack)
  {
    bool flag = false;
    switch (target)
    {
      case eUnitProperty.Nature:
        bool flag1;
        switch (attack)
        {
          case eUnitProperty.Fire:
            flag1 = true;
            break;
          default:
            flag1 = false;
            break;
        }
        flag = flag1;
        break;
      case eUnitProperty.Poison:
        bool flag2;
        switch (attack)
        {
          case eUnitProperty.Nature:
            flag2 = true;
            break;
          default:
            flag2 = false;
            break;
        }
        flag = flag2;
        break;
      case eUnitProperty.Ice:
        bool flag3;
        switch (attack)
        {
          case eUnitProperty.Poison:
            flag3 = true;
            break;
          default:
            flag3 = false;
            break;
        }
        flag = flag3;
        break;
      case eUnitProperty.Metal:
        bool flag4;
        switch (attack)
        {
          case eUnitProperty.Ice:
            flag4 = true;
            break;
          default:
            flag4 = false;
            break;
        }
        flag = flag4;
        break;
      case eUnitProperty.Fire:
        bool flag5;
        switch (attack)
        {
          case eUnitProperty.Metal:
            flag5 = true;
            break;
          default:
            flag5 = false;
            break;
        }
        flag = flag5;
        break;
      case eUnitProperty.Holy:
        bool flag6;
        switch (attack)
        {
          case eUnitProperty.Dark:
            flag6 = true;
            break;
          default:
            flag6 = false;
            break;
        }
        flag = flag6;
        break;
      case eUnitProperty.Dark:
        bool flag7;
        switch (attack)
        {
          case eUnitProperty.Holy:
            flag7 = true;
            break;
          default:
            flag7 = false;
            break;
        }
        flag = flag7;
        break;
    }
    return flag;
  }

  /// <summary>
  /// The five-element cycle run backwards: Poison against Nature, Ice against Poison, Metal against
  /// Ice, Fire against Metal and Nature against Fire give true. Holy and Dark targets never give
  /// true.
  /// </summary>
  public static bool GetLoseAttriBute(eUnitProperty target, eUnitProperty attack)
  {
    bool flag = false;
    switch (target)
    {
      case eUnitProperty.Nature:
        bool flag1;
        switch (attack)
        {
          case eUnitProperty.Poison:
            flag1 = true;
            break;
          default:
            flag1 = false;
            break;
        }
        flag = flag1;
        break;
      case eUnitProperty.Poison:
        bool flag2;
        switch (attack)
        {
          case eUnitProperty.Ice:
            flag2 = true;
            break;
          default:
            flag2 = false;
            break;
        }
        flag = flag2;
        break;
      case eUnitProperty.Ice:
        bool flag3;
        switch (attack)
        {
          case eUnitProperty.Metal:
            flag3 = true;
            break;
          default:
            flag3 = false;
            break;
        }
        flag = flag3;
        break;
      case eUnitProperty.Metal:
        bool flag4;
        switch (attack)
        {
          case eUnitProperty.Fire:
            flag4 = true;
            break;
          default:
            flag4 = false;
            break;
        }
        flag = flag4;
        break;
      case eUnitProperty.Fire:
        bool flag5;
        switch (attack)
        {
          case eUnitProperty.Nature:
            flag5 = true;
            break;
          default:
            flag5 = false;
            break;
        }
        flag = flag5;
        break;
    }
    return flag;
  }
}
