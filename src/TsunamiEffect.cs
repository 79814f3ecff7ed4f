using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TsunamiEffect : SpellEffect {
	
    // Use this for initialization
    void Start () {
        // Animate runs before Cast. The effect ends after the minimum effect time.
        Animate();
        Cast();
    }

	// Update is called once per frame
	void FixedUpdate () {
		Appear();
	}

    public void Cast() {
        timeRemaining = SpellEffect._minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;

        PlayCastSound(source.transform.position);
    }

    public void Animate() {
        // Nothing to be done, the actual animation just works
    }
}
