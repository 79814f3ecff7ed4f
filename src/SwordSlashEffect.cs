/*
 * Shows a brief slash that stays on its caster. Start sets its facing and arms the base timer with
 * the cast sound, and FixedUpdate then counts down and keeps the slash on the source.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SwordSlashEffect : SpellEffect {
    
    // Use this for initialization
    void Start () {
        FaceOnCast();
        Animate();
        Cast();
    }

    // Update is called once per frame
    void FixedUpdate () {
        Appear();
        // A zero offset pins the slash to the source, and the effect is destroyed if the source is
        // gone.
        Follow(source, new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Without a target, the slash uses the current hero's facing.
    /// </summary>
    private void FaceOnCast() {
        if (target != null) {
            FaceTarget();
        } else {
            SetFacing(Hero.current.facing);
        }
    }

    public void Cast() {
        timeRemaining = SpellEffect._minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;

        PlayCastSound(source.transform.position);
    }

    public void Animate() {
        // Sword slash animates itself :)
    }
}
