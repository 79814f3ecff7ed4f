/*
 * Defines a Lightning spell that needs 20 points and acts on the area around the caster instead of
 * a chosen target. CanCast checks only the skill points and the common checks; there is no range
 * test because no target is picked. Cast starts the 120-second cooldown and the global cooldown,
 * then sends an area cast to the server, applies the stats and spawns the effect at the caster.
 */
using UnityEngine;

public class EnergyTransfer : Spell {

	public const int _spellTypeID = 40;

	// Hero Attributes
	public const float _baseRange = 5f; 
	public const float _cooldownMax = 120;
	public const int _skillPointsNeeded = 20;

	//Skill Effects

	public const string _description = @"Steal your opponents' energy for your own devices.
	Triggers all cooldowns for all enemies within 5m. For each enemy in range, reduce all of your, and your allies within 5m, cooldowns by 10% (up to 50%)";

	private Animator anim;
	private bool animSet = false;

	public EnergyTransfer () : base () {

		range					= _baseRange;
		name 					= "Energy Transfer";		
		playerToEnemy			= false;	
		playerToSelf			= true;		
		playerToPlayer			= false;	
		spellTypeID				= _spellTypeID;						
		cooldownID				= _spellTypeID;							
		cooldownMax 			= _cooldownMax;						
		isMagic					= true;							
		isPhysical				= false;						
		isWeaponSkill			= false;						
		damages					= false;						
		heals 					= false;						
		description				= _description;
		skillPointsNeeded		= _skillPointsNeeded;
		//Skill Effect Variables
		spellClasses 			= new int[] {7};
	}

	public override bool CanCast (Hero hero) {
		if (hero.spLightning < _skillPointsNeeded) {
			UI.current.Alert("You need at least 20 points in Lightning to cast Energy Transfer");
			return false;
		}

		if (!CommonChecks ()) {
			return false;
		}

		return true;
	}

	public override void Cast() {
		TriggerCooldown();
		TriggerGlobalCooldown(); 
		// An area cast needs no target, so unlike the single-target spells there is no null check
		// before sending.
		SendAoECastToServer();
		SetSpellEffectStats();
		CastOnClient(true);
	}

	public override void CastOnClient(bool heros) {
		// The effect is centred on the caster, not on any selected object.
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		EnergyTransferEffect et =spell.GetComponent<EnergyTransferEffect> ();
		et.spell = this;
		et.heros = heros;
		et.duration = 0;
		et.source = source;
	}

}
