/*
 * Defines the Called Shot hit follow-up as a Spell that holds only identity and targeting flags.
 * It can target the caster and other players. CastOnClient places its effect at the target's
 * position rather than the caster's and passes both.
 */
using UnityEngine;

public class CalledShotHit : Spell
{
    public const int _spellTypeID = 504;
    public const int _baseAoERange = 5;
    
    public CalledShotHit() : base()
    {
        this.name = "Called Shot";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = true;
        this.spellTypeID = _spellTypeID;
    }
    
    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.target.transform.position.x, this.target.transform.position.y), Quaternion.identity);
        CalledShotHitEffect effect = obj.GetComponent<CalledShotHitEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
        effect.target = this.target;
    }
}
