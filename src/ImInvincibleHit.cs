using UnityEngine;

public class ImInvincibleHit : Spell {
	public const int _spellTypeID = 503;
	public const int _baseAoERange = 1;

	
	public ImInvincibleHit () {
		name = "I'm Invincible!";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
	}

	public override void CastOnClient (bool heros) {
		// Logs a warning on each client cast, then spawns the effect at the source's 2D position.
		Debug.LogWarning ("ImInvincibleHit.CastOnClient being cast on client");
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		ImInvincibleHitEffect _spell = effect.GetComponent<ImInvincibleHitEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
	}

}
