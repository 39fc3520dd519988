/// <summary>
/// Has one handler that takes a parsed TinyJSON response and has an empty body.
/// </summary>
public class WebReceiver {
	public void ErrorReceiver(TinyJSON.Variant response) {
	}
}
