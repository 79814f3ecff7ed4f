/*
 * Area visual that lasts the full spell duration through Appear; its ActionOnEnd override removes
 * it from Communicator.current's spells.
 */
using UnityEngine;

public class InvasionEffect : SpellEffect
{
    // Start is called before the first frame update
    void Start()
    {
        Cast();
    }

    void FixedUpdate()
    {
        Appear();
    }

    public void Cast()
    {
        // Uses duration, not the minimum effect time, so it stays up as long as the spell does.
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
    }

    public override void ActionOnEnd()
    {
        Communicator.current.RemoveSpell(this);
    }
}
