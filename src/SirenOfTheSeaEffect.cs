/*
 * Silent visual that lasts the full spell duration instead of the minimum effect time.
 */
using UnityEngine;

public class SirenOfTheSeaEffect : SpellEffect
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
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
    }
}
