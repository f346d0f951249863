/// <summary>
/// An ability that acts when asked, as by a button.
/// </summary>
public class ActiveAbility : Ability
{
}
