/*
 * Start arms the base timer for _minSpellEffectTime without a sound, and Appear then counts down
 * and destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class VariablePayloadHitEffect : SpellEffect {
	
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
    }
}
