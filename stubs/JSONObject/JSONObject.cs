// Stand-in for the JSONObject library's JSONObject: a JSON value (Newtonsoft JToken) with its items in list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	readonly JToken token;
	readonly List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();

	public JSONObject() : this(new JArray())
	{
	}

	public JSONObject(string str) : this(string.IsNullOrEmpty(str) ? JValue.CreateNull() : Parse(str))
	{
	}

	JSONObject(JToken token)
	{
		this.token = token;
		if (token is JArray array)
		{
			foreach (JToken item in array) list.Add(new JSONObject(item));
		}
		else if (token is JObject obj)
		{
			foreach (JProperty property in obj.Properties())
			{
				keys.Add(property.Name);
				list.Add(new JSONObject(property.Value));
			}
		}
	}

	static JToken Parse(string str)
	{
		using (var reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None })
			return JToken.Load(reader);
	}

	public JSONObject this[int index]
	{
		get { return index >= 0 && index < list.Count ? list[index] : null; }
	}

	public JSONObject this[string key]
	{
		get
		{
			int index = keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	public string str
	{
		get { return token.Type == JTokenType.String ? (string)token : null; }
	}

	public double n
	{
		get { return token.Type == JTokenType.Integer || token.Type == JTokenType.Float ? Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture) : 0; }
	}

	public void AddField(long value)
	{
		var item = new JValue(value);
		((JArray)token).Add(item);
		list.Add(new JSONObject(item));
	}

	public override string ToString()
	{
		return token.ToString(Formatting.None);
	}
}
