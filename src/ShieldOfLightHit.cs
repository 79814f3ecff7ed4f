/*
 * Defines a spell with no checks or Cast of its own: CastOnClient only spawns its hit effect at
 * the source's position and hands it the spell, the side flag and the source.
 */
using UnityEngine;


public class ShieldOfLightHit : Spell
{
    public const int _spellTypeID = 501;
    public const int _baseAoERange = 1;

	public ShieldOfLightHit()
	{
        name = "Shield of Light";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;

        spellTypeID = _spellTypeID;
	}

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID), new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ShieldOfLightHitEffect script = temp.GetComponent<ShieldOfLightHitEffect> ();

        script.spell = this;
        script.heros = heros;
        script.source = source;
    }
}
