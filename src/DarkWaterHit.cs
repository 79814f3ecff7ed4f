/*
 * Defines a hostile area hit with an aoeRange of 2 around its source. It sets no cooldown, skill
 * requirement or CanCast of its own.
 */
using UnityEngine;

public class DarkWaterHit : Spell
{
    /*
        AoE around Hero and each Summon

        DarkWaterHit
            Spell Type ID: 506
        
    */
    public const int _spellTypeID = 506;
    public const int _baseAoERange = 2;

    public DarkWaterHit() {
        name = "Dark Water";
        playerToEnemy = true;
        playerToSelf = false;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        aoeRange = _baseAoERange;
    }

    public override void CastOnClient(bool heros) {
        Debug.LogWarning("DarkWaterHit.CastOnClient being cast on client");
        // The effect spawns at the source and receives no duration or target, only the spell, the
        // hero flag and the source.
        DarkWaterHitEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DarkWaterHitEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = source;
    }
}
