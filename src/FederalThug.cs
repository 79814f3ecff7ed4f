/*
 * Maps four phrase IDs to speech: three show a caption through Speak and play a matching recorded
 * clip, while the death ID only plays its clip. Any other ID does nothing.
 */
using UnityEngine;

public class FederalThug : NPC {

    public const int _sayComeBackHereYou = 1;
    public const int _sayHeyGetHim = 2;
    public const int _sayWheresTheGirlTellMe = 3;
    public const int _sayDeathSound = 4;

    public AudioClip comeBackHereYou;
    public AudioClip heyGetHim;
    public AudioClip wheresTheGirlTellMe;
    public AudioClip deathSound;

    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayComeBackHereYou:
                // Caption and voice start in the same call, so they begin together.
                Speak("Come back here you!");
                audioSource.PlayOneShot(comeBackHereYou);
                break;
            case _sayHeyGetHim:
                Speak("Hey, get him!");
                audioSource.PlayOneShot(heyGetHim);
                break;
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
