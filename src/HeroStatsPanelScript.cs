/*
 * Refreshes the hero status panel every frame from Hero.current: name, level, hit points with a
 * fill bar, and one indicator object per status effect or buff. Counted effects show their count
 * in a paired Text while the count is above zero; the other states simply mirror a Hero bool on or
 * off. Nothing is event-driven, so the panel shows whatever Hero holds when Update runs. When no
 * hero exists, the panel keeps its last values.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroStatsPanelScript : MonoBehaviour
{
    public Text heroName;
    public Text heroLevel;
    public Text hpAmount;
    public Image hpBar;

    /// <summary>
    /// Counted effects come in pairs: an indicator object that is shown or hidden, and a Text that
    /// receives the count.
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
    /// <summary>
    /// The drench pair shows the hero's remaining drench countdown rather than a stack count.
    /// </summary>
    public GameObject drench;
    public Text drenchEffectRemaining;
    public GameObject potentialEnergy;
    public Text potentialEnergyAmount;


    //Other state values
    public GameObject steelSkinned;
    /// <summary>
    /// These states carry no count; each object is only switched on or off.
    /// </summary>
    public GameObject pressAdvantage;
    public GameObject armorPiercing;
    public GameObject ganbei;
    public GameObject sacredGround;

    //Buffs
    public GameObject fireWhenReady;
    public GameObject itsJustAScratch;
    public GameObject watchHowISoar;
    public GameObject standTogether;
    public GameObject thrillingHeroics;
    public GameObject imInvincible;
    /// <summary>
    /// imInvincibleBuff is driven by its own hero flag, separate from imInvincible, so either or
    /// both can show.
    /// </summary>
    public GameObject imInvincibleBuff;
    /// <summary>
    /// This object is driven by hero.hitMeAlready.
    /// </summary>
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
    /// <summary>
    /// This object is driven by hero.stealthed.
    /// </summary>
    public GameObject stealth;

    public bool portraitLoaded;
    /// <summary>
    /// Set to Hero.current at the start of each Update; the effect checks below read through it.
    /// </summary>
    public Hero hero;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Unity's object test is false both for null and for a destroyed hero, so in either case
        // the whole refresh is skipped.
        if (Hero.current)
        {
            hero = Hero.current;
            heroName.text = Hero.current.inhabitantName;
            // For example, a level-7 hero shows "Level: 7".
            heroLevel.text = "Level: " +  Hero.current.level;
            // For example, 45 of 120 hit points shows as "45 / 120".
            hpAmount.text = Hero.current.hp + " / " + Hero.current.maxHp;
            // The float casts avoid integer division. For example, 30 of 120 would give 0 as ints
            // but gives 0.25 here, a quarter-filled bar.
            hpBar.fillAmount = (float)Hero.current.hp / (float)Hero.current.maxHp;

            // Counted effects show only while the count is positive. At zero or below the object
            // is hidden and the Text is not rewritten, so the old number stays in it until the
            // next positive count replaces it.
            if(hero.burns > 0)
            {
                burn.SetActive(true);
                burnAmount.text = hero.burns.ToString();
            }
            else
            {
                burn.SetActive(false);
            }
            if (hero.poisons > 0)
            {
                poison.SetActive(true);
                poisonAmount.text = hero.poisons.ToString();
            }
            else
            {
                poison.SetActive(false);
            }
            if (hero.bleeds > 0)
            {
                bleed.SetActive(true);
                bleedAmount.text = hero.bleeds.ToString();
            }
            else
            {
                bleed.SetActive(false);
            }
            if (hero.stuns > 0)
            {
                stun.SetActive(true);
                stunAmount.text = hero.stuns.ToString();
            }
            else
            {
                stun.SetActive(false);
            }
            // The armor-reduction indicator follows hero.armorReductions with the same
            // show-when-positive rule.
            if (hero.armorReductions > 0)
            {
                reduceArmor.SetActive(true);
                reduceArmorAmount.text = hero.armorReductions.ToString();
            }
            else
            {
                reduceArmor.SetActive(false);
            }
            // Flag-only states are written every frame, so an indicator clears on the first frame
            // after its flag turns false.
            if (hero.hobbled)
            {
                hobbled.SetActive(true);
            }
            else
            {
                hobbled.SetActive(false);
            }
            if (hero.obscured)
            {
                obscured.SetActive(true);
            }
            else
            {
                obscured.SetActive(false);
            }
            if (hero.slows > 0)
            {
                slow.SetActive(true);
                slowAmount.text = hero.slows.ToString();
            }
            else
            {
                slow.SetActive(false);
            }
            // The heal indicator follows hero.hots.
            if (hero.hots > 0)
            {
                heal.SetActive(true);
                healAmount.text = hero.hots.ToString();
            }
            else
            {
                heal.SetActive(false);
            }
            // The heal-boost count comes from hero.healBoosts.
            if (hero.healBoosts > 0)
            {
                healBoost.SetActive(true);
                healBoostAmount.text = hero.healBoosts.ToString();
            }
            else
            {
                healBoost.SetActive(false);
            }
            //Other state values
            if (hero.steelSkinned)
            {
                // Each of these other state flags maps one-to-one onto the object of the same
                // name.
                steelSkinned.SetActive(true);
            }
            else
            {
                steelSkinned.SetActive(false);
            }
            if (hero.pressAdvantage)
            {
                pressAdvantage.SetActive(true);
            }
            else
            {
                pressAdvantage.SetActive(false);
            }
            if (hero.armorPiercing)
            {
                armorPiercing.SetActive(true);
            }
            else
            {
                armorPiercing.SetActive(false);
            }
            if (hero.ganbei)
            {
                ganbei.SetActive(true);
            }
            else
            {
                ganbei.SetActive(false);
            }
            if (hero.sacredGround)
            {
                sacredGround.SetActive(true);
            }
            else
            {
                sacredGround.SetActive(false);
            }
            // The drench indicator stays visible while the countdown is above zero, and its Text
            // shows the remaining value each frame. For example, a countdown of 3 shows "3", and
            // at 0 the indicator hides.
            if (hero.drenchEffectCountdown > 0)
            {
                drench.SetActive(true);
                drenchEffectRemaining.text = hero.drenchEffectCountdown.ToString();
            }
            else
            {
                drench.SetActive(false);
            }
            // Buff indicators use the same pattern: each mirrors one Hero bool, with no count
            // shown.
            if(hero.fireWhenReady)
            {
                fireWhenReady.SetActive(true);
            }
            else
            {
                fireWhenReady.SetActive(false);
            }
            if(hero.itsJustAScratch)
            {
                itsJustAScratch.SetActive(true);
            }
            else
            {
                itsJustAScratch.SetActive(false);
            }
            if (hero.watchHowISoar)
            {
                watchHowISoar.SetActive(true);
            }
            else
            {
                watchHowISoar.SetActive(false);
            }
            if (hero.standTogether)
            {
                standTogether.SetActive(true);
            }
            else
            {
                standTogether.SetActive(false);
            }
            if (hero.thrillingHeroics)
            {
                thrillingHeroics.SetActive(true);
            }
            else
            {
                thrillingHeroics.SetActive(false);
            }
            // imInvincible and imInvincibleBuff are checked independently, so both objects can be
            // visible at the same time.
            if (hero.imInvincible)
            {
                imInvincible.SetActive(true);
            }
            else
            {
                imInvincible.SetActive(false);
            }
            if (hero.imInvincibleBuff)
            {
                imInvincibleBuff.SetActive(true);
            }
            else
            {
                imInvincibleBuff.SetActive(false);
            }
            // The field name differs from the hero flag it reads (hitMeAlready); keep the two in
            // step if either is renamed.
            if (hero.hitMeAlready)
            {
                hitMetAlready.SetActive(true);
            }
            else
            {
                hitMetAlready.SetActive(false);
            }
            if (hero.calledShot)
            {
                calledShot.SetActive(true);
            }
            else
            {
                calledShot.SetActive(false);
            }
            if (hero.fireTonic)
            {
                fireTonic.SetActive(true);
            }
            else
            {
                fireTonic.SetActive(false);
            }
            if (hero.energyDrink)
            {
                energyDrink.SetActive(true);
            }
            else
            {
                energyDrink.SetActive(false);
            }
            if (hero.infectedMinions)
            {
                infectedMinions.SetActive(true);
            }
            else
            {
                infectedMinions.SetActive(false);
            }
            if (hero.drinkIt)
            {
                drinkIt.SetActive(true);
            }
            else
            {
                drinkIt.SetActive(false);
            }
            if (hero.feelTheBurn)
            {
                feelTheBurn.SetActive(true);
            }
            else
            {
                feelTheBurn.SetActive(false);
            }
            if (hero.theDrIsIn)
            {
                theDrIsIn.SetActive(true);
            }
            else
            {
                theDrIsIn.SetActive(false);
            }
            if (hero.badToTheBone)
            {
                badToTheBone.SetActive(true);
            }
            else
            {
                badToTheBone.SetActive(false);
            }
            if (hero.swiftRetribution)
            {
                swiftRetribution.SetActive(true);
            }
            else
            {
                swiftRetribution.SetActive(false);
            }
            if (hero.infectedShield)
            {
                infectedShield.SetActive(true);
            }
            else
            {
                infectedShield.SetActive(false);
            }
            if (hero.heatShield)
            {
                heatShield.SetActive(true);
            }
            else
            {
                heatShield.SetActive(false);
            }
            if (hero.waterProof)
            {
                waterProof.SetActive(true);
            }
            else
            {
                waterProof.SetActive(false);
            }
            if (hero.darkPurpose)
            {
                darkPurpose.SetActive(true);
            }
            else
            {
                darkPurpose.SetActive(false);
            }
            if (hero.revenge)
            {
                revenge.SetActive(true);
            }
            else
            {
                revenge.SetActive(false);
            }
            if (hero.dodgeABullet)
            {
                dodgeABullet.SetActive(true);
            }
            else
            {
                dodgeABullet.SetActive(false);
            }
            if (hero.lifeAfterDeath)
            {
                lifeAfterDeath.SetActive(true);
            }
            else
            {
                lifeAfterDeath.SetActive(false);
            }
            if (hero.shieldOfLight)
            {
                shieldOfLight.SetActive(true);
            }
            else
            {
                shieldOfLight.SetActive(false);
            }
            // Stealth reads hero.stealthed. This is the last check, so every indicator has been
            // written once per frame by this point.
            if (hero.stealthed)
            {
                stealth.SetActive(true);
            }
            else
            {
                stealth.SetActive(false);
            }
        }
    } // End of Update()

} //End of Class
