using UnityEngine;

/// <summary>
/// Moves the caster toward the target at the spell's speed.
/// </summary>
public class Mutate_PounceEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        speed = spell.speed;

        PlayCastSound(source.transform.position);
    }

    void FixedUpdate()
    {
        // Moves the source itself, not only this effect.
        CloseSourceOnTarget();
    }
}
