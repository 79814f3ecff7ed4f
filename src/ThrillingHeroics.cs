/*
 * A self-cast rallying cry gated on 5 Swords and 5 Charisma points. Cast spends both cooldowns,
 * sets the caster as target and sends the cast. It computes the duration, copies it into the
 * hero's duration and remaining fields, then spawns the client effect. The duration stretches the
 * base 10 seconds by the hero's rallyingCryIncrease and floors the result. The static info method
 * gives the same figure from a Charisma point count.
 */
using UnityEngine;

public class ThrillingHeroics : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 208;

		// Static Spell Definitions
			public const float  _cooldownMax 		= 20;
			public const int    _swordPointsNeeded 		= 5;
			public const int    _charismaPointsNeeded 		= 5;
			public const float 	_baseSpellDuration		= 10;
			public const float  _baseAoERange = 15;
			public const string _description 		= "Rallying Cry: Bring out the hero in your companions, increasing damage by 30% for self & allies within 15 meters.";
	#endregion

	#region Unity Methods
		public ThrillingHeroics() {
			name 			= "Thrilling Heroics!";
			playerToEnemy 	= false;
			playerToSelf 	= true;
            playerToPlayer  = false;
			spellTypeID 	= _spellTypeID;
			cooldownID 		= _spellTypeID;
			cooldownMax 	= _cooldownMax;
			spellDuration 	= _baseSpellDuration;
			isMagic 		= false;
			isPhysical 		= false;
			isWeaponSkill 	= false;
			damages 		= false;
			heals 			= false;
			description 	= _description;
			aoeRange		= _baseAoERange;
			spellClasses = new int[]{0,11};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			// Failing either skill threshold blocks the cast before CommonChecks runs.
			if (hero.spSword < _swordPointsNeeded || hero.spCharisma < _charismaPointsNeeded) {
				UI.current.Alert("You need at least " + _swordPointsNeeded.ToString() + " points in Swords and Charisma to cast " + name);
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
			// Targeting the caster keeps the targeted cast on self.
			target = Hero.current.gameObject;
			SendTargetedCastToServer();
			SetSpellEffectStats();
			Hero.current.thrillingHeroicsDuration = CalculateSpellDuration();
			// Remaining time begins at the full duration, so a recast restarts the buff.
			Hero.current.thrillingHeroicsRemaining = Hero.current.thrillingHeroicsDuration;
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			ThrillingHeroicsEffect effect = spellEffect.GetComponent<ThrillingHeroicsEffect>();
			effect.spell = this;
			effect.heros = heros;
			// The effect duration is zero here, because the length is tracked on Hero.current.
			effect.duration = 0f;
			effect.source = source;
		}

		public override float CalculateSpellDuration() {
			// Example: an increase of 0.4 gives floor(10 × 1.4) = 14 seconds.
			return Mathf.Floor(spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
		}
	#endregion

	#region Static Spell Info Methods
		public static float SpellInfoDuration(int skillPoints) {
			// Derives the increase from _rcPerCharisma per point rather than from the hero.
			return Mathf.Floor(_baseSpellDuration * (1 + (float)(_rcPerCharisma * skillPoints)));
		}
	#endregion
}
