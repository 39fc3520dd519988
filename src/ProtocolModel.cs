/// <summary>
/// Holds the common fields of a server response. ToString appends them for logging, subclasses can
/// override ReceiveProcess, and TimeSet passes the response time to TimeMgr.
/// </summary>
public class ProtocolModel {
	public bool success;
	public string moduleName;
	public double time;
	public string message;
	public string ecode;

	public override string ToString() {
		return base.ToString() + string.Format("[success : {0}| moduleName : {1}| time : {2}| message : {3}| ecode : {4}]", success, moduleName, time, message, ecode);
	}

	public virtual void ReceiveProcess(string request) {
	}
	
	public void TimeSet() {
		#region Time
		Immortal<TimeMgr>.instance.SetTime(time);
		#endregion
	}
}
