/*
 * Shows a cast visual for the minimum effect time, driven by Appear on each physics step, and
 * plays the cast sound at the caster.
 */
using UnityEngine;

public class InfectedShieldEffect : SpellEffect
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
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        PlayCastSound(source.transform.position);
    }
}
