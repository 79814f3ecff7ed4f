/*
 * Self-targeted rallying buff. CanCast needs 5 Alchemy and 5 Charisma plus the shared checks. Cast
 * starts cooldowns, targets the hero and notifies the server. It then stores the computed duration
 * on the hero's drinkItDuration and drinkItRemaining before spawning the local effect. The length
 * is 10 seconds scaled by the hero's rallyingCryIncrease and floored.
 */
using UnityEngine;

public class DrinkIt : Spell
{
    public const int _spellTypeID = 234;
    public const float _cooldownMax = 45;
    public const int _alchemyPointsNeeded = 5;
    public const int _charismaPointsNeeded = 5;
    public const float _baseSpellDuration = 10;
    public const float _baseAoERange = 15;
    public const string _description = 
        "Rallying Cry: Don't ask, just drink it! While active, max HP reduced by 20%, but player is immune to most negative effects.";

    public DrinkIt ()
    {
        name = "Drink It!";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        spellDuration = _baseSpellDuration;
        isMagic = false;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        description = _description;
        aoeRange = _baseAoERange;
        spellClasses = new int[]{
            (int)SpellClasses.alchemy,
            (int)SpellClasses.charisma
        };
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spAlchemy < _alchemyPointsNeeded || hero.spCharisma < _charismaPointsNeeded) {
            UI.current.Alert("You need at least 5 points in Alchemy and Charisma to cast " + name);
            return false;
        }
        if(!CommonChecks()){
            return false;
        }
        return true;
    }

    public override void Cast () {
        TriggerCooldown();
        TriggerGlobalCooldown();
        target = Hero.current.gameObject;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        // The timer lives on the hero rather than on the effect, which is spawned with duration 0.
        Hero.current.drinkItDuration = CalculateSpellDuration();
        Hero.current.drinkItRemaining = Hero.current.drinkItDuration;
        CastOnClient(true);
    }

    public override void CastOnClient (bool heros) {
        DrinkItEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DrinkItEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = 0;
        effect.source = source;
    }

    public override float CalculateSpellDuration() {
        // For example, a rallyingCryIncrease of 0.25 gives floor(10 × 1.25) = floor(12.5) = 12
        // seconds, and an increase of 0 leaves the base 10.
        return Mathf.Floor(spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
    }

    public static float SpellInfoDuration(int skillPoints) {
        // Preview version that takes the increase from the given Charisma points times
        // _rcPerCharisma instead of reading the hero, then applies the same floor.
        return Mathf.Floor(_baseSpellDuration * (1 + (float)(_rcPerCharisma * skillPoints)));
    }
}
