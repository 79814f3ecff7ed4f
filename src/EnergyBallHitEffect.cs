/*
 * Start arms a _minSpellEffectTime timer with no cast sound; each FixedUpdate then calls Appear.
 */
using System;
using UnityEngine;
using MiniJSON;

public class EnergyBallHitEffect : SpellEffect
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
	}
}
