/*
 * The basic melee sword attack. CanCast needs one Swords point, an equipped sword or broadsword
 * and the shared checks. Cast spends the cooldowns and picks a melee target if none is set. It
 * sends a targeted cast only when that target is in range, otherwise just the animation, and the
 * client effect spawns either way. Damage sums the equipped sword-type weapons, weights the second
 * at half when the first also counts, then scales by Swords points and floors the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwordSlash : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 1;

		// Static Spell Definitions
			public const float  _baseRange 			= 2;
			public const float  _cooldownMax 		= 0.5f;
			public const int    _skillPointsNeeded 	= 1;
			public const float  _secondaryWeight	= 0.5f;
			public const float  _baseDuration 		= 0f;
			public const string _description 		= "Basic sword attack.\n\t" + 
			"Deals 100% weapon damage of 1st sword equipped, 50% of 2nd if equpped.\n\t" + 
			"Cooldown is the average of all equipped swords.";
	#endregion

	#region Unity Methods
		public SwordSlash() {
			range 			= 2;
			name 			= "Sword Slash";
			playerToEnemy 	= true;
			spellTypeID 	= 1;
			cooldownID 		= 1;
			cooldownMax 	= 0.5f;
			meleeSelects 	= true;
			isMagic 		= false;
			isPhysical 		= true;
			isWeaponSkill	= true;
			damages 		= true;
			heals 			= false;
			description 	= _description;
			skillPointsNeeded = 1;
			doTDuration = _baseDuration;
			spellClasses = new int[]{0};
			spellWeapons = new List<int> { (int)Item.SubType.sword, 
                                           (int)Item.SubType.broadsword };
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			if (hero.spSword < _skillPointsNeeded) {
				UI.current.Alert("You need at least 1 point in Swords to cast Sword Slash");
				return false;
			} else if (!SpellWeaponEquippedAny(spellWeapons)) {
				UI.current.Alert("Equipped sword or broadsword required to cast " + name);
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
			// MeleeSelect runs only when nothing is targeted. The target may still be null
			// afterwards, and the next check handles that case.
			if (target == null) {MeleeSelect();}
			if (target != null) {
				// An out-of-range target still plays the swing but gets no targeted cast.
				if (InRange(target,true)) {
					SendTargetedCastToServer();
				} else {
					SendAnimationOnlyToServer();
				}
			} else {
				SendAnimationOnlyToServer();
			}
			SetSpellEffectStats();
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			SwordSlashEffect effect = spellEffect.GetComponent<SwordSlashEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.source = source;
			effect.target = target;
		}

		/// <summary>
		/// Adds onto the current value of the damage field rather than starting from zero, then
		/// scales and floors it in place. Example: a primary sword of 20 and a secondary broadsword
		/// of 10 give 20 + 10 × 0.5 = 25 before scaling.
		/// </summary>
		public override float CalculateDamage() {
			bool hasFirstWeapon = false;
			Item primaryWeapon = Hero.current.primaryWeapon;
			Item secondaryWeapon = Hero.current.secondaryWeapon;
			if (primaryWeapon != null) {
				if (primaryWeapon.IsSword() || primaryWeapon.IsBroadSword()) {
					damage += primaryWeapon.damage;
					hasFirstWeapon = true;
				}
			}
			if (secondaryWeapon != null) {
				if (secondaryWeapon.IsSword() || secondaryWeapon.IsBroadSword()) {
					if (hasFirstWeapon) {
						damage += (secondaryWeapon.damage * _secondaryWeight);
					} else {
						damage += secondaryWeapon.damage;
					}
				}
			}
			// Each Swords point adds _dmgHealPerSP to the multiplier.
			damage *= (1 + Hero.current.spSword * _dmgHealPerSP);
			damage = Mathf.Floor(damage);
			return damage;
		}

		/// <summary>
		/// Uses the same weighting as CalculateDamage, but starts from 0 and takes the skill points
		/// as a parameter. This prices the attack for any point count without touching the damage
		/// field.
		/// </summary>
		public static float SpellInfoDamage(int skillPoints) {
			bool hasFirstWeapon = false;
			float damage = 0f;
			if (Hero.current.primaryWeapon != null) {
				Item primaryWeapon = Hero.current.primaryWeapon;
				if (primaryWeapon.IsSword() || primaryWeapon.IsBroadSword()) {
					hasFirstWeapon = true;
					damage += primaryWeapon.damage;
				}
			}
			if (Hero.current.secondaryWeapon != null) {
				Item secondaryWeapon = Hero.current.secondaryWeapon;
				if (secondaryWeapon.IsSword() || secondaryWeapon.IsBroadSword()) {
					if (hasFirstWeapon) {
						damage += (secondaryWeapon.damage * _secondaryWeight);
					} else {
						damage += secondaryWeapon.damage;
					}
				}
			}
			damage *= (1 + skillPoints * _dmgHealPerSP);
			damage = Mathf.Floor(damage);
			return damage;
		}
	#endregion
}
