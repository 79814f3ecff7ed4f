/*
 * Turns a phrase ID into either a death clip or a line of speech text, and at startup stores its
 * own GameObject on WindwardBound.current.captainLilandra whenever that instance exists.
 */
using UnityEngine;

public class CaptainLilandra : NPC {

    public const int _sayDeathSound = 1;
    public const int _sayEnoughOfThis = 2;
    public const int _saySinkTheDamnShip = 3;

    public AudioClip deathSound;

    protected override void StartSpecific() {
        Debug.Log("CaptainLilandra->StartSpecific: Running...");
        // Without a current WindwardBound, the assignment is skipped and no error is logged.
        if (WindwardBound.current != null) {
            Debug.Log("CaptainLilandra->StartSpecific: Setting WindwardBound.current.captainLilandra");
            WindwardBound.current.captainLilandra = gameObject;
        }
    }
    
    /// <summary>
    /// Text phrases go through Speak and play no audio clip.
    /// </summary>
    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayDeathSound:
                audioSource.PlayOneShot(deathSound);
                break;
            case _sayEnoughOfThis:
                Speak("Enough of this.");
                break;
            case _saySinkTheDamnShip:
                Speak("Sink the damn ship.");
                break;
        }
    }
    
}
