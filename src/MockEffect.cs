/*
 * Instant taunt: plays a sound and floats black text over both caster and target, then destroys
 * itself.
 */
using UnityEngine;

public class MockEffect : SpellEffect
{
    void Start()
    {
        Cast();
        Destroy(gameObject);
    }

    public void Cast()
    {
        PlayCastSound(source.transform.position);
        source.GetComponent<Inhabitant>().FlyAwayMessage(("Mock: Wow, you ugly"),Color.black);
        // source and target must both be set and carry an Inhabitant component, or this call
        // fails.
        target.GetComponent<Inhabitant>().FlyAwayMessage(("<Mocked>"), Color.black);

    }
}
