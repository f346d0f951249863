/// <summary>
/// An ability that its animal acts every frame while it is active.
/// </summary>
public class PassiveAbility : Ability
{
	public override void AbilityAwake()
	{
		base.AbilityAwake();
		AddActivator( this );
	}
}
