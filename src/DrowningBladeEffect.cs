/*
 * Start turns the effect toward the target, or to the hero's facing when there is no target, runs
 * Animate, then arms a _minSpellEffectTime timer and plays the cast sound; each FixedUpdate calls
 * Appear and keeps the effect on the source.
 */
using System;
using UnityEngine;
using MiniJSON;

public class DrowningBladeEffect : SpellEffect
{
	void Start()
	{
		FaceOnCast();
		Animate();
		Cast();
	}

	void FixedUpdate()
	{
		Appear();
		Follow(source, new Vector3(0f, 0f, 0f));
	}

	void FaceOnCast()
	{
		if (target != null)
		{
			FaceTarget();
		}
		else
		{
			SetFacing(Hero.current.facing);
		}
	}

	public void Cast()
	{
		timeRemaining = _minSpellEffectTime;
		lastTick = DateTime.UtcNow;
		timerStarted = true;
		PlayCastSound(source.transform.position);
	}

	public void Animate()
	{
	}
}
