using UnityEngine;

/// <summary>
/// NPC-only spell. Heroes can never pass CanCast, so Cast is reached only through non-player paths.
/// </summary>
public class MindClaw : Spell {

	public const int _spellTypeID = 10006;
	public const string _description = "NPC only MindClaw";

	public MindClaw() { //constructor
		name = "Mind Claw";

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		isMagic = true;
		isPhysical = false;
		isWeaponSkill = true;

		damages = false;
		heals = false;

		description = _description;

		spellClasses = new int[] {8};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		// Always refused for players, whatever their skills or target.
		return false;
	}

	//cast spell from hero
	public override void Cast() {
		//instantiate spell, and set relevant values
		SetSpellEffectStats();
		// Nothing is sent to the server and no cooldown is triggered here, unlike player spells.
		CastOnClient(true);
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		MindClawEffect mce = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<MindClawEffect>();
		mce.spell = this;
		mce.heros = heros;
		mce.source = source;
		mce.target = target;
	}
}
