/*
 * Mirrors PlayTriggeredSoundOnEnter. This object's AudioSource fades out while the current Hero is
 * inside the trigger and fades back in once the Hero leaves. The trigger callbacks fetch the
 * source and flip the two flags. Update moves the volume by fade per second and stops playback at
 * 0.01 or below.
 */
using UnityEngine;

public class PlayTriggeredSoundOnExit : MonoBehaviour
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
            fadeIn = false;
            fadeOut = true;
        }
    }

    void OnTriggerExit2D(Collider2D selected)
    {
        if (selected == null) return;
        if (Hero.current == null) return;
        if (selected.gameObject == Hero.current.gameObject)
        {
            audioSource = this.gameObject.GetComponent<AudioSource>();
            // Volume is zeroed before Play so the fade-in always starts from silence. At fade 0.2
            // it climbs 0.2 per second, so reaching a maxVolume of 0.5 takes about 2.5 s.
            audioSource.volume = 0;
            fadeOut = false;
            fadeIn = true;
            audioSource.Play();
        }
    }
}
