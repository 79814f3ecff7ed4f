/*
 * Rising visual pinned to the caster for the full spell duration; on each physics step it calls
 * Appear, lifts a little and follows the source again.
 */
using UnityEngine;

public class InnerSurgeEffect : SpellEffect
{
    public float move;

    // Start is called before the first frame update
    void Start()
    {
        Cast();
    }

    void FixedUpdate()
    {
        Appear();
        // Cast sets move to 0.8, and it grows before Follow is called, so the first offset is 0.83
        // and after ten steps it is 1.1 units up.
        move += 0.03f;
        Follow(source, new Vector3(0, move, 0));
    }

    public void Cast()
    {
        // Reset here so every cast starts its rise from the same height.
        move = 0.8f;
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        PlayCastSound(source.transform.position);
    }
}
