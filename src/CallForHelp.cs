/*
 * Defines Call for Help, an NPC-only Charisma skill. CanCast always returns false. Cast only fills
 * in effect stats and spawns the effect, passing source and target, with no cooldown or server
 * message.
 */
using UnityEngine;

public class CallForHelp : Spell{

	public const int _spellTypeID = 10004;

	public const string _description = "NPC only Call for Help";



	
	public CallForHelp(): base(){
		this.name = "CallForHelp";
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
		
		this.spellClasses = new int[]{(int)SpellClasses.charisma};
		
	}
	
	public override bool CanCast(Hero hero){
		
		return false;
	}
	
	public override void Cast(){
		this.SetSpellEffectStats();
		this.CastOnClient(true);
		
	}
	
	/// <summary>
	/// The effect is placed at the caster's x and y, not at the target.
	/// </summary>
	public override void CastOnClient(bool heros){
		GameObject obj = (GameObject) MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),  (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y) , Quaternion.identity);
		CallForHelpEffect effect = obj.GetComponent<CallForHelpEffect>();
		effect.spell = this;
		effect.heros = heros;
		effect.source = this.source;
		effect.target = this.target;		
	}
	
}
