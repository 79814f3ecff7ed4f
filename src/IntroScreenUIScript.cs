/*
 * Plays the intro for the hero's race. Start picks text and music by Hero.current.raceId, and
 * Update scrolls the text toward the bottom at a fixed rate, revealing the begin button when it
 * gets there. Zone music is muted for the intro only if the zone asks for it, but every exit path
 * unmutes it when it calls UI.current.HideIntroScreen. If Close runs while the music still plays,
 * exiting is set and Update fades the volume out over several frames before hiding. Otherwise the
 * screen hides at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScreenUIScript : MonoBehaviour
{
    public ScrollRect introScroll;
    public Text introText;
    public Button beginButton;
    public AudioClip adariIntroMusic;
    public AudioClip gibIntroMusic;
    public AudioClip jemaniIntroMusic;
    public AudioClip federalIntroMusic;
    public AudioClip thomaniIntroMusic;
    public AudioClip liiIntroMusic;
 

    /// <summary>
    /// Volume removed per second during the exit fade. At 1.0, a clip at full volume drops below
    /// 0.01 in just under a second.
    /// </summary>
    public float fade = 1.0f;
    /// <summary>
    /// Empty lines placed before every story text.
    /// </summary>
    readonly string blanks = "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n";
    /// <summary>
    /// The six story texts, chosen by raceId in Start.
    /// </summary>
    readonly string adariIntroText = "The Adari were small island republic with little mainland interest. Peace with the central tribes and the old Kingdom of Li'i kept the republic safe and unnoticed. However, when Emperor Seventh Li'i declared himself a god and demanded obedience from the other human nations, the Adari refused. A massive Li'i army was sent to invade the Adari capital on Windward Island.\n\nFearing gradual annihilation under the Li'i, the pirate clans scattered about the western ocean allied themselves with the Adari and sank the relatively unprotected invasion fleet.\n\nWith its fleet destroyed, and a facing newly united Santo Thomani Empire, the Li'i were forced into an embarrassing and shaky peace treaty.\n\nThe Adari alliance with the pirate clans has provided them with a monopoly on all overseas trade, ensuring neutrality with all nations.\n\nFor an Adari smuggler, now is the time to get rich...";
    readonly string gibIntroText = "It is said that the Gib were once gods themselves that fell from the heavens to worship the one god Unum.\n\nCenturies ahead of other nations in knowledge, the Gib use their superior technology to make up for their relatively small numbers.\n\nWith no appetite for empire, the Gib rarely venture from their ancestral home.\n\nCaught in a centuries-old fight the with the Grand Federation, the Gib now find themselves allied with the Santo Thomani, new converts to the worship of Unum. With the alliance has come a new enemy though: the Li'i.\n\nFor an impatient Gibbish mechanic, now is the time for adventure...";
    readonly string jemaniIntroText = "The Jemani were a coven of powerful magic users within the Gib. They believed that the old gods, vanquished by Unum, should be studied, and their power learned and incorporated into Gibbish belief. The Gibbish Council steadfastly insisted that all power must be derived from Unum, else the Gib fall into the warring ways of the old gods. The Jemani Coven realized they would never win over the Gibbish Council, so they left Keep looking for a home of their own.\n\nAided by magic, they found a route through the Impassible Mountains that had remained undiscovered by humans. Cloistered away, the Jemani honed their skills, secure in the knowledge that they were the most powerful magic users in Continentia.\n\nThis magical supremacy, however, has been challenged by Seventh Li’i and his source of magic upon Tien Yu. The Jemani have now revealed themselves, but their motives remain unknown.\n\nFor a reclucive Jemani, now is the time to see the world...";
    readonly string federalIntroText = "The Grand Federation was formed by the Hyperian royal family as it conquered the lands south of Levana.\n\nTo honor the third centennial of the god Unum, in whose name they fought, the Hyperian royal family traveled to the Gibbish captial of Keep to pay homage to his first followers. There they were awed by the technology of the Gib, and incensed when the Gib refused to share it. Enmity turned to war. The Grand Federation marched on Keep with the largest army the continent had ever seen. Nearly there, the god Unum himself is said to have struck down the Grand Federation army, raking it with lightning from the heavens. Furious at the betrayal, the Federation declared Unum to be a false god. Centuries of sporadic fighting ensued.\n\nNow, as the Gib and Thomani plan against the Li'i, the Grand Federation senses opportunity. At home though, the untold wealth of the Hyperian royal family, and the poverty of its war-weary citizens and soldiers, has led to talks of revolution throughout the nation.\n\nFor a noble of the Grand Federation, now is the time for hard choices...";
    readonly string thomaniIntroText = "Legend tells that the city of Landmark, capital of Empire of Santo Thomani, was formed from the sea by the old gods themselves. Time and jealousy saw the Empire split into three separate kingdoms: the Northern, Central and Southern Empires.\n\nFearing the old gods could no longer protect the Empire from the evil used on the people of Li'i, the Emperor declared Santo Thomani as loyal to the new god Unum, and allied his Empire with the Gib of the north. The Northern and Southern empires reforged their ancient alliance under the control of Landmark, and began bracing for war.\n\nWith enemies now closing on either side, the Thomani fight for sovereignty against the Li'i and the Grand Federation.\n\nFor an honorable Thomani soldier, now is no time to flinch...";
    readonly string liiIntroText = "The Li'i were once one of the great human nations. After generations of clan warfare, one clan, the Li'i, was able to subdue and unite the other clans. They formed the Empire of the Li'i and enjoyed centuries of peace and stability.\n\nIn 647 AU, the Emperor of the Li'i died of unknown causes. Hi son, Seventh Li'i, took control of the empire. With absolute power, Li'i declared himself to be a living god and demanded he be worshipped as such. When the people tried to oust him, he used his loyal priests and conjurers to harness the power of Tien Yu and cast a great spell over the nation. The people, now corrupted and twisted, fanatically follow their leader.\n\nThe few Li'i that escaped the corruption were given refuge in the Barbarian Provice of the Empire of Santo Thomani. There, they wait patiently for the day when they can defeat Seventh Li'i and undo the corruption over their people.\n\nFor an exiled Li'i, now is the time for revenge...";


    /// <summary>
    /// The AudioSource on this object; ChooseMusic sets its clip and the exit fade lowers its
    /// volume.
    /// </summary>
    private AudioSource audioSource;
    /// <summary>
    /// Set only by Close while the clip is still playing; it switches Update from scrolling alone
    /// to fading out and hiding.
    /// </summary>
    private bool exiting;


    void Start()
    {
        // Muting depends on the zone flag, but the exit paths unmute unconditionally.
        if (ZoneManager.current.GetComponent<Zone>().muteZoneMusicDuringIntro)
        {
            ZoneManager.current.GetComponent<Zone>().zoneMusic.mute = true;
        }
        // An AudioSource is required on the same object, because ChooseMusic writes its clip right
        // after.
        audioSource = this.gameObject.GetComponent<AudioSource>();
        ChooseMusic();
        // A race whose clip is unassigned stays silent, and Close then takes its immediate path
        // because nothing is playing.
        if (audioSource.clip != null)
        {
            audioSource.Play();
        }
        introScroll.normalizedPosition = new Vector2(0, 0);

        // raceId 1 to 6 select the Adari, Li'i, Thomani, Gib, Federal and Jemani texts, and any
        // other id falls back to Adari. ChooseMusic uses the same mapping, so the two switches
        // must change together to keep text and music matched.
        switch (Hero.current.raceId)
        {
            case 1:
                introText.text = blanks + adariIntroText;
                break;
            case 2:
                introText.text = blanks + liiIntroText;
                break;
            case 3:
                introText.text = blanks + thomaniIntroText;
                break;
            case 4:
                introText.text = blanks + gibIntroText;
                break;
            case 5:
                introText.text = blanks + federalIntroText;
                break;
            case 6:
                introText.text = blanks + jemaniIntroText;
                break;
            default:
                introText.text = blanks + adariIntroText;
                break;
        }
        introScroll.normalizedPosition = new Vector2(0, 0);

    }

    private void Update()
    {
        // Moves 0.03 normalized units per second, so a scroll from the top (1) reaches the bottom
        // (0) in about 33 seconds whatever the text length; longer texts therefore move more
        // pixels per second.
        if (introScroll.normalizedPosition.y > 0)
        {
            var newPos = introScroll.normalizedPosition.y - 0.03f * Time.deltaTime;

            introScroll.normalizedPosition = new Vector2(0, newPos);
        }
        else
        {
            // At the bottom, the begin button is activated and given focus so a controller can
            // press it.
            beginButton.gameObject.SetActive(true); ;
            beginButton.Select();
        }

        // With volume above zero, each frame either finishes the exit (at 0.01 or less) or lowers
        // the volume by fade times deltaTime. For example, at fade 1 and 0.02 seconds per frame,
        // volume 0.5 falls 0.02 a frame and crosses 0.01 after 25 frames.
        if (exiting && audioSource.volume > 0)
        {
            if (audioSource.volume <= 0.01f)
            {
                UI.current.HideIntroScreen();
                ZoneManager.current.GetComponent<Zone>().zoneMusic.mute = false;
            }
            else audioSource.volume -= fade * Time.deltaTime;
        }
        else if (exiting)
        {
            ZoneManager.current.GetComponent<Zone>().zoneMusic.mute = false;
            UI.current.HideIntroScreen();
        }
    }

    /// <summary>
    /// Same raceId mapping as the text switch in Start, with Adari music as the fallback.
    /// </summary>
    void ChooseMusic()
    {
        switch (Hero.current.raceId)
        {
            case 1:
                audioSource.clip = adariIntroMusic;
                break;
            case 2:
                audioSource.clip = liiIntroMusic;
                break;
            case 3:
                audioSource.clip = thomaniIntroMusic;
                break;
            case 4:
                audioSource.clip = gibIntroMusic;
                break;
            case 5:
                audioSource.clip = federalIntroMusic;
                break;
            case 6:
                audioSource.clip = jemaniIntroMusic;
                break;
            default:
                audioSource.clip = adariIntroMusic;
                break;
        }
    }

    /// <summary>
    /// Music that is still playing is faded out by Update through exiting. With nothing playing,
    /// the source is stopped and the screen closes immediately.
    /// </summary>
    public void Close()
    {
        if (audioSource.isPlaying)
        {
            exiting = true;

        }
        else
        {
            audioSource.Stop();
            ZoneManager.current.GetComponent<Zone>().zoneMusic.mute = false;
            UI.current.HideIntroScreen();
        }


    }

}
