/*
 * Defines Dark Purpose, a long-lasting Dark Magic stance cast on the caster. CanCast needs one
 * Dark Magic point and the base checks. Cast starts both cooldowns, aims at the caster, notifies
 * the server, sets stats and fills the hero's Dark Purpose timers with the 900 s duration. It then
 * sets the remaining time of Revenge, Life After Death and Shield of Light to 0 before spawning
 * the effect at the caster.
 */
using UnityEngine;

public class DarkPurpose : Spell{
	
	public const int _spellTypeID = 51;
    public const float _cooldownMax = 5.0f;
	public const int _skillPointsNeeded = 1;
    public const float _baseSpellDuration = 900;

    public const string _description =
        "While active, enemies in combat with the caster are filled with ever more dread as they near.\n\tWhen an enemy reaches 100% dread and Dark Purpose is active, an inner demon of the target manifests, attacking the target and giving HP to the caster.\n\tWhile active, all healing dealt and received by the caster is reduced by 75%";

    private Animator anim;
    private bool animSet = false;

    public DarkPurpose() : base()
    {
        this.name = "Dark Purpose";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = DarkPurpose._cooldownMax;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = false;

        this.damages = false;
        this.heals = false;

        this.dotPhysical = true;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.spellDuration = _baseSpellDuration;

        this.spellClasses = new int[] { (int)SpellClasses.darkMagic };
    }

    public override bool CanCast(Hero hero)
    {
        if (hero.spDarkMagic < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Dark Magic" +
                " to cast Dark Purpose");
            return false;
        }

        if (!CommonChecks()) { return false; }

        return true;
    }

    public override void Cast()
    {
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        this.target = this.source;
        this.SendTargetedCastToServer();
        this.SetSpellEffectStats();

        Hero.current.darkPurposeDuration = this.spellDuration;
        Hero.current.darkPurposeRemaining = this.spellDuration;

        // These three remaining times are set to 0 at the moment Dark Purpose begins, after its
        // own timers are filled.
        Hero.current.revengeRemaining = 0;
        Hero.current.lifeAfterDeathRemaining = 0;
        Hero.current.shieldOfLightRemaining = 0;

        this.CastOnClient(true);
    }

    public override void CastOnClient(bool heros)
    {
        // The effect gets no duration or target here, only the spell, the side flag and the
        // caster.
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        DarkPurposeEffect effect = obj.GetComponent<DarkPurposeEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
    }
}
