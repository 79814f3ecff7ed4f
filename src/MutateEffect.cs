/*
 * Transformation visual that follows the caster for the spell duration; when heros is set, it
 * copies its remaining time into Hero.current.mutateRemaining.
 */
using UnityEngine;

public class MutateEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        Cast();
    }

    void FixedUpdate()
    {
        if(heros)
        {
            // Copied on every step, so the hero's value tracks this effect's timeRemaining.
            Hero.current.mutateRemaining = timeRemaining;
        }
        Appear();
        Follow(source, new Vector3(0, 0, 0));
    }

    public override void EndAppear()
    {
        // EndAppear replaces the base ending; it clears the hero's value to 0 and destroys the
        // object itself.
        if (heros)
        {
            Hero.current.mutateRemaining = 0;
        }
        Destroy(gameObject);
    }

    public void Cast()
    {
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;

        PlayCastSound(source.transform.position);
    }
}
