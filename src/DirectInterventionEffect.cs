/*
 * Runs for its assigned duration above the target, rising steadily: move starts at 0.8 and grows
 * by 0.03 each physics step, so after ten steps the offset is 1.1.
 */
using System;
using UnityEngine;
using MiniJSON;

public class DirectInterventionEffect : SpellEffect
{
	public float move;

	void Start()
	{
		Cast();
	}

	void FixedUpdate()
	{
		Appear();
		move += 0.03f;
		Follow(target, new Vector3(0f, move, 0f));
	}

	public void Cast()
	{
		move = 0.8f;
		timeRemaining = duration;
		lastTick = DateTime.UtcNow;
		timerStarted = true;
		PlayCastSound(target.transform.position);
	}
}
