using UnityEngine;

/// <summary>
/// Sound only: it plays at the caster and removes itself in Start.
/// </summary>
public class PrecisionStrikeEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        Animate();
        // The sound is started before Destroy removes the object.
        PlayCastSound(source.transform.position);
        Destroy(gameObject);
    }


    public void Animate()
    {
    }

}
