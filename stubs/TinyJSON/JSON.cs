// Stand-in for TinyJSON's JSON: Load and Dump handed to Newtonsoft.Json (public fields, enums by name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace TinyJSON
{
	public static class JSON
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new PublicFieldsResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			Converters = { new StringEnumConverter() },
		};

		internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

		public static Variant Load(string json)
		{
			using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				return Variant.From(JToken.Load(reader));
		}

		public static string Dump(object data)
		{
			return Dump(data, false);
		}

		public static string Dump(object data, bool prettyPrint)
		{
			return JsonConvert.SerializeObject(data, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
		}

		class PublicFieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
			}
		}
	}
}
