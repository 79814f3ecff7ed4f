using UnityEngine;

/// <summary>
/// Area effect that lasts the spell duration at the cast point.
/// </summary>
public class LightningStormEffect : SpellEffect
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
        // The whole spell duration, not the minimum effect time.
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        // The sound plays at the aimed point, not at the caster.
        PlayCastSound(new Vector3(spell.castToX, spell.castToY));
        
    }
}
