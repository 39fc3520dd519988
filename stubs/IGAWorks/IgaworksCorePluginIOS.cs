// Stand-in for IGAWorks' IgaworksCorePluginIOS: not rebuilt; does nothing.
public static class IgaworksCorePluginIOS
{
	public static void IgaworksCoreWithAppKey(string appKey, string hashKey)
	{
	}
}
