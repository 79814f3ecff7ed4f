using UnityEngine;

/// <summary>
/// Ground area effect that lasts the spell duration at the cast point.
/// </summary>
public class SacredGroundEffect : SpellEffect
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
        // The full spell duration governs how long the area lasts.
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        // The sound plays at the aimed point, not at the caster.
        PlayCastSound(new Vector3(spell.castToX, spell.castToY));
    }
}
