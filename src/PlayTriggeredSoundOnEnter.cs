/*
 * Fades this object's AudioSource in while the current Hero is inside the trigger and out after
 * the Hero leaves. The trigger callbacks fetch the AudioSource and flip fadeIn/fadeOut, and Update
 * then moves the volume by fade per second. Until a trigger has fired, both flags are false, so
 * Update never reads the still-unassigned audioSource.
 */
using UnityEngine;

public class PlayTriggeredSoundOnEnter : MonoBehaviour
{
    public float fade = 0.2f;
    public AudioClip triggeredAudio;
    public float maxVolume;
    bool fadeIn;
    bool fadeOut;
    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeIn && audioSource.volume <= maxVolume)
        {
            audioSource.volume += fade * Time.deltaTime;
        }
        if (fadeOut && audioSource.volume > 0.0f)
        {
            // Playback stops at 0.01 or below, but the volume is left there. Entering again calls
            // Play without resetting it, so the next fade-in starts from that level.
            if (audioSource.volume <= 0.01f)
            {
                audioSource.Stop();
            }
            else
            {
                audioSource.volume -= fade * Time.deltaTime;
            }
        }

    }

    void OnTriggerEnter2D(Collider2D selected)
    {
        if (selected == null) return;
        if (Hero.current == null) return;
        if (selected.gameObject == Hero.current.gameObject)
        {
            audioSource = this.gameObject.GetComponent<AudioSource>();
            fadeOut = false;
            fadeIn = true;
            audioSource.Play();
        }
    }

    void OnTriggerExit2D(Collider2D selected)
    {
        if (selected == null) return;
        if (Hero.current == null) return;
        if (selected.gameObject == Hero.current.gameObject)
        {
            audioSource = this.gameObject.GetComponent<AudioSource>();

            fadeIn = false;
            fadeOut = true;
        }
    }


}
