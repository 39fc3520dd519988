/// <summary>
/// Base of the event product condition ids: the raid level is added, so a regular raid of
/// level 3 is condition 103 (EventProductMgr.ConditionCheckSave's 101 to 106 and 201 to 206).
/// </summary>
public enum EventProductConditionType
{
    RantCompliteCount = 100,
    SecretRantCompliteCount = 200,
}
