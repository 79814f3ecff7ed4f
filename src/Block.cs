/*
 * Declares the Block shield skill purely as data: name, ID, one required skill point and the
 * shield class. CanCast always returns false and both cast methods are empty, so Block never goes
 * through the cast path.
 */
using UnityEngine;

public class Block : Spell{

	public const int _spellTypeID = 6;
	public const int _skillPointsNeeded = 1;
	public const float _blockChancePerSkillPoint = 0.005f;

	public const string _description = "Laugh in the face of danger with a chance to block incoming attacks.\n\tRequires a shield be equipped.\n\tDoes not need to be added to spellbar.";



	
	public Block(): base(){
		this.name = "Block";
		this.spellTypeID = _spellTypeID;
		this.isPhysical = true;
		
		this.description = _description;
		this.skillPointsNeeded = _skillPointsNeeded;
		
		this.spellClasses = new int[]{(int)SpellClasses.shield};
	}
	
	public override bool CanCast(Hero hero){
		
		return false;
	}
	
	public override void Cast(){}
	
	public override void CastOnClient(bool heros){}
	

}
