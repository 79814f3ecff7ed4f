/*
 * Cannon NPC: Shoot shows a muzzle effect and plays a boom clip unless the zone mutes spell
 * sounds, and FixedUpdate hides the effect after _shootAppearTime seconds. The timing subtracts
 * wall-clock UtcNow differences, kept in the inherited lastTick, rather than using Time, so it
 * ignores Time.timeScale. Sprite layering and death indication are overridden to do nothing, and
 * Animate turns the cannon toward Hero.current.
 */
using System;
using UnityEngine;

public class WindwardBoundCannon : NPC {

    public const int _sayBoom = 1;
    public const float _shootAppearTime = 1;

    public AudioClip cannonBoom;
    public AudioClip deathSound;
    public GameObject shootEffect;

    public bool shootTimerStarted = false;
    public float timeRemaining = 0;

    public override void SpeakPhrase(int phraseID) {
        switch (phraseID) {
            case _sayBoom:
                Speak("Boom!");
                break;
        }
    }

    /// <summary>
    /// Calling again while the effect is visible restarts the full one-second timer.
    /// </summary>
    public void Shoot() {
        shootEffect.SetActive(true);
        timeRemaining = _shootAppearTime;
        lastTick = System.DateTime.UtcNow;
        shootTimerStarted = true;
        // Requires ZoneManager.current and its zoneScript to be set.
        if (!ZoneManager.current.zoneScript.muteSpellSounds) {
            AudioSource.PlayClipAtPoint(cannonBoom, transform.position);
        }
    }

    private void FixedUpdate() {
        if (shootTimerStarted) {
            // With 1 s remaining and ticks about 0.02 s apart, the effect hides after roughly 50
            // ticks.
            double diffTicks = (DateTime.UtcNow - lastTick).TotalSeconds; // in seconds!
            if (timeRemaining > 0) {
                // Hides once the time left fits within the latest tick, instead of letting it go
                // negative.
                if (timeRemaining <= diffTicks) {
                    shootEffect.SetActive(false);
                    shootTimerStarted = false;
                } else {
                    timeRemaining -= (float)diffTicks;
                }
            }
            lastTick = System.DateTime.UtcNow;
        }
    }

    protected override void SetSpriteLayer() {
        return;
    }

    public override void IndicateDead() {
        return;
    }

    public override void Animate() {
        // Rotates only about z to face the hero, offset by -90 degrees.
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, Angle.GetAngle(this, Hero.current) - 90f);
    }

}
