using System;
using UnityEngine;

public class MoveAbility : Ability
{
	/// <summary>
	/// Seconds the animal holds still, counted down each frame.
	/// </summary>
	public float delay;

	protected override void Update()
	{
		base.Update();
		delay = Math.Max( 0, delay - Time.deltaTime );
	}
}
