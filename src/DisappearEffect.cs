/*
 * Arms a _minSpellEffectTime timer and plays the cast sound at the source; when the source is
 * stealthed, its sprite is cleared first so the effect shows nothing.
 */
using System;
using UnityEngine;
using MiniJSON;

public class DisappearEffect : SpellEffect
{
	void Start()
	{
		if (source.GetComponent<Inhabitant>().stealthed)
		{
			GetComponent<SpriteRenderer>().sprite = null;
		}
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
