/*
 * A projectile that only travels toward its target at the spell's speed.
 */
using UnityEngine;
using MiniJSON;

public class DiveEffect : SpellEffect
{
	void Start()
	{
		speed = spell.speed;
		PlayCastSound(source.transform.position);
	}

	void FixedUpdate()
	{
		CloseOnTarget();
	}
}
