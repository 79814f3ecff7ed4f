/*
 * Start arms a _minSpellEffectTime timer and calls CallForHelp on the source, which must carry an
 * NPC component; no sound plays.
 */
using System;
using UnityEngine;
using MiniJSON;

public class CallForHelpEffect : SpellEffect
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
		source.GetComponent<NPC>().CallForHelp();
	}

}
