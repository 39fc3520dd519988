// Stand-in for the ToJson() extension WebSender calls on its request dictionary: TinyJSON's Dump of it.
using System.Collections.Generic;

public static class ToJsonExtension
{
	public static string ToJson(this Dictionary<string, object> data)
	{
		return TinyJSON.JSON.Dump(data);
	}
}
