/*
 * Defines Stand Together!, a self-centred rally buff that needs 15 Charisma and has no range
 * check. Cast makes the caster the target, reports the cast to the server, sets the stats, stores
 * the buff length in Hero.current.standTogetherDuration and standTogetherRemaining, and then
 * spawns the visual at the source's position.
 */
using UnityEngine;

public class StandTogether: Spell
{
    public const int _spellTypeID = 49;
    public const float _cooldownMax = 60f;

    public const float _baseSpellDuration = 30f;

    public const int _skillPointsNeeded = 15;
    public const float _baseAoERange = 15f;

    public const string _description = "Rallying Cry: With your powers combined, strengthen self & allies within 15 meters.\n    Stats are increased by 2% for each player in range (up to 10%).";

	public StandTogether() {
        name = "Stand Together!";
        playerToSelf = true;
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

        skillPointsNeeded = _skillPointsNeeded;
        aoeRange = _baseAoERange;

        spellClasses = new int[] { 11 };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spCharisma < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Charisma to cast " + name);
            return false;
        }
       
        if (!CommonChecks())
            return false;

        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        // Set before SendTargetedCastToServer, so the server is sent the caster as target.
        target = Hero.current.gameObject;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        Hero.current.standTogetherDuration = CalculateSpellDuration();
        // The remaining time starts at the full computed duration.
        Hero.current.standTogetherRemaining = Hero.current.standTogetherDuration;

        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        GameObject spellEffectGameObject = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
        // put together a spell effect component
        StandTogetherEffect se = spellEffectGameObject.GetComponent<StandTogetherEffect>();
        se.spell = this;
        se.heros = heros;
        // The effect gets zero duration; the buff's length is held only in the two Hero fields set
        // in Cast.
        se.duration = 0f;        
        se.source = source;
    }

    public override float CalculateSpellDuration() {
        // Stretches the spellDuration field by the hero's rallyingCryIncrease fraction and floors
        // it: 30 seconds with an increase of 0.25 gives floor(37.5) = 37.
        return Mathf.Floor(spellDuration * (1f + ( (float)(Hero.current.rallyingCryIncrease) ) ));
    }

    public static float SpellInfoDuration(int skillPoints) {
        // Preview form that derives the increase from skill points times _rcPerCharisma, not from
        // the hero's current rallyingCryIncrease.
        return Mathf.Floor(_baseSpellDuration * (1f + ((float)(_rcPerCharisma * skillPoints))));
    }
}
