using UnityEngine;

/// <summary>
/// Any collider entering the trigger makes the treetop half transparent.
/// </summary>
public class FadeOnEnterScript : MonoBehaviour {

    public SpriteRenderer treeTopSpriteRenderer;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D selected) {
        treeTopSpriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
    }

    /// <summary>
    /// Any collider leaving restores full opacity, even if another one is still inside.
    /// </summary>
    private void OnTriggerExit2D(Collider2D selected) {
        treeTopSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
    }

}
