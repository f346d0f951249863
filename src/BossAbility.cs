/// <summary>
/// Adds nothing to PassiveAbility, so its Act is empty.
/// </summary>
public class BossAbility : PassiveAbility
{
}
