/*
 * Runs for its assigned duration and calls Shoot on the source, so the source must carry a
 * WindwardBoundCannon component.
 */
using System;
using UnityEngine;
using MiniJSON;

public class CannonBlastHitEffect : SpellEffect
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
		source.GetComponent<WindwardBoundCannon>().Shoot();
	}
}
