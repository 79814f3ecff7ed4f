/*
 * Phrase table for this NPC: ID 1 shows a caption and plays the treasure clip, ID 2 only plays the
 * death clip, and IDs 3 to 17 only show text through Speak. Many lines come in variants that
 * differ by pronoun, leaving the choice to the caller. Any ID without a case does nothing.
 */
using UnityEngine;

public class RoguePirate : NPC {

    /// <summary>
    /// IDs run 1 to 17 without gaps; adding a phrase means adding both a constant and a case, since
    /// an ID without a case is silently ignored.
    /// </summary>
    public const int _sayThatTreasureBeMine = 1;
    public const int _sayDeathSound = 2;
    public const int _sayWindwardWhosThat = 3;
    public const int _sayWindwardIDunno = 4;
    public const int _sayWindwardButTheBossAintGonnaLikeIt = 5;
    /// <summary>
    /// Grab and get lines come in threes, 'em, him and her, and the who-is lines as dude, chick and
    /// they; the caller picks the one matching the target.
    /// </summary>
    public const int _sayBetterGrabEm = 6;
    public const int _sayBetterGrabHim = 7;
    public const int _sayBetterGrabHer = 8;
    public const int _sayWhoIsThisDude = 9;
    public const int _sayWhoIsThisChick = 10;
    public const int _sayWhoAreThey = 11;
    public const int _sayWhoCares = 12;
    public const int _sayJustGetHim = 13;
    public const int _sayJustGetHer = 14;
    public const int _sayJustGetEm = 15;
    public const int _sayCaptainIsDead = 16;
    public const int _sayGetUsOutOfHere = 17;

    /// <summary>
    /// Only these two phrases have clips; every other phrase is text only.
    /// </summary>
    public AudioClip thatTreasureBeMine;
    public AudioClip deathSound;

    public override void SpeakPhrase(int phraseID) {
        switch(phraseID) {
            case _sayThatTreasureBeMine:
                Speak("That treasure be mine!");
                audioSource.PlayOneShot(thatTreasureBeMine);
                break;
            case _sayDeathSound:
                audioSource.PlayOneShot(deathSound);
                break;
            case _sayWindwardWhosThat:
                Speak("Who's that?");
                break;
            case _sayWindwardIDunno:
                Speak("I dunno.");
                break;
            case _sayWindwardButTheBossAintGonnaLikeIt:
                Speak("But the boss ain't gonna like it");
                break;
            case _sayBetterGrabEm:
                Speak("Better grab 'em!");
                break;
            // Her (8) is listed before him (7), but a switch matches by value, so case order has
            // no effect.
            case _sayBetterGrabHer:
                Speak("Better grab her!");
                break;
            case _sayBetterGrabHim:
                Speak("Better grab him!");
                break;
            case _sayWhoIsThisDude:
                Speak("Who is this dude?");
                break;
            case _sayWhoIsThisChick:
                Speak("Who is this chick?");
                break;
            case _sayWhoAreThey:
                Speak("Who are they?");
                break;
            case _sayWhoCares:
                Speak("Who cares?");
                break;
            case _sayJustGetHim:
                Speak("Just get him!");
                break;
            case _sayJustGetHer:
                Speak("Just get her!");
                break;
            case _sayJustGetEm:
                Speak("Just get 'em!");
                break;
            case _sayCaptainIsDead:
                Speak("Captain's dead...");
                break;
            case _sayGetUsOutOfHere:
                Speak("Get us out of here!");
                break;            
        }
    }
    
}
