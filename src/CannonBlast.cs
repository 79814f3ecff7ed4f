/*
 * Defines Cannon Blast, an NPC-only area attack. CanCast always returns false, and Cast only sets
 * effect stats and spawns the effect, with no cooldown or server message. Unlike the spells
 * anchored on the caster, the effect is placed at the cast point castToX, castToY. It receives the
 * spell's duration and source.
 */
using UnityEngine;

public class CannonBlast : Spell
{

    public const int _spellTypeID = 10003;
    public const float _baseAoERange = 2.5f;

    public const string _description = "NPC only Cannon Blast";

    public CannonBlast() : base()
    {
        this.name = "Cannon Blast";
        this.playerToEnemy = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.isMagic = false;
        this.isPhysical = true;
        this.dotMagic = true;
        this.damages = true;
        this.heals = false;
        this.description = _description;

        // The 2.5 radius is stored in aoeRange, which the scale step in CastOnClient reads.
        this.aoeRange = _baseAoERange;

        this.spellClasses = new int[] { (int)SpellClasses.marksmanship };
    }

    public override bool CanCast(Hero hero){return false;}

    public override void Cast()
    {
        this.SetSpellEffectStats();
        this.CastOnClient(true);

    }

    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.castToX, this.castToY), Quaternion.identity);
        CannonBlastEffect effect = obj.GetComponent<CannonBlastEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = this.spellDuration;
        effect.source = this.source;

        float change = (this.aoeRange / this.aoeRange) - 1;
        obj.transform.localScale += new Vector3(change, change, 0);
    }
}
