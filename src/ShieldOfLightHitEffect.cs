using UnityEngine;

/// <summary>
/// Hit visual with no sound, shown for the minimum effect time.
/// </summary>
public class ShieldOfLightHitEffect : SpellEffect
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
