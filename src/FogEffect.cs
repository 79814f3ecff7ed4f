/*
 * A ground effect that lasts the assigned duration and plays its sound at the spell's cast-to
 * point with z of zero.
 */
using System;
using UnityEngine;
using MiniJSON;

public class FogEffect : SpellEffect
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
		PlayCastSound(new Vector3(spell.castToX, spell.castToY));
	}

}
