/*
 * Runs for the assigned duration rather than the minimum time; when it ends it spawns a
 * CannonBlastHitEffect at its own position with a one-second duration and the same source.
 */
using System;
using UnityEngine;
using MiniJSON;

public class CannonBlastEffect : SpellEffect
{
	void Start()
	{
		Cast();
	}

	void FixedUpdate()
	{
		Appear();
	}

	public void Cast()
	{
		timeRemaining = duration;
		lastTick = DateTime.UtcNow;
		timerStarted = true;
	}

	public override void ActionOnEnd()
	{
		CannonBlastHitEffect effect = Instantiate(hitEffect, new Vector2(transform.position.x, transform.position.y), Quaternion.identity).GetComponent<CannonBlastHitEffect>();
		effect.source = source;
		effect.duration = 1f;
		effect.heros = false;
	}

}
