/*
 * Defines Claw, a physical attack for NPCs only. CanCast always returns false, so players cannot
 * use it. Cast only fills in effect stats and spawns the effect at the source with source and
 * target, without cooldowns or a server message.
 */
using UnityEngine;

public class Claw : Spell{

	public const int _spellTypeID = 10001;
	
	public const string _description = "NPC only claw";



	
	public Claw(): base(){
		this.name = "Claw";
		this.playerToEnemy = false;
		this.playerToSelf = true;
		this.playerToPlayer = false;
		this.spellTypeID = _spellTypeID;
		this.cooldownID = _spellTypeID;
		this.isMagic = false;
		this.isPhysical = true;
		this.isWeaponSkill = true;
		
		this.damages = false;
		this.heals = false;
		
		this.description = _description;
		
		this.spellClasses = new int[]{(int)SpellClasses.sword};
	}
	
	public override bool CanCast(Hero hero){
		
		return false;
	}
	
	public override void Cast(){
		this.SetSpellEffectStats();
		this.CastOnClient(true);
		
	}
	
	public override void CastOnClient(bool heros){
		GameObject obj = (GameObject) MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),  (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y) , Quaternion.identity);
		ClawEffect effect = obj.GetComponent<ClawEffect>();
		effect.spell = this;
		effect.heros = heros;
		effect.source = this.source;
		effect.target = this.target;		
	}

}
