using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SwingWithGrappleEffect : SpellEffect {
	LineRenderer rope;

    public float grappleX;
    public float grappleY;

	/// <summary>
	/// destroyOnHit is off so the hook stays at the grapple point with the rope still drawn after
	/// it arrives.
	/// </summary>
	void Start () {
		startTime = Time.time;

        destroyOnHit = false;

        speed = spell.speed;

        // Append a line renderer, since the spell prefab is almost entirely an animation.
        rope = gameObject.AddComponent<LineRenderer>();
        rope.material = new Material(Shader.Find("Sprites/Default"));

        rope.material.color = Color.black;

        // The rope width reuses the 0.1 minimum-time constant as a plain number.
        rope.widthMultiplier = SpellEffect._minSpellEffectTime;

        // Two nodes between each line: 0 = source, 1 = This transform
        rope.positionCount = 2;

        // Spells draw in front of almost everything
        rope.sortingLayerName = "Spell";
	}

    void FixedUpdate() {
        // Stops turning once it arrives, so the hook keeps its last orientation.
        if (!hit) {
            FaceCoords(grappleX, grappleY);
        }
        CloseOnCoords(grappleX, grappleY);

        // Update the rope coords:
        rope.SetPosition(0, source.transform.position);
        rope.SetPosition(1, gameObject.transform.position);
    }
}
