/*
 * A self-cast rallying cry that needs 5 points in both Healing and Charisma. Cast spends the
 * cooldowns, aims at the hero itself and sends the cast. It then writes the computed duration into
 * both the duration and remaining fields on Hero.current before spawning the client effect.
 * Duration is the base spellDuration stretched by the hero's rallyingCryIncrease and floored. The
 * static info method estimates the same value from a Charisma point count.
 */
using UnityEngine;

public class TheDrIsIn : Spell {

	#region Variables
		// Static
			public const int	_spellTypeID 	= 243;

		// Static Spell Definitions
			public const float  _cooldownMax 		= 30;
			public const int    _healingPointsNeeded 		= 5;
			public const int    _charismaPointsNeeded 		= 5;
			public const float 	_baseSpellDuration		= 10;
			public const float  _baseAoERange = 15;
			public const string _description 		= "The Doctor Is In! Rallying Cry: For all allies in range, increases healing received by all sources by 1% for each point in healing.";
	#endregion

	#region Unity Methods
		public TheDrIsIn() {
			name 			= "The Doctor Is In!";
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
			spellClasses = new int[]{9,11};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			// Either skill below 5 blocks the cast. The alert quotes the healing threshold, which
			// equals the charisma one.
			if (hero.spHealing < _healingPointsNeeded || hero.spCharisma < _charismaPointsNeeded) {
				UI.current.Alert("You need at least " + _healingPointsNeeded.ToString() + " points in Healing and Charisma to cast " + name);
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
			// The cast aims at the caster, so the targeted send does not go to whatever is
			// selected.
			target = Hero.current.gameObject;
			SendTargetedCastToServer();
			SetSpellEffectStats();
			Hero.current.theDrIsInDuration = CalculateSpellDuration();
			Hero.current.theDrIsInRemaining = Hero.current.theDrIsInDuration;
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros){
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			TheDrIsInEffect effect = spellEffect.GetComponent<TheDrIsInEffect>();
			effect.spell = this;
			effect.heros = heros;
			// The effect starts with zero duration, because the buff's length is held on
			// Hero.current.
			effect.duration = 0f;
			effect.source = source;
		}

		public override float CalculateSpellDuration() {
			// rallyingCryIncrease acts as a fraction: 0.25 turns the base 10 s into floor(12.5) =
			// 12 s.
			return Mathf.Floor(spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
		}
	#endregion

	#region Static Spell Info Methods
		public static float SpellInfoDuration(int skillPoints) {
			// Uses _rcPerCharisma × skillPoints in place of the hero's live increase, so the value
			// can be shown for any point count.
			return Mathf.Floor(_baseSpellDuration * (1 + (float)(_rcPerCharisma * skillPoints)));
		}
	#endregion
}
