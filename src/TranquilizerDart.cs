/*
 * A ranged dart that poisons and stuns the selected target. CanCast requires 5 Marksmanship and 5
 * Alchemy points, a pistol, rifle or bow equipped, the shared checks and the selected object in
 * range. Cast sends the targeted cast, sets the stats and spawns the client effect. It triggers
 * the cooldowns last, and only when a target still exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TranquilizerDart : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 224;

		// Spell Definitions
			public const float _baseRange          = 10;
			public const float _cooldownMax		= 15;
			public const int   _marksmanshipPointsNeeded = 5;
			public const int   _alchemyPointsNeeded = 5;
			public const float _primaryWeight  = 0.1f;
			public const float _poisonDuration = 5;
			public const float _stunDuration  = 3;
			public const string _description = "Sweet dreams!\n\t" + 
			"Deals 10% equipped pistol or rifle damage each second for 5 seconds " +
			"as poison.\n\tAlso stuns target for 3 seconds.";
	#endregion

	#region Unity Methods
		public TranquilizerDart() {
			range 			= _baseRange;
			name 			= "Tranquilizer Dart";
			playerToEnemy 	= true;
			spellTypeID 	= _spellTypeID;
			cooldownID		= _spellTypeID;
			cooldownMax 	= _cooldownMax;
			isMagic 		= false;
			isPhysical 		= true;
			isWeaponSkill 	= false;
			damages 		= true;
			heals 			= false;
			description 	= _description;
			// The 5-second poison window becomes the spell's DoT duration; the stun length is kept
			// as a separate constant.
			doTDuration		= _poisonDuration;
			spellClasses = new int[]{3,4};
			spellWeapons = new List<int> { (int)Item.SubType.pistol, 
                                           (int)Item.SubType.rifle,
                                           (int)Item.SubType.bow };
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			// Both skills must reach 5. The alert quotes one number because the thresholds match.
			if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spAlchemy < _alchemyPointsNeeded) {
				UI.current.Alert("You need at least " + _marksmanshipPointsNeeded.ToString() + " points in Marksmanship and Alchemy to cast " + name);
				return false;
			} else if (!SpellWeaponEquippedAny(spellWeapons)) {
				UI.current.Alert("Equipped pistol, rifle, or bow required to cast " + name);
				return false;
			} else if (!CommonChecks()) {
				return false;
			} else if (!InRange(Hero.current.selectedGameObject,true)) {
				return false;
			} else {
				return true;
			}
		}

		public override void Cast() {
			// A null target skips the whole cast and its cooldowns, leaving only a log line.
			if (target != null) {
				SendTargetedCastToServer();
				SetSpellEffectStats();
				CastOnClient(true);
				TriggerCooldown();
				TriggerGlobalCooldown();
			} else {
				Debug.Log("TranquilizerDart.Cast: Target already died");
			}
		}

		public override void CastOnClient(bool heros) {
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			TranquilizerDartEffect effect = spellEffect.GetComponent<TranquilizerDartEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.source = source;
			effect.target = target;
		}
	#endregion
}
