/*
 * Defines Bite, a physical attack used only by NPCs. CanCast always returns false, so no player
 * passes the gate. Cast skips cooldowns and the server message; it only fills in effect stats and
 * spawns the effect at the source, passing on both source and target.
 */
using UnityEngine;

public class Bite : Spell
{

    public const int _spellTypeID = 10002;

    public const string _description = "NPC only bite";

    public Bite() : base()
    {
        this.name = "Bite";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = false;
        this.damages = false;
        this.heals = false;
        this.dotPhysical = true;
        this.description = _description;

        this.spellClasses = new int[] { (int)SpellClasses.sword };
    }

    public override bool CanCast(Hero hero){
        return false;
    }

    public override void Cast()
    {
        this.SetSpellEffectStats();
        this.CastOnClient(true);

    }

    /// <summary>
    /// Only spell, side flag, source and target are handed to the effect; no duration is set here.
    /// </summary>
    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID), (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        BiteEffect effect = obj.GetComponent<BiteEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
        effect.target = this.target;
    }

}
