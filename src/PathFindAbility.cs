using UnityEngine;

/// <summary>
/// Moves its animal toward target at speed.
/// </summary>
public class PathFindAbility : PassiveAbility
{
	public int graphMask = -1;
	public Transform target;
	public float speed = 5;
	public float reachDistance = 0.5f;

	public bool TargetReached => target != null && ( target.position - animal.transform.position ).magnitude <= reachDistance;

	public override void Act()
	{
		base.Act();
		// It drives through the character controller, so a disabled one holds the animal still.
		if ( target == null || animal.cc != null && !animal.cc.enabled ) return;
		var toTarget = target.position - animal.transform.position;
		var step = speed * Time.deltaTime;
		animal.transform.position = toTarget.magnitude <= step ? target.position : animal.transform.position + toTarget * ( step / toTarget.magnitude );
	}
}
