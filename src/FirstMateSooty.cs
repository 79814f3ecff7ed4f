/*
 * Turns phrase IDs into this NPC's output: ID 1 plays the death clip, and IDs 2 through 7 each
 * show a fixed line through Speak with no audio. Any other ID does nothing.
 */
using UnityEngine;

public class FirstMateSooty : NPC {

    public const int _sayDeathSound = 1;
    public const int _sayScrewTheCode = 2;
    public const int _sayReadyTheCannons = 3;
    /// <summary>
    /// Three variants differing only by pronoun; the caller picks the one that fits the target.
    /// </summary>
    public const int _sayJustKillHimAlready = 4;
    public const int _sayJustKillHerAlready = 5;
    public const int _sayJustKillThemAlready = 6;
    public const int _sayGahIllDoItMyself = 7;

    public AudioClip deathSound;

    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayDeathSound:
                audioSource.PlayOneShot(deathSound);
                break;
            case _sayScrewTheCode:
                Speak("Screw the code...");
                break;
            case _sayReadyTheCannons:
                // The displayed text does not match the constant's name, so search the string
                // itself when editing this line.
                Speak("Bring the cannons!");
                break;
            case _sayJustKillHimAlready:
                Speak("Just kill him already!");
                break;
            case _sayJustKillHerAlready:
                Speak("Just kill her already!");
                break;
            case _sayJustKillThemAlready:
                Speak("Just kill them already!");
                break;
            case _sayGahIllDoItMyself:
                Speak("Gah, I'll do it myself!");
                break;
        }
    }

}
