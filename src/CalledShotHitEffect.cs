/*
 * Start arms a _minSpellEffectTime timer; the cast sound plays only when the target is the source
 * itself; FixedUpdate calls Appear.
 */
using System;
using UnityEngine;
using MiniJSON;

public class CalledShotHitEffect : SpellEffect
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
		timeRemaining = _minSpellEffectTime;
		lastTick = DateTime.UtcNow;
		timerStarted = true;
		if (target == source)
		{
			PlayCastSound(source.transform.position);
		}
	}
}
