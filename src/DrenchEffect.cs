/*
 * Follows the target for the assigned duration and destroys its own object when Appear ends; the
 * cast sound is skipped if there is no source.
 */
using System;
using UnityEngine;
using MiniJSON;

public class DrenchEffect : SpellEffect
{
	void Start()
	{
		Cast();
	}

	void FixedUpdate()
	{
		Appear();
		Follow(target, new Vector3(0f, 0f, 0f));
	}

	public override void EndAppear()
	{
		Destroy(this.gameObject);
	}

	public void Cast()
	{
		timeRemaining = duration;
		lastTick = DateTime.UtcNow;
		timerStarted = true;
		if(source != null)
		{
			PlayCastSound(source.transform.position);
		}
	}
}
