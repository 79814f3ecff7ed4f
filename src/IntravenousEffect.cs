/*
 * Plays the cast sound at the caster, then destroys itself at once.
 */
using UnityEngine;

public class IntravenousEffect : SpellEffect
{
    void Start()
    {
        Cast();
        Destroy(gameObject);
    }

    public void Cast()
    {
        PlayCastSound(source.transform.position);
    }
}
