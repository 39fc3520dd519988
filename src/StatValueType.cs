/// <summary>
/// How a table value applies to a stat (valMesure / valueType columns): 1 is used as it is,
/// 2 is a percentage.
/// </summary>
public enum StatValueType
{
    ABSOLUTE = 1,
    PERCENT = 2,
}
