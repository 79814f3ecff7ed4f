/*
 * Handles two phrase IDs: one shows a caption and plays a matching clip, the other plays only the
 * death clip.
 */
using UnityEngine;

public class FederalThugCaptain : NPC {

    /// <summary>
    /// Numbered 1 and 2 here, while FederalThug uses 3 and 4 for the same two phrases.
    /// </summary>
    public const int _sayWheresTheGirlTellMe = 1;
    public const int _sayDeathSound = 2;

    public AudioClip wheresTheGirlTellMe;
    public AudioClip deathSound;

    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayWheresTheGirlTellMe:
                Speak("Where's the girl! Tell me!");
                audioSource.PlayOneShot(wheresTheGirlTellMe);
                break;
            case _sayDeathSound:
                audioSource.PlayOneShot(deathSound); 
                break;
        }
    }

}
