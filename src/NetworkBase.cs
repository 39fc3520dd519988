using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using TinyJSON;

/// <summary>
/// Posts each request's JSON body to the game server and hands the reply to its model and callback.
/// </summary>
public class NetworkBase : Immortal<NetworkBase>
{
	private Action<Variant> errorReceiver;

	/// <summary>
	/// Reply models keep part of their data in private fields, so every instance field is read.
	/// </summary>
	private static readonly JsonSerializerSettings ReplySettings = new JsonSerializerSettings
	{
		ContractResolver = new AllFieldsResolver(),
		ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		ObjectCreationHandling = ObjectCreationHandling.Replace,
		DateParseHandling = DateParseHandling.None,
		Converters = { new StringEnumConverter() },
	};

	public void SetErrorReceiver(Action<Variant> receiver)
	{
		errorReceiver = receiver;
	}

	/// <summary>
	/// protocolName is the route appended to the action url; info is the JSON body.
	/// </summary>
	public void SendData<T>(string protocolName, string info, NetCallBack callback) where T : ProtocolModel
	{
		StartCoroutine(SendDataCo<T>(protocolName, info, callback));
	}

	IEnumerator SendDataCo<T>(string protocolName, string info, NetCallBack callback) where T : ProtocolModel
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");

		WWW www = new WWW(Auth.ActionUrl + protocolName, Encoding.UTF8.GetBytes(info), headers);
		yield return www;

		// A failed request has no reply, so only the error receiver hears of it.
		if (www.error != null)
		{
			SendErrorData(protocolName, www.error);
			yield break;
		}

		Variant response = JSON.Load(www.text);
		T model = JsonConvert.DeserializeObject<T>(www.text, ReplySettings);

		model.TimeSet();
		if (model.ecode == "0")
		{
			model.ReceiveProcess(info);
		}
		else if (errorReceiver != null)
		{
			errorReceiver(response);
		}

		// Callers check ecode themselves, so the callback runs on error replies too.
		if (callback != null)
		{
			callback(response);
		}
	}

	/// <summary>
	/// Passes an error the client met on its own to the error receiver.
	/// </summary>
	public void SendErrorData(string message, string error)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("success", false);
		data.Add("message", message);
		data.Add("error", error);

		if (errorReceiver != null)
		{
			errorReceiver(JSON.Load(data.ToJson()));
		}
	}

	class AllFieldsResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			// Private fields of base classes too, which GetFields leaves out; compiler-made backing
			// fields are left out.
			List<FieldInfo> fields = objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList();
			for (Type t = objectType.BaseType; t != null; t = t.BaseType)
				fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => f.IsPrivate && !fields.Exists(g => g.Name == f.Name)));
			return fields.Where(f => !f.Name.StartsWith("<")).Cast<MemberInfo>().ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = true;
			property.Writable = true;
			return property;
		}
	}
}
