/*
 * A ground effect that lasts the assigned duration, plays its sound at the spell's cast-to point
 * with z of zero, and asks Communicator to remove the spell when it ends.
 */
using System;
using UnityEngine;
using MiniJSON;

public class FirePitEffect : SpellEffect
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

	public override void ActionOnEnd()
	{
		Communicator.current.RemoveSpell(this);
	}
}
