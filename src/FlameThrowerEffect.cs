/*
 * A stream of flame projectiles: an instance flagged isFirst plays the sound and, on every
 * rendered frame, spawns a copy at the source.
 */
using UnityEngine;
using MiniJSON;

public class FlameThrowerEffect : SpellEffect
{
	public bool isFirst;
	
	void Start()
	{
		startTime = Time.time;
		animator = GetComponent<Animator>();
		animator.speed = 5f;
		speed = spell.speed;
		// Only the leading flame plays the sound, so the copies it spawns stay silent.
		if (isFirst)
		{
			PlayCastSound(source.transform.position);
		}
	}

	void FixedUpdate()
	{
		CloseOnTarget();
	}

	void Update()
	{
		if (isFirst)
		{
			// Each copy takes this flame's spell, side, hit effect, source, target and speed; its
			// isFirst is not set here, so it keeps whatever the spawned object carries.
			GameObject newFlame = Instantiate(SpellTypes.current.GetSpellEffect(spell.spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			FlameThrowerEffect effect = newFlame.GetComponent<FlameThrowerEffect>();
			effect.spell = this.spell;
			effect.heros = this.heros;
			effect.effectOnHit = effectOnHit;
			effect.source = source;
			effect.target = target;
			effect.speed = speed;
		}
	}
}
