/*
 * Hit visual with no sound: Start arms the base timer with the minimum effect time, and Appear
 * runs on every physics step.
 */
using UnityEngine;

public class InfectedShieldHitEffect : SpellEffect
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
    }
}
