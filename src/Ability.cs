/*
 * Base class for an animal's parts. Animal's Awake sets animal and playerAbility and calls
 * AbilityAwake. Its Start applies the matching cloud rows, then calls AbilityStart, then
 * UpdateLevel. Each frame, Act runs only for passive abilities that are active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of an animal. It acts only while it has an activator and no deactivator.
/// </summary>
public class Ability : MonoBehaviour
{
	public Animal animal;
	public bool playerAbility;
	public bool inMenu;
	public int level;

	private readonly List<object> activators = new List<object>();
	private readonly List<object> deactivators = new List<object>();

	public bool Active => activators.Count > 0 && deactivators.Count == 0;

	public void AddActivator( object source ) => activators.Add( source );

	public void AddDeactivator( object source ) => deactivators.Add( source );

	/// <summary>
	/// Throws until Animal.Awake has set animal.
	/// </summary>
	public T GetAbility<T>() where T : Ability => animal.GetAbility<T>();

	public virtual void AbilityAwake() { }

	public virtual void AbilityStart() { }

	protected virtual void Update() { }

	public virtual void Act() { }

	public virtual void UpdateLevel() { }

	public virtual void ApplyCloudData( Animal.CloudAbilitiesData data ) { }

	public virtual void AnimalOnCollisionEnter( Collision col ) { }
}
