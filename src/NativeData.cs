
/// <summary>
/// The answer of a native (platform) call handed to its callback: which call, whether it
/// succeeded, and the string it returned.
/// </summary>
public class NativeData
{
	public string CallName = string.Empty;
	public bool Success = false;
	public string InfoStr = string.Empty;
}
