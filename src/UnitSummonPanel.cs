/// <summary>
/// The unit summon screen. SetValueComma formats amounts for the price and reward labels.
/// </summary>
public class UnitSummonPanel : UIBasePanel
{
	// 1234567 -> "1,234,567"
	public static string SetValueComma(long value)
	{
		return value.ToString("#,##0");
	}
}
