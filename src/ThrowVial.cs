/*
 * A thrown poison vial that does no hit damage but applies damage over time to the target and
 * nearby enemies. CanCast needs one Alchemy point, the shared checks and the selected object in
 * range. Cast only logs if the target is gone. Otherwise it sends the cast, sets the stats, spawns
 * the projectile effect, triggers the cooldowns and advances the hero's spell id. The DoT amount
 * scales with Alchemy points, while DoT duration and splash radius step up in tiers at 5, 10, 15
 * and 20 points. The static info methods mirror those tiers for a given point count.
 */
using UnityEngine;

public class ThrowVial : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 21;

		// Static Spell Definitions
			public const float  _baseHitDmg			= 0;
			public const float  _baseDoT			= 50;
			public const float  _baseDuration 		= 3f;
			public const float  _baseRange 			= 10f;
			public const float  _baseAoERange		= 1;
			public const float  _speed 				= 20f;
			public const float  _cooldownMax 		= 2;
			public const int    _skillPointsNeeded 	= 1;
			public const string _description 		= "Throws a vial of poison at the target." + 
			"\n" + 
			"\t\t\t" + 
			"Does no initial damage, but infects the target and nearby enemies with a deadly toxin.";
	#endregion

	#region Unity Methods
		public ThrowVial() {
			name			= "Throw Vial";
			range			= _baseRange;
			aoeRange		= 1;
			dot 			= _baseDoT;
			playerToEnemy 	= true;
			spellTypeID 	= _spellTypeID;
			cooldownID		= _spellTypeID;
			cooldownMax 	= 2;
			speed 			= _speed;
			isMagic 		= false;
			isPhysical 		= true;
			dotMagic 		= false;
			dotPhysical 	= true;
			damages 		= true;
			heals 			= false;
			effectOnHit		= true;
			description 	= _description;
			skillPointsNeeded = 1;
			// Hit damage is 0, so all harm comes from dot.
			damage = _baseHitDmg;
			dot = _baseDoT;
			spellClasses = new int[]{4};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			if (hero.spAlchemy < _skillPointsNeeded) {
				UI.current.Alert("You need at least 1 point in Alchemy to cast Throw Vial");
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
			if (target != null) {
				SendTargetedCastToServer();
				SetSpellEffectStats();
				CastOnClient(true);
				TriggerCooldown();
				TriggerGlobalCooldown();
				// The next spell id is requested only after a cast goes out; the missing-target
				// branch leaves it untouched.
				Hero.current.GetNextSpellId();
			} else {
				Debug.Log("Throw Vial.Cast: Target already died");
			}
		}

		public override float CalculateDoT() {
			Debug.Log("Throw Vial DoT: " + (dot * (1 + Hero.current.spAlchemy * _dmgHealPerSP)));
			// With the base 50 and 10 Alchemy points this is floor(50 × (1 + 10 × _dmgHealPerSP)).
			return Mathf.Floor(dot * (1 + Hero.current.spAlchemy * _dmgHealPerSP));
		}

		public override float CalculateDoTDuration() {
			// Tiers: 0 to 4 points give 3 s, 5 to 9 give 4 s, 10 to 14 give 5 s and 15 or more
			// give 6 s. Only exactly 20 reaches 8 s.
			if (Hero.current.spAlchemy == 20) {
				return 8f;
			} else if (Hero.current.spAlchemy >= 15) {
				return 6f;
			} else if (Hero.current.spAlchemy >= 10) {
				return 5f;
			} else if (Hero.current.spAlchemy >= 5) {
				return 4f;
			} else {
				return 3f;
			}
		}

		public override float CalculateAoERange() {
			// Uses the same tier edges as the duration: radius 1, 1.5, 2 and 2.5, and 3 at exactly
			// 20 points.
			if (Hero.current.spAlchemy == 20) {
				return 3f;
			} else if (Hero.current.spAlchemy >= 15) {
				return 2.5f;
			} else if (Hero.current.spAlchemy >= 10) {
				return 2f;
			} else if (Hero.current.spAlchemy >= 5) {
				return 1.5f;
			} else {
				return 1f;
			}
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			ThrowVialEffect effect = spellEffect.GetComponent<ThrowVialEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.effectOnHit = effectOnHit;
			effect.source = source;
			effect.target = target;
			// _baseAoERange is 1, so the scale equals the current aoeRange. A 2.5 m radius scales
			// the hit visual by 2.5.
			effect.hitAoEScale = aoeRange / _baseAoERange;
		}
	#endregion

	#region Static Spell Info Methods
		/// <summary>
		/// Mirrors CalculateDoTDuration for any point count, reading the count from the parameter
		/// instead of Hero.current.
		/// </summary>
		public static float SpellInfoDoTDuration(int skillPoints) {
			if (skillPoints == 20) {
				return 8f;
			} else if (skillPoints >= 15) {
				return 6f;
			} else if (skillPoints >= 10) {
				return 5f;
			} else if (skillPoints >= 5) {
				return 4f;
			} else {
				return 3f;
			}
		}

		public static float SpellInfoAoERange(int skillPoints) {
			if (skillPoints == 20) {
				return 3f;
			} else if (skillPoints >= 15) {
				return 2.5f;
			} else if (skillPoints >= 10) {
				return 2f;
			} else if (skillPoints >= 5) {
				return 1.5f;
			} else {
				return 1f;
			}
		}
	#endregion
}
