/// <summary>
/// Push notice settings, in the order of the notice menu's rows.
/// </summary>
public enum eNotice
{
    Daytime = 0,
    Night,
}
