/*
 * An effect that sits above the source for the assigned duration; when heros is set it copies its
 * remaining time to Hero.current each physics step and resets it to zero when it ends.
 */
using UnityEngine;

public class GanbeiEffect : SpellEffect
{
	void Start()
	{
		animator = GetComponent<Animator>();
		Cast();
	}

	void FixedUpdate()
	{
		if(heros)
		{
			Hero.current.ganbeiRemaining = timeRemaining;
		}
		Appear();
		// Half the source's renderer height, so the effect is placed that far above the source's
		// position.
		float yMove = source.gameObject.GetComponent<Renderer>().bounds.size.y / 2f;
		Follow(source, new Vector3(0f, yMove, 0f));
	}

	public override void EndAppear()
	{
		if (heros)
		{
			Hero.current.ganbeiRemaining = 0f;
		}
		Destroy(this.gameObject);
	}

	public void Cast()
	{
		if (heros)
		{
			Hero.current.ganbeiDuration = duration;
			Hero.current.ganbeiRemaining = timeRemaining;
		}
		timeRemaining = duration;
		lastTick = System.DateTime.UtcNow;
		timerStarted = true;
		PlayCastSound(source.transform.position);
	}
}
