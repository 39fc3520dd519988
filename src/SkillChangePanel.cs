/// <summary>
/// Panel type that adds no members of its own to UIBasePanel.
/// </summary>
public class SkillChangePanel : UIBasePanel
{
}
