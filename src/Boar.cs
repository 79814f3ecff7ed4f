/*
 * Maps a numeric phrase ID to one of two inspector-assigned clips and plays it through the
 * inherited audioSource; any other ID plays nothing.
 */
using UnityEngine;

public class Boar : NPC {

    /// <summary>
    /// These IDs only mean something inside Boar, since CaptainLilandra uses 1 for its death sound
    /// instead.
    /// </summary>
    public const int _sayAttackSqueel = 1;
    public const int _sayDeathSound = 2;

    public AudioClip attackSqueel;
    public AudioClip deathSound;

    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayAttackSqueel:
                audioSource.PlayOneShot(attackSqueel);
                break;
            case _sayDeathSound:
                audioSource.PlayOneShot(deathSound);
                break;
        }
    }

}
