
/// <summary>
/// The game server (action) and asset server addresses the updater check hands out.
/// </summary>
public class Auth
{
	private static string actionUrl = string.Empty;
	private static string assetUrl = string.Empty;

	public static string ActionUrl
	{
		get { return actionUrl; }
	}

	public static void SetActionUrl(string url)
	{
		actionUrl = url;
	}

	public static void SetAssetUrl(string url)
	{
		assetUrl = url;
	}

	// The folder of the given kind under the asset address, e.g. "<asset url>json/".
	public static string GetAssetUrl(ASSETS type)
	{
		return assetUrl + type.ToString() + "/";
	}
}
