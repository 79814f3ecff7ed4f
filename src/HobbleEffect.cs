/*
 * Plays the cast sound at the source and destroys its own object within Start.
 */
using UnityEngine;
public class HobbleEffect : SpellEffect
{
	void Start ()
	{
		Cast ();
		Destroy (this.gameObject);
	}

	public void Cast()
	{
		PlayCastSound(source.transform.position);
	}
}
