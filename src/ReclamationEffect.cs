/*
 * Plays the cast sound at the target rather than the caster, then destroys itself.
 */
using UnityEngine;

public class ReclamationEffect : SpellEffect
{
    void Start()
    {
        Cast();
        Destroy(gameObject);
    }

    public void Cast()
    {
        PlayCastSound(target.transform.position);
    }
}
