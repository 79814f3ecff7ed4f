/*
 * Ground visual that lasts the full spell duration and, through its ActionOnEnd override, removes
 * itself from Communicator.current's spells.
 */
using UnityEngine;

public class SinkholeEffect : SpellEffect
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
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
        // The sound plays at the cast point, spell.castToX and spell.castToY, with z = 0.
        PlayCastSound(new Vector3(spell.castToX, spell.castToY));
        
    }

    public override void ActionOnEnd()
    {
        Communicator.current.RemoveSpell(this);
    }
}
