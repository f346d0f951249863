/*
 * Change moves Value by delta, clamped at 0 below but not capped above.
 */
using System;

public class Endurance : Ability
{
	public float Value = 100;

	public void Change( float delta )
	{
		Value = Math.Max( 0, Value + delta );
	}
}
