using UnityEngine;

/// <summary>
/// A row of the friend management list.
/// </summary>
public class UIFriendManagementListCellController : MonoBehaviour
{
	// A friend's relation_state: 0 a request sent, 1 friends, 2 a request received.
	public enum RELATION_STATE
	{
		SENT = 0,
		ALREADY = 1,
		RECEIVED = 2,
	}
}
