using System;

/// <summary>
/// A boss pattern: it fires every SaveTimeValue seconds once the boss's HP ratio is at or below
/// HpRate (Once: a single time). With BossStatusCheck it waits in the queue until the boss is free
/// to act. CB runs the pattern; CallIdx tells the patterns of one callback apart.
/// </summary>
public class PatternData
{
	public float HpRate;
	public bool Once;
	public bool BossStatusCheck;
	public float SaveTimeValue;
	public float TimeValue;
	public Action<PatternData> CB;
	public int CallIdx;

	public PatternData(float hpRate, bool once, bool bossStatusCheck, float time, Action<PatternData> cb, int callIdx)
	{
		HpRate = hpRate;
		Once = once;
		BossStatusCheck = bossStatusCheck;
		SaveTimeValue = time;
		TimeValue = time;
		CB = cb;
		CallIdx = callIdx;
	}
}
