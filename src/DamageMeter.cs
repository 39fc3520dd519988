/*
 * Keeps a per-unit log of damage events in two lists: hits the owner dealt and damage the owner
 * took. Each Add call appends one entry with the owner on the matching side, and the Total methods
 * sum the Damage field over the whole list.
 */
using System.Collections.Generic;

public class DamageMeter
{
  private Unit Owner;

  public List<DamageInfo> HitList = new List<DamageInfo>();

  public List<DamageInfo> DamagedList = new List<DamageInfo>();

  public class DamageInfo
  {
    public Unit from;

    public Unit to;

    public float Damage;
  }

  public DamageMeter(Unit unit)
  {
    this.Owner = unit;
  }

  /// <summary>
  /// The entry's to field is left null, so only the amount and the owner as source are kept.
  /// </summary>
  public void AddHitInfo(float Damage)
  {
    DamageMeter.DamageInfo item = new DamageMeter.DamageInfo();
    item.from = this.Owner;
    item.Damage = Damage;
    this.HitList.Add(item);
  }

  /// <summary>
  /// The entry's from field is left null; only the owner as receiver is kept.
  /// </summary>
  public void AddDamagedInfo(float Damage)
  {
    DamageMeter.DamageInfo item = new DamageMeter.DamageInfo();
    item.to = this.Owner;
    item.Damage = Damage;
    this.DamagedList.Add(item);
  }

  /// <summary>
  /// An empty list gives 0.
  /// </summary>
  public float TotalHit()
  {
    float totalHit = 0.0f;
    this.HitList.ForEach((System.Action<DamageMeter.DamageInfo>) (info =>
    {
      float num = totalHit;
      totalHit = num + info.Damage;
    }));
    return totalHit;
  }

  public float TotalDamaged()
  {
    float totalDmged = 0.0f;
    this.DamagedList.ForEach((System.Action<DamageMeter.DamageInfo>) (info =>
    {
      float num = totalDmged;
      totalDmged = num + info.Damage;
    }));
    return totalDmged;
  }
}
