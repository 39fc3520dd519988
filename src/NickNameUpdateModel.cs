using UnityEngine;
using TinyJSON;

public class NickNameUpdateModel : ProtocolModel
{
	/// <summary>
	/// The new name is the one sent in the request.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant data = JSON.Load(request);
		Immortal<NetData>.instance.accountinfo.nickname = data["nickname"];
	}
}
