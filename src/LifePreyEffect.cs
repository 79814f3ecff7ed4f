using UnityEngine;

/// <summary>
/// Projectile that flies toward the target at the spell's speed.
/// </summary>
public class LifePreyEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        // Records when the flight began.
        startTime = Time.time;
        animator = GetComponent<Animator>();
        // Plays the animation at five times normal speed.
        animator.speed = 5;
        speed = spell.speed;
    }

    void FixedUpdate()
    {
        CloseOnTarget();
    }
}
