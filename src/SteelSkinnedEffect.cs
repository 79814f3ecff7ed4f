/*
 * Start arms the base timer for _minSpellEffectTime and plays the cast sound at the source, and
 * Appear then counts down to destruction.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SteelSkinnedEffect : SpellEffect {
	
	void Start () {
		Cast();
	}

	void FixedUpdate () {
		Appear();
	}

    public void Cast() {
        timeRemaining = SpellEffect._minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;

        PlayCastSound(source.transform.position);
    }
}
