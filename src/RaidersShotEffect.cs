/*
 * Attack visual that faces its target, follows the caster for the minimum effect time, and shows a
 * sword slash only when inSwordRange is true.
 */
using UnityEngine;

public class RaidersShotEffect : SpellEffect
{
    /// <summary>
    /// Read once in Start; changing it later does not switch the slash sprite on or off.
    /// </summary>
    public bool inSwordRange;
    public AudioClip swordClip;
    public SpriteRenderer slashSpriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        FaceOnCast();
        Cast();

        // Both branches set the renderer explicitly, so its starting state in the prefab does not
        // matter.
        if (inSwordRange)
        {
            slashSpriteRenderer.enabled = true;
        }
        else
        {
            slashSpriteRenderer.enabled = false;
        }
    }

    void FixedUpdate()
    {
        Appear();
        Follow(source, new Vector3(0, 0, 0));
    }

    void FaceOnCast()
    {
        if(target != null)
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
        // The sword clip obeys the zone's muteSpellSounds flag and plays on top of the regular
        // cast sound, whether or not the slash is shown.
        if (!ZoneManager.current.zoneScript.muteSpellSounds)
        {
            AudioSource.PlayClipAtPoint(swordClip, source.transform.position);
        }
    }
}
