/*
 * A projectile whose animation runs five times faster, moving toward its target at the spell's
 * speed.
 */
using UnityEngine;
using MiniJSON;

public class FireballEffect : SpellEffect
{
	void Start()
	{
		startTime = Time.time;
		animator = GetComponent<Animator>();
		animator.speed = 5f;
		speed = spell.speed;
		PlayCastSound(source.transform.position);
	}

	void FixedUpdate()
	{
		CloseOnTarget();
	}
}
