/*
 * A self-cast buff for the local hero that needs points in two skills and both a shield and a
 * dagger equipped. CanCast runs the skill test, then the equipment test, then the shared
 * CommonChecks, and raises an alert on the first two failures. Cast spends the cooldowns, aims the
 * cast at the hero itself and sends it to the server. It then stores the buff's computed duration
 * on Hero.current and spawns the client effect. Duration and remaining time are both reset on each
 * cast, so recasting restarts the buff in full.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwiftRetribution : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID = 209;
			public const float	_cooldownMax = 30;
			public const int	_shieldPointsNeeded = 5;
			public const int	_closeCombatPointsNeeded = 5;
			public const float _baseSpellDuration = 900; //900 seconds in 15 minutes
			public const string _description = "Strike at every turn. While active, deal 100% weapon damage every time a spell is blocked and source is within 2m. " + 
			"\n" +
			"\tRequires shield and dagger eqipped. Lasts 15 min.";
	#endregion

	#region Unity Methods	
		public SwiftRetribution(){
			name 				= "Swift Retribution";
			playerToEnemy 		= false;
			playerToSelf 		= true;
            playerToPlayer      = false;
			spellTypeID 		= _spellTypeID;
			cooldownID 			= _spellTypeID;
			cooldownMax 		= _cooldownMax;
			spellDuration 		= _baseSpellDuration;
			isMagic 			= false;
			isPhysical 			= false;
			isWeaponSkill 		= false;
			damages 			= false;
			heals 				= false;
			description 		= _description;
			spellClasses		= new int[] {1, 2};
			spellWeapons 		= new List<int> { (int)Item.SubType.dagger };
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			// Both thresholds are 5, and failing either one blocks the cast. The alert quotes only
			// the shield figure because the two are equal.
			if (hero.spShield < _shieldPointsNeeded || hero.spCloseCombat < _closeCombatPointsNeeded) {
				UI.current.Alert("You need at least " + _shieldPointsNeeded.ToString() + " points in Shields and Close Combat to cast " + name);
				return false;
			}
			// Both lists must be matched at once: a shield and a dagger. spellWeapons holds only
			// the dagger, so this check passes explicit lists instead.
			if (!SpellWeaponEquippedBoth(new List<int> { (int)Item.SubType.shield }, new List<int> { (int)Item.SubType.dagger })) {
				UI.current.Alert("Equipped shield and dagger required to cast " + name);
				return false;
			} else if (!CommonChecks()) {
				return false;
			} else {
				return true;
			}
		}

		public override void Cast() {
			TriggerCooldown();
			TriggerGlobalCooldown();
			// The target is set to the caster before the targeted send, so the cast aims at self
			// whatever is selected.
			target = Hero.current.gameObject;
			SendTargetedCastToServer();
			SetSpellEffectStats();
			// Remaining time starts equal to the full duration.
			Hero.current.swiftRetributionDuration = CalculateSpellDuration();
			Hero.current.swiftRetributionRemaining = Hero.current.swiftRetributionDuration;
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros) {
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			SwiftRetributionEffect effect = spellEffect.GetComponent<SwiftRetributionEffect>();
			effect.spell = this;
			effect.heros = heros;
			// The effect's own duration starts at zero, because the buff's length is held on
			// Hero.current.
			effect.duration = 0f;
			effect.source = source;
		}
	#endregion
}
