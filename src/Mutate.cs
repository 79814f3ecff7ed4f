/*
 * Defines a self-cast transformation gated on Alchemy points. Cast starts both cooldowns, targets
 * the caster, notifies the server and sets effect stats. It then copies the spell duration into
 * the hero's mutateDuration and mutateRemaining before spawning the effect with that same
 * duration. Both the duration calculation and the info helper return a fixed 20 seconds with no
 * skill scaling.
 */
using UnityEngine;

public class Mutate : Spell {
	
	public const int _spellTypeID = 25;
	public const float _cooldownMax = 180f;
	public const int _skillPointsNeeded = 20;
	public const float _baseSpellDuration = 20f;
	public const string _description = "Inject yourself with mutagen transforming into a powerful beast with powers all its own: Claw, Bite, & Pounce.\n    Max HP increased by 100% and HP is slowly regenerated. The transformation is exhausting, triggering all cooldowns when returning to human form.";

	private Animator anim;
	private bool animSet = false;

	public Mutate() { //constructor
		name = "Mutate";

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = false;
		isPhysical = true;
		isWeaponSkill = false;

		damages = false;
		heals = false;

		description = _description;

		skillPointsNeeded = _skillPointsNeeded;

		spellDuration = _baseSpellDuration;

		spellClasses = new int[] {4};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spAlchemy < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Alchemy to cast Mutate");
			return (false);
		}
		if (!CommonChecks()) {
			return (false);
		}
		return true;
	}

	//cast spell from hero
	public override void Cast() {
		TriggerCooldown ();
		TriggerGlobalCooldown ();

		target = source; //target self

		CalculateAoERange ();

		SendTargetedCastToServer();
		SetSpellEffectStats();
		// Both hero fields get the same value, so the remaining time starts equal to the full
		// duration.
		Hero.current.mutateDuration = spellDuration;
		Hero.current.mutateRemaining = spellDuration;

		CastOnClient(true);
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		MutateEffect me = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<MutateEffect>();
		me.spell = this;
		me.heros = heros;
		// The effect is given the same duration that was written to the hero above.
		me.duration = spellDuration;
		me.source = source;
	}

	//gets spell duration
	public override float CalculateSpellDuration() {
		// Returns the stored value, which the constructor sets to 20. It does not scale with skill
		// points.
		return spellDuration;
	}

	//get text description for info panel for this spell
	public static new float GetSpellInfoDuration(int skillPoints) {
		// Ignores skillPoints and always reports 20.
		return _baseSpellDuration;
	}


}
