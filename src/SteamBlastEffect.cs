using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SteamBlastEffect : SpellEffect {
    public bool isFirst = false;
    private int copiesMade = 0;

	/// <summary>
	/// The animator is sped up fivefold. Only the first projectile plays the cast sound, so the
	/// copies stay silent.
	/// </summary>
	void Start () {
		startTime = Time.time;
		animator = GetComponent<Animator>();
		animator.speed = 5;

        speed = spell.speed;

		if (isFirst) {
			// Play startup sound
			PlayCastSound(source.transform.position);
		}
	}

	void FixedUpdate () {
		CloseOnTarget();
	}

	void Update () {
		// Copies keep isFirst at false, so only the first instance spawns more. The copies inherit
		// the spell, side, on-hit flag, endpoints and speed.
		if (isFirst) {
			// There is a limit to the number of projectiles that can be instantiated.
			// Create a second and third projectile, targetting the same target.
			SteamBlastEffect second = Instantiate(SpellTypes.current.GetSpellEffect(spell.spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<SteamBlastEffect>();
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
