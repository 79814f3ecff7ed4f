/*
 * Shows a party member's status panel, refreshed every frame from the Player passed to SetPlayer.
 * Each frame, UpdateInfo writes the name, ID, level and HP text, and scales the HP bar by the
 * hp/maxHp ratio. It then shows or hides one icon per effect. Counted effects also write their
 * count into a paired Text, while flag effects only toggle their icon. Nothing is drawn until a
 * player is set, and the panel keeps reading that player until it is replaced.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyMemberStatsUIScript : MonoBehaviour
{
    public Text targetName;
    public Text targetLevel;
    public Text hpAmount;
    public Image hpBar;
    /// <summary>
    /// Each counted effect pairs an icon GameObject with a Text that holds its current count or
    /// countdown; UpdateInfo shows both only while the matching player value is above zero.
    /// </summary>
    public GameObject burn;
    public Text burnAmount;
    public GameObject poison;
    public Text poisonAmount;
    public GameObject bleed;
    public Text bleedAmount;
    public GameObject stun;
    public Text stunAmount;
    public GameObject reduceArmor;
    public Text reduceArmorAmount;
    public GameObject slow;
    public Text slowAmount;
    public GameObject heal;
    public Text healAmount;
    public GameObject healBoost;
    public Text healBoostAmount;
    public GameObject drench;
    public Text drenchEffectRemaining;
    public GameObject potentialEnergy;
    public Text potentialEnergyAmount;
    /// <summary>
    /// From here on, the icons are flag-only: each has no count text and is tied one-to-one to a
    /// boolean on the player.
    /// </summary>
    public GameObject steelSkinned;
    public GameObject pressAdvantage;
    public GameObject armorPiercing;
    public GameObject ganbei;
    public GameObject sacredGround;
    public GameObject fireWhenReady;
    public GameObject itsJustAScratch;
    public GameObject watchHowISoar;
    public GameObject standTogether;
    public GameObject thrillingHeroics;
    public GameObject imInvincible;
    public GameObject imInvincibleBuff;
    public GameObject hitMetAlready;
    public GameObject calledShot;
    public GameObject fireTonic;
    public GameObject energyDrink;
    public GameObject infectedMinions;
    public GameObject drinkIt;
    public GameObject feelTheBurn;
    public GameObject theDrIsIn;
    public GameObject badToTheBone;
    public GameObject swiftRetribution;
    public GameObject infectedShield;
    public GameObject heatShield;
    public GameObject waterProof;
    public GameObject darkPurpose;
    public GameObject revenge;
    public GameObject dodgeABullet;
    public GameObject lifeAfterDeath;
    public GameObject shieldOfLight;
    public GameObject hobbled;
    public GameObject obscured;
    public GameObject stealth;
    /// <summary>
    /// The HP values are copied into fields each frame before they are formatted and divided.
    /// </summary>
    double hp;
    double maxHp;
    /// <summary>
    /// This flag is never read or written inside this class; display depends only on player being
    /// non-null.
    /// </summary>
    public bool assigned = false;
    /// <summary>
    /// Every icon and text on the panel is read from this reference; while it stays null the panel
    /// keeps whatever it last showed.
    /// </summary>
    public Player player = null;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The null check is the only guard: once a player is set, every field of the player is
        // read every frame.
        if(player != null)
        {
            UpdateInfo();
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Only stores the reference; the first refresh happens on the next Update, not here.
    /// </summary>
    public void SetPlayer(Player player)
    {
        this.player = player;
    }

    //Gets and displays all the information about who we are targeting
    void UpdateInfo()
    {
        // Name and ID share one label, e.g. "Ana ID: 42"; the level goes in its own label as
        // "Level: 7".
        targetName.text = player.inhabitantName + " ID: " + player.inhabitantID;
        targetLevel.text = "Level: " + player.level.ToString();
        hp = player.hp;
        maxHp = player.maxHp;
        // HP is shown as "current / max", e.g. hp 45 and maxHp 60 give "45 / 60".
        hpAmount.text = hp.ToString() + " / " + maxHp.ToString();

        // The division is done in double and then narrowed to float; e.g. 45 / 60 gives a fill of
        // 0.75, so three quarters of the bar is shown.
        hpBar.fillAmount = (float)(hp / maxHp);

        // Counted effects use the pattern shown here: a count above zero shows the icon and writes
        // the number, e.g. 3 burns shows "3". Zero or below hides the icon and leaves the old
        // number in the hidden Text.
        if (player.burns > 0)
        {
            burn.SetActive(true);
            burnAmount.text = player.burns.ToString();
        }
        else
        {
            burn.SetActive(false);
        }

        if(player.poisons > 0)
        {
            poison.SetActive(true);
            poisonAmount.text = player.poisons.ToString();
        }
        else
        {
            poison.SetActive(false);
        }

        if (player.bleeds > 0)
        {
            bleed.SetActive(true);
            bleedAmount.text = player.bleeds.ToString();
        }
        else
        {
            bleed.SetActive(false);
        }

        if (player.stuns > 0)
        {
            stun.SetActive(true);
            stunAmount.text = player.stuns.ToString();
        }
        else
        {
            stun.SetActive(false);
        }

        if (player.armorReductions > 0)
        {
            reduceArmor.SetActive(true);
            reduceArmorAmount.text = player.armorReductions.ToString();
        }
        else
        {
            reduceArmor.SetActive(false);
        }

        // Hobbled and obscured are plain flags on the player, so their icons have no count text,
        // unlike the counted effects around them.
        if(player.hobbled)
        {
            hobbled.SetActive(true);
        }
        else
        {
            hobbled.SetActive(false);
        }

        if (player.obscured)
        {
            obscured.SetActive(true);
        }
        else
        {
            obscured.SetActive(false);
        }

        if (player.slows > 0)
        {
            slow.SetActive(true);
            slowAmount.text = player.slows.ToString();
        }
        else
        {
            slow.SetActive(false);
        }

        // The heal icon and text are driven by the player's hots count.
        if (player.hots > 0)
        {
            heal.SetActive(true);
            healAmount.text = player.hots.ToString();
        }
        else
        {
            heal.SetActive(false);
        }

        if (player.healBoosts > 0)
        {
            healBoost.SetActive(true);
            healBoostAmount.text = player.healBoosts.ToString();
        }
        else
        {
            healBoost.SetActive(false);
        }

        // Drench shows a countdown, not a stack count; the icon disappears once the countdown
        // reaches zero.
        if (player.drenchEffectCountdown > 0)
        {
            drench.SetActive(true);
            drenchEffectRemaining.text = player.drenchEffectCountdown.ToString();
        }
        else
        {
            drench.SetActive(false);
        }

        // Every branch from here to the end is a flag toggle: the icon's active state simply
        // follows the player's boolean of the same role.
        if (player.steelSkinned)
        {
            steelSkinned.SetActive(true);
        }
        else
        {
            steelSkinned.SetActive(false);
        }

        if (player.pressAdvantage)
        {
            pressAdvantage.SetActive(true);
        }
        else
        {
            pressAdvantage.SetActive(false);
        }

        if (player.armorPiercing)
        {
            armorPiercing.SetActive(true);
        }
        else
        {
            armorPiercing.SetActive(false);
        }

        if (player.ganbei)
        {
            ganbei.SetActive(true);
        }
        else
        {
            ganbei.SetActive(false);
        }

        if (player.sacredGround)
        {
            sacredGround.SetActive(true);
        }
        else
        {
            sacredGround.SetActive(false);
        }

        if (player.fireWhenReady)
        {
            fireWhenReady.SetActive(true);
        }
        else
        {
            fireWhenReady.SetActive(false);
        }

        if (player.itsJustAScratch)
        {
            itsJustAScratch.SetActive(true);
        }
        else
        {
            itsJustAScratch.SetActive(false);
        }

        if (player.watchHowISoar)
        {
            watchHowISoar.SetActive(true);
        }
        else
        {
            watchHowISoar.SetActive(false);
        }

        if (player.standTogether)
        {
            standTogether.SetActive(true);
        }
        else
        {
            standTogether.SetActive(false);
        }

        if (player.thrillingHeroics)
        {
            thrillingHeroics.SetActive(true);
        }
        else
        {
            thrillingHeroics.SetActive(false);
        }

        if (player.imInvincible)
        {
            imInvincible.SetActive(true);
        }
        else
        {
            imInvincible.SetActive(false);
        }

        if (player.imInvincibleBuff)
        {
            imInvincibleBuff.SetActive(true);
        }
        else
        {
            imInvincibleBuff.SetActive(false);
        }

        // The player flag hitMeAlready drives the icon field named hitMetAlready; the two names
        // differ, so keep them paired if either is renamed.
        if (player.hitMeAlready)
        {
            hitMetAlready.SetActive(true);
        }
        else
        {
            hitMetAlready.SetActive(false);
        }

        if (player.calledShot)
        {
            calledShot.SetActive(true);
        }
        else
        {
            calledShot.SetActive(false);
        }

        if (player.fireTonic)
        {
            fireTonic.SetActive(true);
        }
        else
        {
            fireTonic.SetActive(false);
        }

        if (player.energyDrink)
        {
            energyDrink.SetActive(true);
        }
        else
        {
            energyDrink.SetActive(false);
        }

        if (player.infectedMinions)
        {
            infectedMinions.SetActive(true);
        }
        else
        {
            infectedMinions.SetActive(false);
        }

        if (player.drinkIt)
        {
            drinkIt.SetActive(true);
        }
        else
        {
            drinkIt.SetActive(false);
        }

        if (player.feelTheBurn)
        {
            feelTheBurn.SetActive(true);
        }
        else
        {
            feelTheBurn.SetActive(false);
        }

        if (player.theDrIsIn)
        {
            theDrIsIn.SetActive(true);
        }
        else
        {
            theDrIsIn.SetActive(false);
        }

        if (player.badToTheBone)
        {
            badToTheBone.SetActive(true);
        }
        else
        {
            badToTheBone.SetActive(false);
        }

        if (player.swiftRetribution)
        {
            swiftRetribution.SetActive(true);
        }
        else
        {
            swiftRetribution.SetActive(false);
        }

        if (player.infectedShield)
        {
            infectedShield.SetActive(true);
        }
        else
        {
            infectedShield.SetActive(false);
        }

        if (player.heatShield)
        {
            heatShield.SetActive(true);
        }
        else
        {
            heatShield.SetActive(false);
        }

        if (player.waterProof)
        {
            waterProof.SetActive(true);
        }
        else
        {
            waterProof.SetActive(false);
        }

        if (player.darkPurpose)
        {
            darkPurpose.SetActive(true);
        }
        else
        {
            darkPurpose.SetActive(false);
        }

        if (player.revenge)
        {
            revenge.SetActive(true);
        }
        else
        {
            revenge.SetActive(false);
        }

        if (player.dodgeABullet)
        {
            dodgeABullet.SetActive(true);
        }
        else
        {
            dodgeABullet.SetActive(false);
        }

        if (player.lifeAfterDeath)
        {
            lifeAfterDeath.SetActive(true);
        }
        else
        {
            lifeAfterDeath.SetActive(false);
        }

        if (player.shieldOfLight)
        {
            shieldOfLight.SetActive(true);
        }
        else
        {
            shieldOfLight.SetActive(false);
        }

        // The player flag is stealthed while the icon field is stealth.
        if (player.stealthed)
        {
            stealth.SetActive(true);
        }
        else
        {
            stealth.SetActive(false);
        }
    }
}
