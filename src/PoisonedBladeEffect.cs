/*
 * Melee visual that turns toward its target, or the hero's facing when there is none, plays the
 * cast sound, and follows the caster for the minimum effect time.
 */
using UnityEngine;

public class PoisonedBladeEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        FaceOnCast();
        Animate();
        Cast();
    }

    void FixedUpdate()
    {
        Appear();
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

    public void Animate()
    {
    }

}
