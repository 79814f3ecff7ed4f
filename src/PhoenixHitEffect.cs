using UnityEngine;

/// <summary>
/// Phoenix impact visual: it shows for the minimum time, with no sound.
/// </summary>
public class PhoenixHitEffect : SpellEffect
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
        // The minimum effect time keeps the hit visual brief.
        timeRemaining = _minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
    }
}
