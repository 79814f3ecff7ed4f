using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WaterCannonEffect : SpellEffect {
	public bool isFirst = false;
	private int copiesMade = 0;

	void Start () {
		startTime = Time.time;
		animator = GetComponent<Animator>();
		animator.speed = 5;

        speed = spell.speed;

        // Only the first projectile plays the cast sound.
        if (isFirst) {
			// Play startup sound
			PlayCastSound(source.transform.position);
		}
	}

	void FixedUpdate () {
		CloseOnTarget();
	}

	void Update () {
		// Copies keep isFirst at false, so only the first instance spawns more. Each copy takes
		// the same target and speed.
		if (isFirst) {
			// There is a limit to the number of projectiles that can be instantiated.
			// Create a second and third projectile, targetting the same target.
			WaterCannonEffect second = Instantiate(SpellTypes.current.GetSpellEffect(spell.spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<WaterCannonEffect>();
			second.spell = spell;
			second.heros = heros;
			second.effectOnHit = effectOnHit;
			second.source = source;
			second.target = target;
            second.speed = speed;
			copiesMade++;
			if (copiesMade >= 2) {
				isFirst = false;
			}
		}
	}
}
