/*
 * A ranged dark-magic attack on the selected target. CanCast needs 10 Dark Magic points, the
 * shared checks and the selected object in range. Cast only logs when the target is gone.
 * Otherwise it sends the cast, sets the stats, spawns the client effect and only then triggers the
 * cooldowns. Damage is the damage field scaled by Dark Magic points and floored, while the static
 * info method works from the fixed base of 5.
 */
using UnityEngine;

public class Temptation : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 53;

		// Static Spell Definitions
			public const float  _baseRange 			= 8;
			public const float  _cooldownMax		= 5;
			public const int    _skillPointsNeeded 	= 10;
			public const float  _baseDuration 		= 0;
			public const float  _baseHitDmg			= 5;
			public const string _description 		= "Exploit the darkness within.\n\tDeals 10 damage to the target for each point of " + 
			"dread active. Adds 50% dread to the target.\n\tBy their own darkness, they shall perish.";
	#endregion

	#region Unity Methods
		public Temptation() {
			range 			= _baseRange;
			name 			= "Temptation";
			playerToEnemy 	= true;
			spellTypeID 	= _spellTypeID;
			cooldownID		= _spellTypeID;
			cooldownMax 	= _cooldownMax;
			isMagic 		= true;
			isPhysical 		= false;
			isWeaponSkill 	= false;
			damages 		= true;
			heals 			= false;
			description 	= _description;
			skillPointsNeeded = _skillPointsNeeded;
			doTDuration = _baseDuration;
			spellClasses = new int[]{8};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			if (hero.spDarkMagic < _skillPointsNeeded) {
				UI.current.Alert("You need at least 10 points in Dark Magic to cast Temptation");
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
			// Cooldowns are triggered only inside this branch, so a missing target costs no
			// cooldown.
			if (target != null) {
				SendTargetedCastToServer();
				SetSpellEffectStats();
				CastOnClient(true);
				TriggerCooldown();
				TriggerGlobalCooldown();
			} else {
				Debug.Log("Temptation->Cast: Target already died");
			}
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			TemptationEffect effect = spellEffect.GetComponent<TemptationEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.source = source;
			effect.target = target;
		}

		public override float CalculateDamage() {
			// Multiplies whatever damage currently holds; it does not start from _baseHitDmg.
			damage *= (1 + Hero.current.spDarkMagic * _dmgHealPerSP);
			damage = Mathf.Floor(damage);
			return damage;
		}

		public static float SpellInfoDamage(int skillPoints) {
			// For example, 10 points give floor(5 × (1 + 10 × _dmgHealPerSP)).
			return Mathf.Floor((1 + _dmgHealPerSP * skillPoints) * _baseHitDmg);
		}
	#endregion
}
