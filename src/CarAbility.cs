/*
 * Drives the animal between random car points and wrecks it on contact with an enemy-side animal.
 * AbilityStart restricts path-finding to graph mask 2 and registers for collision callbacks. Act
 * picks a new random point when none is set or it has been reached. On enemy contact it
 * unregisters and deactivates itself, freezes its body, deals 50 damage to the other animal,
 * spawns the explosion, kills itself and destroys its object after five seconds.
 */
using UnityEngine;

public class CarAbility : PassiveAbility
{
	private PathFindAbility pathFind;

    public GameObject explosion;

    public override void AbilityStart()
    {
        base.AbilityStart();

		this.pathFind = this.GetAbility<PathFindAbility>();
		// 2 to the power 1 is 2, a mask with only bit 1 set.
		this.pathFind.graphMask = (int)Mathf.Pow( 2, 1 );

		this.animal.collisionCheckers.Add( this );
    }

	public override void Act()
	{
		base.Act();
		if ( this.pathFind.target == null || this.pathFind.TargetReached )
			this.pathFind.target = GamePrefabs.Instance.carPoints.RandomItem();
	}

	public override void AnimalOnCollisionEnter ( Collision col )
	{
		var animal = col.gameObject.GetComponent<Animal>();
		if ( animal != null && animal.side != this.animal.side )
		{
			// Unregistering first stops later collisions from repeating the crash.
			this.animal.collisionCheckers.Remove( this );
			this.AddDeactivator( this );
			this.animal.rb.constraints = RigidbodyConstraints.FreezeAll;
			if ( this.animal.cc != null ) this.animal.cc.enabled = false;
			var health = animal.GetAbility<Health>();
			if ( health != null ) health.ApplyDamage( 50, false, true );
			Destroy( this.animal.gameObject, 5 );
            if ( this.explosion )
            {
                GameObject.Instantiate( this.explosion, this.animal.transform );
            }
			var h = this.animal.GetAbility<Health>();
			if ( h != null )
			{
				// Infinite damage to the car's own Health kills it.
				h.ApplyDamage( float.PositiveInfinity, true, true );
			}
		}
	}
}
