/*
 * Start arms a _minSpellEffectTime timer and plays the cast sound at the target; each FixedUpdate
 * then calls Appear.
 */
using System;
using UnityEngine;
using MiniJSON;

public class EngulfEffect : SpellEffect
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
		PlayCastSound(target.transform.position);
	}
}
