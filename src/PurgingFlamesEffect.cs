/*
 * Shows a cast visual for the minimum effect time, driven by Appear on each physics step, and
 * plays the cast sound at the caster.
 */
using UnityEngine;

public class PurgingFlamesEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        Animate();
        Cast();
    }

    void FixedUpdate()
    {
        Appear();
    }

    public void Cast()
    {
        // Uses the minimum effect time, so the visual is brief.
        timeRemaining = _minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        PlayCastSound(source.transform.position);
    }

    public void Animate()
    {
    }
    
}
