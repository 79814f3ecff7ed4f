/*
 * Charge effect that plays the cast sound, then moves toward the target on each step at the
 * spell's speed.
 */
using UnityEngine;

public class RushEffect : SpellEffect
{
    public bool spellMoving;
    void Start()
    {
        speed = spell.speed;
        PlayCastSound(source.transform.position);
    }

    void FixedUpdate()
    {
        CloseOnTarget();
    }
}
