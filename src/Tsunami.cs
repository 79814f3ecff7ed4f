/*
 * A water-magic area attack fired around the caster without needing a target. CanCast needs 15
 * Water points and the shared checks, with no range test. Cast spends the cooldowns, sends an area
 * cast to the server, calls Animate, sets the stats and spawns the client effect at the source.
 * Damage comes from the fixed base of 120 scaled by Water points. The slow length grows by a fifth
 * of its base per point above 15.
 */
using UnityEngine; 

public class Tsunami : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 34;

		// Static Spell Definitions
			public const float  _baseRange 				= 5 ;
			public const float  _cooldownMax			= 10;
			public const int    _skillPointsNeeded 		= 15;
			public const float  _baseDuration 			= 5;
			public const float  _baseHitDamage 			= 120;
			public const float  _durationPerSP			= 0.2f;
			public const string _description 			= "Disperse your foes with the force of a tsunami, damaging and slowing them.";
			private Animator anim;
			bool animSet = false;
	#endregion

	#region Unity Methods
		public Tsunami() {
			range 			= _baseRange;
			name 			= "Tsunami";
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
			// Lets the area cast go out with no selected target.
			aoeWithoutTarget = true;
			spellClasses = new int[]{6};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			if (hero.spWater < _skillPointsNeeded) {
				UI.current.Alert("You need at least 15 points in Water to cast Tsunami");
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
			SendAoECastToServer();
			Animate();
			SetSpellEffectStats();
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros) {
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			TsunamiEffect effect = spellEffect.GetComponent<TsunamiEffect>();
			effect.spell = this;
			effect.heros = heros;
			effect.source = source;

		}

		public override float CalculateDamage() {
			// Starts from the 120 constant rather than the damage field, so repeated calls with
			// the same Water points give the same result.
			return Mathf.Floor(_baseHitDamage * (1 + Hero.current.spWater * _dmgHealPerSP));
		}

		public void Animate() {
		}
	#endregion

	#region Static Spell Info Methods
		public static float SpellInfoDamage(int skillPoints) {
			return Mathf.Floor(_baseHitDamage * (1 + skillPoints * _dmgHealPerSP));
		}

		public static float SpellInfoSlowDuration(int skillPoints) {
			// At 15 points this is 5 seconds; at 20 it is floor(5 × (1 + 5 × 0.2)) = 10.
			return Mathf.Floor(5 * (1 + (skillPoints - _skillPointsNeeded) * _durationPerSP));
		}
	#endregion
}
