/// <summary>
/// Reply handler for WebSender's requests: receives the server's reply as a TinyJSON Variant.
/// </summary>
public delegate void NetCallBack(TinyJSON.Variant response);
