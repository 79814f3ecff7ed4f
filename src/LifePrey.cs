/*
 * An NPC-side spell record. CanCast refuses every player cast. Cast skips the cooldowns and the
 * server call; it only runs SetSpellEffectStats and spawns a LifePreyEffect at the source, aimed
 * at the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifePrey : Spell {

	public const int _spellTypeID = 10007;
	public const float _speed = 10.0f;
	public const string _description = "NPC only Life Prey";
	
	public LifePrey () {
		name = "Life Prey";
		playerToEnemy = false;
		playerToSelf = false;
		playerToPlayer = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		isMagic = true;
		isPhysical = false;
		isWeaponSkill = true;
		damages = false;
		heals = false;
		description = _description;
		speed = _speed;
		spellClasses = new int[] {8};
		
	}
	
	/// <summary>
	/// Always returns false, so any player attempt that goes through CanCast is refused.
	/// </summary>
	public override bool CanCast (Hero hero) {
		return false;
	}
	
	public override void Cast () {

		SetSpellEffectStats ();
		CastOnClient (true);
	}
	
	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		LifePreyEffect _spell = effect.GetComponent<LifePreyEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
		// Source and target need to be set before Cast runs, because source gives the spawn point
		// and the target is handed to the effect unchanged.
		_spell.target = this.target;
	}
}
