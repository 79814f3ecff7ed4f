using UnityEngine;
using UnityEngine.UI;

public class TemptationEffect : SpellEffect {

	void Start(){
		Cast();

		// No real animation, just a bolt of redirection that pops out of the caster throne and hits the target.
		Destroy(gameObject);
	}

    /// <summary>
    /// Sound only. The object is destroyed within the same Start, so there is no timer.
    /// </summary>
    public void Cast() {
        // Only occurs once, so don't worry about start times etc.
        PlayCastSound(target.transform.position);
    }
}
