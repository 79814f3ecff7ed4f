/*
 * A projectile that plays its animation at five times normal speed and moves with the spell's
 * speed; on hit it spawns an EnergyBallHitEffect at the target marked heros, without passing on a
 * source.
 */
using UnityEngine;
using MiniJSON;

public class EnergyBallEffect : SpellEffect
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

	public override void CastOnHit()
	{
		EnergyBallHitEffect effect = Instantiate(hitEffect, new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity).GetComponent<EnergyBallHitEffect>();
		effect.heros = true;
	}
}
