/// <summary>
/// Building upgrade paid in cash: the reply and its handling are those of the plain upgrade.
/// </summary>
public class BuildCwalUpgradeReceiver : BuildUpgradeReceiver
{
}
