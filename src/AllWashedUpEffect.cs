/*
 * Start arms a _minSpellEffectTime timer and plays the cast sound at the source; each FixedUpdate
 * then calls Appear.
 */
using System;
using UnityEngine;
using MiniJSON;

public class AllWashedUpEffect : SpellEffect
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
		PlayCastSound(source.transform.position);
	}
}
