using UnityEngine;

/// <summary>
/// Shows for the minimum effect time with no cast sound.
/// </summary>
public class SirenCallEffect : SpellEffect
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
        // Brief: the minimum effect time rather than the duration.
        timeRemaining = _minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
    }

    public void Animate()
    {
    }

}
