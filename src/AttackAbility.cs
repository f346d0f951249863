/*
 * Performs a delayed melee hit. Act checks and spends endurance, fires the "attack" animator
 * trigger, extends the move ability's delay and stamps a start time. Update then calls ActAttack
 * once attackDelay has passed. ActAttack invokes the Attack hook and damages enemy-side animals in
 * the trigger's collided objects, updating missions and record counters on kills. For the player,
 * the last hit enemy's health bar is shown for three seconds by a coroutine. Per-level damage
 * comes from perLevelDamage, which cloud data can refill.
 */
using UnityEngine;
using System.Collections;
using System;

public class AttackAbility : ActiveAbility
{
	public float damage = 10;
	public float damageMultiplier = 1;
	public float attackDelay = 0.2f;
	public float animationDuration = 0.3f;

	public bool singeAnimalPerAttack = true;

	/// <summary>
	/// -1 means no hit is pending. Act sets it to the current time and Update resets it after the
	/// hit lands.
	/// </summary>
	private float attackStartTimer = -1;

	public PlayerTriggerCollider trigger;

	private MoveAbility moveAbility;
	private Endurance endurance;
	private AllyAbility ally;
	public float enduranceCost = 5;

	public float[] perLevelDamage;

	public StatBar enemyHealthBar;
	[HideInInspector]
	public Coroutine showEnemiesHealthCoroutine;

	/// <summary>
	/// to subscribe before actual damage
	/// </summary>
	public Action Attack;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		AddActivator( this );
	}
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		this.moveAbility = GetAbility<MoveAbility>();
		this.endurance = GetAbility<Endurance>();

		if ( this.playerAbility && !this.inMenu ) this.enemyHealthBar.gameObject.SetActive( false );

		this.ally = GetAbility<AllyAbility>();
	}

	protected override void Update ()
	{
		base.Update();
		if ( this.inMenu ) return;

		// E.g. Act at time 10 with attackDelay 0.2 lands the hit on the first frame at or after
		// 10.2.
		if ( this.attackStartTimer >= 0 && this.attackStartTimer + this.attackDelay <= Time.time )
		{
			ActAttack();

			this.attackStartTimer = -1;
		}

		// Keeps the player's bar hidden while no display coroutine has been started.
		if ( this.playerAbility && this.showEnemiesHealthCoroutine == null ) this.enemyHealthBar.gameObject.SetActive( false );
	}
	
	private bool CheckEndurance()
	{
		// Without an Endurance ability this check always passes.
		return this.endurance != null ? this.endurance.Value >= this.enduranceCost : true;
	}

	public override void Act ()
	{
		if ( !CheckEndurance() ) return;
		base.Act();
		this.attackStartTimer = Time.time;
		animal.animator.SetTrigger ( "attack" );
		// Adds animationDuration to the move ability's delay, so attacks repeated in quick
		// succession stack their durations.
		this.moveAbility.delay += animationDuration;
		// The cost is paid when the attack starts, before the hit lands, whether or not anything
		// is struck.
		if ( endurance != null ) endurance.Change ( -this.enduranceCost );
	}

	private void ActAttack()
	{
		// Subscribers run each time a hit lands, before any damage is applied.
		if ( Attack != null ) Attack();

		foreach ( var go in trigger.collidedObjects )
		{
			if ( go != null )
			{
				var animal = go.GetComponent<Animal>();


				if ( animal != null && this.animal.side != animal.side )
				{
					var health = animal.GetAbility<Health>();
					if ( health != null )
					{
                        // The damage is damage times damageMultiplier, e.g. 10 × 1.5 = 15. A true
                        // result from ApplyDamage is what triggers the kill bookkeeping below.
                        if ( health.ApplyDamage( this.damage * this.damageMultiplier, true, true ) )
						{
							if ( playerAbility )
							{
								if ( LANRIDOR.GameManager.Instance.IsAngryAnimal )
								{
									RecordsCounter.Instance.killedAnimals++;
								}

								// Animals without AgressiveAbility count as peaceful. Aggressive
								// ones are split into neutral, boss and ordinary predator, each
								// with its own reward.
								if ( animal.GetAbility<AgressiveAbility>() == null )
								{
									Mission.Progress( TaskType.KillPeacefulAnimal, 1 );
								}
								else
								{
									if ( animal.GetAbility<NeutralAbility>() != null )
									{
										if ( LANRIDOR.GameManager.Instance.IsAngryAnimal )
										{
											RecordsCounter.Instance.killedReward++;
										}
									}
									else if ( animal.GetAbility<BossAbility>() != null )
									{
										Mission.Progress( TaskType.KillPredator, 1 );
										Mission.Progress( TaskType.KillBoss, 1 );

										if ( LANRIDOR.GameManager.Instance.IsAngryAnimal )
										{
											// Bosses give 10, ordinary predators 1.5 and neutral
											// animals 1.
											RecordsCounter.Instance.killedReward += 10;
										}

									}
									else
									{
										Mission.Progress( TaskType.KillPredator, 1 );

										if ( LANRIDOR.GameManager.Instance.IsAngryAnimal )
										{
											RecordsCounter.Instance.killedReward += 1.5f;
										}
									}
								}
							}

							if ( LANRIDOR.GameManager.Instance.IsAngryAnimal )
							{
								if ( ally )
								{
									RecordsCounter.Instance.killedAnimals++;
								}
							}

							// With singeAnimalPerAttack, the loop stops after the first kill, so
							// that target's health bar is not shown.
							if ( singeAnimalPerAttack ) break;
						}
						
						if ( playerAbility && !LANRIDOR.GameManager.Instance.IsAngryAnimal )
						{
							// Shows the health fraction, e.g. 30 of 100 gives 0.3.
							ShowEnemyHealth(health.Value / health.maxValue);
						}
					}
					else
					{
						Debug.Log( "There is no Health on " + animal.name + ". Make sure everything is fine." );
					}
				}
			}
		}
	}

	public void ShowEnemyHealth(float value)
	{
		this.enemyHealthBar.fillAmount = value;
		
		// Stopping the running coroutine first keeps only one timer, so each hit restarts the
		// three-second display.
		if ( showEnemiesHealthCoroutine != null ) StopCoroutine( showEnemiesHealthCoroutine );
		showEnemiesHealthCoroutine = StartCoroutine( ShowEnemiesHealthCoroutine() );
	}

	IEnumerator ShowEnemiesHealthCoroutine()
	{
		this.enemyHealthBar.gameObject.SetActive( true );
		var t = Time.time + 3;
		while ( t > Time.time )
		{
			yield return null;
		}
		this.enemyHealthBar.gameObject.SetActive( false );
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		if ( playerAbility )
		{
			// level indexes perLevelDamage directly, so the array needs an entry for every level
			// reached.
			this.damage = this.perLevelDamage[level];
		}
	}

	public override void ApplyCloudData( Animal.CloudAbilitiesData data )
	{
		for ( int i = 0; i < perLevelDamage.Length; i++ )
		{
			// Linear per-level damage, e.g. baseLevel 10 and bonus 2 give 10, 12, 14. The array
			// keeps its existing length.
			perLevelDamage[i] = data.baseLevel + data.perLevelBonus * i;
		}
	}
}
