/*
 * Flies a vial at the spell's speed toward a living target, and on arrival CloseOnTarget calls
 * CastOnHit, which spawns the hit effect.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ThrowVialEffect : SpellEffect {

	void Start () {
		startTime = Time.time;
		animator = GetComponent<Animator>();
		animator.speed = 5;

        speed = spell.speed;

		// Play startup sound
		PlayCastSound(source.transform.position);
	}

	void FixedUpdate () {
		CloseOnTarget();
	}

	public override void CastOnHit() {
		ThrowVialHitEffect hitEffectScript = Instantiate(hitEffect, new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity).GetComponent<ThrowVialHitEffect>();

		hitEffectScript.heros = true;

		// hitAoEScale is added to the prefab's scale, so the default of 1 turns a unit-scale
		// prefab into scale 2.
		hitEffectScript.transform.localScale += new Vector3(hitAoEScale, hitAoEScale, 0);
	}
}
