/*
 * A projectile that moves with the spell's speed through CloseOnTarget each physics step; on hit
 * it spawns a BloodRageHitEffect at the target, marks it heros and hands it this effect's source.
 */
using UnityEngine;
using MiniJSON;

public class BloodRageEffect : SpellEffect
{
	void Start()
	{
		Cast();
	}

	void FixedUpdate()
	{
		CloseOnTarget();
	}

	public void Cast()
	{
		speed = spell.speed;
		PlayCastSound(source.transform.position);
	}

	public override void CastOnHit()
	{
		BloodRageHitEffect effect = Instantiate(hitEffect, new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity).GetComponent<BloodRageHitEffect>();
		effect.heros = true;
		effect.source = source;
	}
}
