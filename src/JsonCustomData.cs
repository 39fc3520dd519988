using System;
using System.Collections.Generic;

/// <summary>
/// A table cell holding a JSON array (column suffix _j), kept as the text of each item.
/// </summary>
[Serializable]
public class JsonCustomData
{
	public List<string> list = new List<string>();

	public JsonCustomData(string json)
	{
		JSONObject obj = new JSONObject(json);
		for (int i = 0; i < obj.list.Count; i++)
		{
			list.Add(obj.list[i].str != null ? obj.list[i].str : obj.list[i].ToString());
		}
	}

	public string this[int index]
	{
		get { return list[index]; }
	}
}
