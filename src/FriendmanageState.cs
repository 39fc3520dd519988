/// <summary>
/// A friend's relation_state: 2 is a request received (UIMgr counts these).
/// </summary>
public enum FriendmanageState
{
    REQUEST = 2,
}
