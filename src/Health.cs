using System;
using UnityEngine;

public class Health : Ability
{
	public float Value = 100;
	public float maxValue = 100;

	/// <summary>
	/// Time.realtimeSinceStartup of the last hit.
	/// </summary>
	public float lastDamage;

	/// <summary>
	/// Fired once, by the hit that brings Value to 0.
	/// </summary>
	public Action Death;

	/// <summary>
	/// Returns true only for the hit that kills. The two flags are the callers' own; nothing here
	/// reads them.
	/// </summary>
	public bool ApplyDamage( float amount, bool effects, bool notify )
	{
		if ( Value <= 0 ) return false;
		lastDamage = Time.realtimeSinceStartup;
		Value = Math.Max( 0, Value - amount );
		if ( Value > 0 ) return false;
		if ( Death != null ) Death();
		return true;
	}
}
