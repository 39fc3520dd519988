// Stand-in for TinyJSON's Variant: a loaded JSON value, read by key, by cast or with Make<T>.
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TinyJSON
{
	public class Variant
	{
		readonly JToken token;

		Variant(JToken token)
		{
			this.token = token;
		}

		internal static Variant From(JToken token)
		{
			return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined ? null : new Variant(token);
		}

		public Variant this[string key]
		{
			get { return token is JObject obj ? From(obj[key]) : null; }
		}

		public T Make<T>()
		{
			return token.ToObject<T>(JSON.Serializer);
		}

		public override string ToString()
		{
			return token is JValue value ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
		}

		object Value
		{
			get
			{
				if (token is JValue value) return value.Value;
				throw new InvalidCastException("A JSON " + token.Type + " is not a single value.");
			}
		}

		static readonly IFormatProvider Inv = CultureInfo.InvariantCulture;

		public static implicit operator string(Variant v) { return ReferenceEquals(v, null) ? null : v.ToString(); }
		public static implicit operator bool(Variant v) { return Convert.ToBoolean(v.Value, Inv); }
		public static implicit operator ushort(Variant v) { return Convert.ToUInt16(v.Value, Inv); }
		public static implicit operator uint(Variant v) { return Convert.ToUInt32(v.Value, Inv); }
	}
}
