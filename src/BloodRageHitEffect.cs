/*
 * Start arms a _minSpellEffectTime timer with no sound; each FixedUpdate then calls Appear until
 * the timer's handling ends it.
 */
using System;
using UnityEngine;
using MiniJSON;

public class BloodRageHitEffect : SpellEffect
{
	void Start()
	{
		Animate();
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
	}

	public void Animate()
	{
	}
}
