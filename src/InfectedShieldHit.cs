/*
 * The spell record for one Infected Shield block trigger, with type 502. It spawns an
 * InfectedShieldHitEffect at its source and enlarges the effect according to aoeRange.
 */
using UnityEngine;

public class InfectedShieldHit : Spell {
	public const int _spellTypeID = 502;
	public const int _baseAoERange = 1;

	
	public InfectedShieldHit () {
		name = "Infected Shield";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		InfectedShieldHitEffect _spell = effect.GetComponent<InfectedShieldHitEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
		
		// aoeRange divided by the base of 1 gives a size factor, and subtracting 1 turns that
		// factor into an amount added to the scale. For example, aoeRange 3 gives +2, so a prefab
		// at scale 1 ends at 3 on x and y; aoeRange 1 leaves the scale unchanged.
		float _change = aoeRange / _baseAoERange;
		_change--;
		effect.transform.localScale += new Vector3 (_change, _change, 0);
		
	}

}
