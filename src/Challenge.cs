/*
 * Defines Challenge, an area skill cast on the caster that needs 5 Sword and 5 Shield points. Cast
 * starts both cooldowns and sends the server an area cast rather than a targeted one. It then sets
 * effect stats and spawns the effect at the caster with a duration of 0. The constructor stores
 * the area radius in aoeRange.
 */
using UnityEngine;

public class Challenge : Spell {
	
	public const int _spellTypeID = 200;
	public const float _cooldownMax = 5.0f;
	public const int _swordPointsNeed = 5;
    public const int _shieldPointsNeeded = 5;
    public const float _baseAoERange = 10;
    
    public const string _description = "Call out your foes.\n\tDeals 125% primary sword damage to all enemies within 5m.\n\tIncreases impact with all enemies within 5m by 50%.";
	
	public Challenge() : base(){
		this.name = "Challenge";
		this.playerToSelf = true;
		this.spellTypeID = _spellTypeID;
		this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;
        
		this.isMagic = false;
		this.isPhysical = false;
		this.isWeaponSkill = false;
		
		this.damages = false;
		this.heals = false;
		
		this.description = _description;

        this.aoeRange = _baseAoERange;
		
		this.spellClasses = new int[]{(int)SpellClasses.sword, (int)SpellClasses.shield};
	}
	
	public override bool CanCast(Hero hero){
		// A value under 5 in either school refuses the cast.
		if(hero.spSword < _swordPointsNeed || hero.spShield < _shieldPointsNeeded){
			UI.current.Alert("You need at least "+ _shieldPointsNeeded+" points in Swords and Shields to cast "+ name);
			return false;
		}

		if(!CommonChecks()){return false;}
		
		
		return true;
	}
	
	public override void Cast(){
		this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        // An area message is sent, so no target is set before it, unlike the self-targeted buffs.
        this.SendAoECastToServer();
        this.SetSpellEffectStats();
		this.CastOnClient(true);
	}
	
	public override void CastOnClient(bool heros){
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        ChallengeEffect effect = obj.GetComponent<ChallengeEffect>();
		effect.spell = this;
		effect.heros = heros;
        effect.duration = 0;
		effect.source = this.source;		
	}
}
