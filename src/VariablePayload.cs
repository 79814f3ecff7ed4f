/*
 * A weapon-fired payload that damages enemies and heals allies around a target point. CanCast
 * needs 5 Marksmanship and 5 Healing points, a pistol, rifle or bow, the shared checks and the
 * current target in range. Cast runs only if a target exists, and then it spends the cooldowns
 * before sending and spawning. The splash radius grows with Healing points, and the client hit
 * effect is scaled to match. Damage and heal both come from the inherited weapon-damage
 * calculation with weights of 0.4 and 0.2, and the heal is half of that figure.
 */
using System.Collections.Generic;
using UnityEngine;

public class VariablePayload : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID = 227;

		// Static Spell Definitions
			public const float _range 			= 15;
			public const float _speed 			= 20;
			public const int _marksmanshipPointsNeeded = 5;
			public const int _healingPointsNeeded = 5;
			public const float _primaryWeight 	= 0.4f;
			public const float _secondaryWeight	= 0.2f;
			public const float _aoeRange 		= 4;
			public const float _percentAoERangeIncreasePerSkill = 0.07f;
			public const float _cooldownMultiplier	= 3;
			public const string _description 		= "Damages enemies and heals allies within 4-8 meters of target.";
			


	#endregion

	#region Unity Methods
		public VariablePayload() {
			range 			= _range;
			name 			= "Variable Payload";
			playerToEnemy 	= true;
			spellTypeID 	= _spellTypeID;
			cooldownID		= _spellTypeID;
			speed 			= _speed;
			isMagic 		= true;
			isPhysical 		= true;
			damages			= true;
			heals 			= true;
			isWeaponSkill 	= true;
			description 	= _description;
			effectOnHit		= true;
			weaponCooldownMultiplier = _cooldownMultiplier;
			spellClasses = new int[]{3,9};
			spellWeapons = new List<int> { (int)Item.SubType.pistol, 
                                           (int)Item.SubType.rifle,
                                           (int)Item.SubType.bow };
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spHealing < _healingPointsNeeded) {
				UI.current.Alert("You need at least " + _marksmanshipPointsNeeded.ToString() + " points in Marksmanship and Healing to cast " + name);
				return false;
			} else if (!SpellWeaponEquippedAny(spellWeapons)) {
				UI.current.Alert("Equipped pistol, rifle, or bow required to cast " + name);
				return false;
			} else if (!CommonChecks()) {
				return false;
			} else if (!InRange(target,true)) {
				return false;
			} else {
				return true;
			}
		}

		public override void Cast() {
			if (target != null) {
				// Here the cooldowns come first, before the server send.
				TriggerCooldown();
				TriggerGlobalCooldown();
				SendTargetedCastToServer();
				SetSpellEffectStats();
				CastOnClient(true);
			} else {
				Debug.Log("Throw Vial.Cast: Target already died");
			}
		}

		public override float CalculateAoERange() {
			// The radius is 4 m at 5 Healing points and grows by 7% of that per extra point: 15
			// points give 4 × 1.7 = 6.8 m, and 20 give 4 × 2.05 = 8.2 m.
			return _aoeRange * (1 + (_percentAoERangeIncreasePerSkill * (Hero.current.spHealing - 5)));
		}

		public override void CastOnClient(bool heros){
			// source may be null here, so the Inhabitant lookup is guarded before logging.
			Inhabitant sourceInhabitant = source != null ? source.GetComponent<Inhabitant>() : null;
			Debug.Log("VariablePayload.Cast: Source is: " + (sourceInhabitant != null && sourceInhabitant.inhabitantName != null ? sourceInhabitant.inhabitantName : "null"));
			GameObject spellEffect = SpellTypes.current.GetSpellEffect(spellTypeID);
			GameObject spellClone;

			// With no source, the effect spawns at the cast point instead of the caster's
			// position.
			if (source == null) {
				spellClone = GameObject.Instantiate(spellEffect, new Vector2(castToX, castToY), Quaternion.identity);
			} else {
				spellClone = GameObject.Instantiate(spellEffect, new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			}
			VariablePayloadEffect effect = spellClone.GetComponent<VariablePayloadEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.effectOnHit = effectOnHit;
			effect.source = source;
			effect.target = target;
			effect.castToX = castToX;
			effect.castToY = castToY;
			float hitScale = aoeRange / _aoeRange;
			// Keeps only the growth beyond the base radius: 6.8 m gives 1.7 − 1 = 0.7, which the
			// log shows as 170%.
			hitScale -= 1;
			effect.hitEffectScale = hitScale;
			Debug.Log("VariablePayload.CastOnClient: Hit effect size will be scaled by " + ((1+hitScale)*100) + "%");
		}

		public override float CalculateDamage() {
			// Passes both weights and the allowed weapon list to the inherited weapon-damage
			// calculation.
			return CalculateWeaponDamage(_primaryWeight, _secondaryWeight, spellWeapons);
		}

		public override float CalculateHeal() {
			// The heal is half the damage figure from the same weights and weapon list.
			return CalculateWeaponDamage(_primaryWeight, _secondaryWeight, spellWeapons) / 2f;
		}
	#endregion

	#region Static Spell Info Methods

	#endregion
}
