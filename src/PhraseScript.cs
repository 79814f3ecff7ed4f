/*
 * Data for one NPC phrase: ID, text, clip, looping, and spawn or death flags.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PhraseScript : MonoBehaviour
{

    public int phraseID;
    public AudioClip clip;
    public string text;
    public bool loop;
    public bool isSpawnPhrase;
    public bool isDeathPhrase;
}
