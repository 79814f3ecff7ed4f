/*
 * Plays the cast sound at the target and destroys its own object within Start.
 */
using UnityEngine;
public class GangrenousEffect : SpellEffect
{
	void Start ()
	{
		Cast ();
		Destroy (this.gameObject);
	}

	public void Cast()
	{
		PlayCastSound(target.transform.position);
	}
}
