using UnityEngine;
using UnityEngine.UI;

public class TranquilizerDartEffect : SpellEffect {

	private void Start() {
		Cast();
		// No real animation is needed for this case
		// Fire a dart behind the player, hit the enemy
		Destroy(gameObject);
	}

    /// <summary>
    /// Sound only. The object is destroyed in Start.
    /// </summary>
    public void Cast() {
        PlayCastSound(source.transform.position);
    }
}
