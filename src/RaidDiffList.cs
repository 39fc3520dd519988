using UnityEngine;

/// <summary>
/// The raid difficulty list; SelectRaidID is the raid stage last chosen, read back by the ready and
/// result screens.
/// </summary>
public class RaidDiffList : MonoBehaviour
{
	public static uint SelectRaidID;
}
