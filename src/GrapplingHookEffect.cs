/*
 * A hook that flies at the spell's speed without being destroyed on hit, with a black two-point
 * line drawn from the source to the hook.
 */
using UnityEngine;
using MiniJSON;

public class GrapplingHookEffect : SpellEffect
{
	LineRenderer rope;

	void Start()
	{
		startTime = Time.time;
		// Keeps the hook alive after it hits so the rope stays drawn while the source moves toward
		// it.
		destroyOnHit = false;
		speed = spell.speed;
		PlayCastSound(source.transform.position);

		rope = gameObject.AddComponent<LineRenderer>();
		rope.material = new Material(Shader.Find("Sprites/Default"));
		rope.material.color = Color.black;
		rope.widthMultiplier = _minSpellEffectTime;
		rope.positionCount = 2;
		rope.sortingLayerName = "Spell";
	}

	void FixedUpdate()
	{
		// The hook turns toward the target only while still in flight.
		if (!hit)
		{
			FaceTarget();
		}
		CloseOnTarget();
		rope.SetPosition(0, source.transform.position);
		rope.SetPosition(1, gameObject.transform.position);

		// Once Distance.CheckWithin finds the source and target inhabitants within 1 of each
		// other, the hook and its rope are destroyed.
		if (Distance.CheckWithin(source.GetComponent<Inhabitant>(), target.GetComponent<Inhabitant>(), 1f))
		{
			Destroy(this.gameObject);
		}
	}
}
