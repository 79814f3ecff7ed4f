using UnityEngine;
using UnityEngine.UI;

public class TreacheryEffect : SpellEffect {

	void Start(){
		Cast();

		// No real animation, just a bolt of redirection that pops out of the caster throne and hits the target.
		Destroy(gameObject);
	}

    /// <summary>
    /// Sound only. The object is destroyed in Start.
    /// </summary>
    public void Cast() {
        PlayCastSound(source.transform.position);
    }
}
