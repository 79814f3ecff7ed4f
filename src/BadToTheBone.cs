/*
 * Defines Bad To The Bone, a rallying cry that needs both Dark Magic and Charisma and targets the
 * hero itself. CanCast needs at least 5 points in both schools before the base checks run. Cast
 * starts both cooldowns, targets the hero's own GameObject and notifies the server. It then stores
 * on Hero.current a duration scaled by the hero's rallying-cry bonus. CastOnClient spawns the
 * visual at the caster with a duration of 0, while the Hero timers receive the scaled value.
 */
using UnityEngine;

public class BadToTheBone : Spell
{
	
	public const int _spellTypeID = 244;
	public const float _cooldownMax = 20.0f;
	public const int _darkMagicPointsNeeded = 5;
	public const int _charismaPointsNeeded = 5;
	public const float _baseSpellDuration = 10;
	public const float _baseAoERange = 15;
	
	public const string _description = "Rallying Cry: Bad to the Bone! All allied summons within 15m healed to 100%, lifepsan reset to 100%, and while Bad to the Bone active deal twice the amount of dread.";
	
	
	public BadToTheBone(): base(){
		this.name = "Bad To The Bone!";
		this.playerToEnemy = false;
		this.playerToSelf = true;
		this.playerToPlayer = false;
		this.spellTypeID = _spellTypeID;
		this.cooldownID = _spellTypeID;
		this.cooldownMax = _cooldownMax;
		this.spellDuration = _baseSpellDuration;
		this.isMagic = false;
		this.isPhysical = false;
		this.isWeaponSkill = false;
		
		this.damages = false;
		this.heals = false;
		
		this.description = _description;
		
		this.aoeRange = _baseAoERange;
		
		this.spellClasses = new int[]{(int)SpellClasses.darkMagic, (int)SpellClasses.charisma};
	}
	
	public override bool CanCast(Hero hero){
		// A value below 5 in either school fails the check, and one alert covers both cases.
		if(hero.spDarkMagic < _darkMagicPointsNeeded || hero.spCharisma < _charismaPointsNeeded){
			UI.current.Alert("You need at least "+_darkMagicPointsNeeded+" points in Dark Magic and Charisma to cast "+this.name);
				return false;
		}
		
		if(!CommonChecks()){return false;}
		
		
		return true;
	}
	
	public override void Cast(){
		
		
		this.TriggerCooldown();
		this.TriggerGlobalCooldown();
        // The target is the hero's GameObject, not this.source as in the other self-cast spells.
        this.target = Hero.current.gameObject;
		this.SendTargetedCastToServer();
		this.SetSpellEffectStats();
		
		Hero.current.badToTheBoneDuration = this.CalculateSpellDuration();
		Hero.current.badToTheBoneRemaining = Hero.current.badToTheBoneDuration;
		
		this.CastOnClient(true);
	}
	
	public override void CastOnClient(bool heros){
		GameObject obj = (GameObject) MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),  (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y) , Quaternion.identity);
		BadToTheBoneEffect effect = obj.GetComponent<BadToTheBoneEffect>();
		effect.spell = this;
		effect.heros = heros;
        effect.duration = 0.0f;
		effect.source = this.source;		
	}
	/// <summary>
	/// The result is floored to whole seconds. With the base of 10 and a rallyingCryIncrease of
	/// 0.25, 10 × 1.25 = 12.5, which gives 12.
	/// </summary>
	public override float CalculateSpellDuration(){
		Debug.LogWarning("Bad to the bone duration: "+ (this.spellDuration * (1+Hero.current.rallyingCryIncrease)).ToString());
	
		return Mathf.Floor(this.spellDuration * (1+(float)Hero.current.rallyingCryIncrease));
	}
	
	
	/// <summary>
	/// Static preview for the spell info panel. The bonus is _rcPerCharisma times the given skill
	/// points rather than the hero's live value, and the result is floored like
	/// CalculateSpellDuration.
	/// </summary>
	public static float SpellInfoDuration(int skillPoints){
		return Mathf.Floor(_baseSpellDuration * (1+_rcPerCharisma*skillPoints));
	}
}
