/*
 * Melee visual that faces its target, or the hero's facing when there is none, then stays on the
 * caster for the minimum effect time.
 */
using UnityEngine;

public class MindClawEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        FaceOnCast();
        Cast();
    }

    void FixedUpdate()
    {
        Appear();
        // A zero offset keeps the effect exactly on the source on every step.
        Follow(source, new Vector3(0, 0, 0));
    }

    void FaceOnCast()
    {
        // Without a target the facing falls back to Hero.current.facing.
        if (target != null)
        {
            FaceTarget();
        }
        else
        {
            SetFacing(Hero.current.facing);
        }
    }

    public void Cast()
    {
        timeRemaining = _minSpellEffectTime;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        PlayCastSound(source.transform.position);
    }
}
