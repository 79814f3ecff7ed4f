using UnityEngine;

/// <summary>
/// Shows for the minimum effect time and plays the cast sound at the caster.
/// </summary>
public class ShieldOfLightEffect : SpellEffect
{
    // Start is called before the first frame update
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
        // Short visual: the minimum time, not the spell duration.
        timeRemaining = _minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        PlayCastSound(source.transform.position);
    }
}
