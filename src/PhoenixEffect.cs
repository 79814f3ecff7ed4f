/*
 * Projectile that turns toward its target and closes on it on each step; on hit, it spawns the
 * hitEffect prefab at the target's position.
 */
using UnityEngine;

public class PhoenixEffect : SpellEffect
{
    void Start()
    {
        startTime = Time.time;
        // Speed is copied from the spell before the first FixedUpdate moves it.
        speed = spell.speed;
        // With no source the sound is skipped, but the flight still runs.
        if (source != null)
        {
            PlayCastSound(source.transform.position);
        }
    }

    void FixedUpdate()
    {
        FaceTarget();
        CloseOnTarget();
    }

    public override void CastOnHit()
    {
        // The Vector2 drops the target's z, so the hit effect spawns at z = 0.
        var obj = Instantiate(hitEffect, new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity);
        var script = obj.GetComponent<PhoenixHitEffect>();
    }
}
