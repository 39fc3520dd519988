// Stand-in for IGAWorks' AdBrixPluginIOS: not rebuilt; the reports do nothing.
public static class AdBrixPluginIOS
{
	public static void FirstTimeExperience(string activityName)
	{
	}

	public static void Retention(string activityName)
	{
	}

	public static void Buy(string activityName)
	{
	}
}
