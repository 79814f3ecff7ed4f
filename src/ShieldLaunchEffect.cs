using UnityEngine;

/// <summary>
/// Projectile flying at the spell's speed with the animation sped up fivefold.
/// </summary>
public class ShieldLaunchEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
        animator = GetComponent<Animator>();
        // Plays the animation at five times normal speed.
        animator.speed = 5;
        speed = spell.speed;
        PlayCastSound(source.transform.position);
    }

    void FixedUpdate()
    {
        // Each physics step moves the shield closer to the target.
        CloseOnTarget();
    }
}
