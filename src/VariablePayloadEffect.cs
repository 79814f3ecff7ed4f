/*
 * Sends a projectile toward its target, turning to face it, and on arrival CloseOnTarget calls
 * CastOnHit to spawn a scaled hit effect.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class VariablePayloadEffect : SpellEffect {
    
	public float castToX;
	public float castToY;
	
	public float hitEffectScale = 1f;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
        speed = spell.speed;

        if (source != null) {
            PlayCastSound(source.transform.position);
        }
	}

	// Update is called once per frame
	void Update () {
        // This moves in Update rather than FixedUpdate, but CloseOnTarget scales its step by
        // Time.deltaTime, so its speed does not depend on the frame rate.
        FaceTarget();
        CloseOnTarget();
	}

    public override void CastOnHit() {
        GameObject hitEffectInstance = Instantiate(hitEffect, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
        // hitEffectScale is added to the prefab's scale, so the default of 1 doubles a unit-scale
        // hit effect.
        hitEffectInstance.transform.localScale += new Vector3(hitEffectScale, hitEffectScale, 0);
        VariablePayloadHitEffect hitEffectScript = hitEffectInstance.GetComponent<VariablePayloadHitEffect>();
    }
}
