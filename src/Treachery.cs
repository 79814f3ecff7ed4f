/*
 * A ranged dark-magic strike on the selected target that needs 5 Dark Magic points, the shared
 * checks and range. When the target still exists, Cast sends the targeted cast, fixes the effect
 * stats, spawns the client effect and then starts the cooldowns; otherwise it only logs. Damage
 * scales the current damage field by Dark Magic points and floors it. The static info method
 * applies the same scale to the fixed 225 base.
 */
using UnityEngine;

public class Treachery : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 52;

		// Static Spell Definitions
			public const float  _baseRange 			= 10;
			public const float  _cooldownMax		= 3;
			public const int    _skillPointsNeeded 	= 5;
			public const float  _baseDuration 		= 0;
			public const float  _baseHitDmg			= 225;
			public const string _description 		= "Steals the very essense of life from the target.\n\tDeals 225 damage to the target, " + 
			"10% of which is transferred to the caster if Dark Purpose active. Adds 20% dread to the target.\n\tTreacherous indeed.";
	#endregion

	#region Unity Methods
		public Treachery() {
			range 			= _baseRange;
			name 			= "Treachery";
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
				UI.current.Alert("You need at least 5 points in Dark Magic to cast Treachery");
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
			// Cooldowns sit inside this branch, so a missing target leaves them untouched.
			if (target != null) {
				SendTargetedCastToServer();
				SetSpellEffectStats();
				CastOnClient(true);
				TriggerCooldown();
				TriggerGlobalCooldown();
			} else {
				Debug.Log("Treachery->Cast: Target already died");
			}
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			TreacheryEffect effect = spellEffect.GetComponent<TreacheryEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.source = source;
			effect.target = target;
		}

		public override float CalculateDamage() {
			// Scales in place, so the result depends on the value damage holds when this is
			// called.
			damage *= (1 + Hero.current.spDarkMagic * _dmgHealPerSP);
			damage = Mathf.Floor(damage);
			return damage;
		}

		public static float SpellInfoDamage(int skillPoints) {
			// With s skill points this is floor(225 × (1 + s × _dmgHealPerSP)); at 0 points it is
			// exactly 225.
			return Mathf.Floor((1 + _dmgHealPerSP * skillPoints) * _baseHitDmg);
		}
	#endregion
}
