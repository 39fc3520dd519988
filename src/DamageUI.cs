using UnityEngine;

/// <summary>
/// Damage text of the battle screen. The attribute colours mark an element advantage (win) or
/// disadvantage (lose).
/// </summary>
public class DamageUI : MonoBehaviour
{
	public static Color WinAttriButeColor = new Color(1f, 0.8f, 0.2f, 1f);
	public static Color LoseAttriButeColor = new Color(0.5f, 0.6f, 1f, 1f);
}
