using UnityEngine;

/// <summary>
/// The hit component of Minions Ablaze, spawned at the source. It has no cast checks of its own.
/// </summary>
public class MinionsAblazeHit : Spell {

	public const int _spellTypeID = 505;
	public const int _baseAoERange = 3;

	public MinionsAblazeHit() { //constructor
		name = "Minions Ablaze";

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		GameObject sprite = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject;
		MinionsAblazeHitEffect fbe = sprite.GetComponent<MinionsAblazeHitEffect>();
		fbe.spell = this;
		fbe.heros = heros;
		fbe.source = source;

		// The visual is scaled relative to a base radius of 3. For example, an aoeRange of 6 gives
		// 6/3 - 1 = 1 added to the scale. The 1 is subtracted because the code adds to localScale
		// rather than replacing it.
		float scaleChange = aoeRange / _baseAoERange; //should use AoE Calc but source is null
		scaleChange--;
		sprite.transform.localScale += new Vector3(scaleChange, scaleChange, 0);
	}
}
