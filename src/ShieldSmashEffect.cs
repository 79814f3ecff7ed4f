/*
 * Plays the cast sound at the target when one exists, then destroys itself.
 */
using UnityEngine;

public class ShieldSmashEffect : SpellEffect
{
    void Start()
    {
        if (target != null)
            PlayCastSound(target.transform.position);
        Destroy(gameObject);
    }
}
