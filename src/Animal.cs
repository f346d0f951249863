using System;
using System.Collections.Generic;
using System.Linq;
using GBN;
using UnityEngine;

/// <summary>
/// The hub of an animal's abilities: finds them, hands them itself and its cloud rows, acts the
/// passive ones each frame and hands collisions to the collision checkers.
/// </summary>
public class Animal : MonoBehaviour
{
	public int side;
	public Animator animator;
	public Rigidbody rb;
	public CharacterController cc;
	public List<Ability> abilities;
	public List<Ability> collisionCheckers = new List<Ability>();

	protected virtual void Awake()
	{
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		cc = GetComponent<CharacterController>();
		abilities = new List<Ability>( GetComponentsInChildren<Ability>( true ) );
		foreach ( var a in abilities )
		{
			a.animal = this;
			a.playerAbility = this is Player;
			a.AbilityAwake();
		}
	}

	private void Start()
	{
		// The balance sheet named after the animal holds a row for each ability it tunes.
		var rows = GameManager.balanceSheetId != null ? GBNCloud.ReadSheet<CloudAbilitiesData>( GameManager.balanceSheetId, name ) : null;
		foreach ( var a in abilities )
		{
			foreach ( var row in rows ?? new CloudAbilitiesData[0] )
			{
				if ( row.ability == a.GetType().Name ) a.ApplyCloudData( row );
			}

			a.AbilityStart();
			a.UpdateLevel();
		}
	}

	private void Update()
	{
		foreach ( var a in abilities )
		{
			if ( a is PassiveAbility && a.Active ) a.Act();
		}
	}

	private void OnCollisionEnter( Collision col )
	{
		// Over a copy: a checker may remove itself.
		foreach ( var checker in collisionCheckers.ToList() )
		{
			checker.AnimalOnCollisionEnter( col );
		}
	}

	public T GetAbility<T>() where T : Ability => abilities.OfType<T>().FirstOrDefault();

	[Serializable]
	public class CloudAbilitiesData
	{
		public string ability;
		public float baseLevel;
		public float perLevelBonus;
	}
}
