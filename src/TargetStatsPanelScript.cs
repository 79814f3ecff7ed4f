/*
 * Mirrors the hero's selected target into a stats panel every frame: name with ID, level, HP text
 * and bar, difficulty markers, portrait, and one icon per status effect. Counted effects show
 * their number when above zero, and flag effects only toggle their icon. ShowEnemy and
 * ShowHeroPlayer choose between the static portrait and an animated preview; the preview copies
 * the animator controllers of the selected hero or player so it matches its look. While no target
 * is selected, Update changes nothing, so the panel keeps the last target's values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TargetStatsPanelScript : MonoBehaviour
{
    public Text targetName;
    public Image targetImage;
    public GameObject portraitObject;
    public GameObject previewObject;
    public Text targetLevel;
    public Text hpAmount;
    public Image hpBar;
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
    public GameObject minionAblaze;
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
    public Image CoopIndicator;
    public Image GroupIndicator;

    public Animator targetSkinAnimator;
    public Animator targetEyesAnimator;
    public Animator targetHairAnimator;
    public Animator targetHairBackAnimator;
    public Animator targetChestAnimator;
    public Animator targetHeadAnimator;

    public GameObject targetPreviewPrefab;

    public bool portraitLoaded = false;
    /// <summary>
    /// Copies of the target's HP as doubles, so the bar fill is a floating-point ratio: 45 of 60
    /// gives 0.75.
    /// </summary>
    private double hp;
    private double maxHp;

    private void Start()
    {
    }

    /// <summary>
    /// Hides both preview objects and shows the portrait; the preview animators keep whatever
    /// controllers they last held.
    /// </summary>
    public void ShowEnemy()
    {
        previewObject.SetActive(false);
        targetPreviewPrefab.SetActive(false);
        portraitObject.SetActive(true);
    }

    /// <summary>
    /// Activates the preview objects before the animators are loaded;
    /// Hero.current.selectedGameObject must be set and carry an Inhabitant component.
    /// </summary>
    public void ShowHeroPlayer()
    {
        portraitObject.SetActive(false);
        targetPreviewPrefab.SetActive(true);
        previewObject.SetActive(true);
        LoadAnimators();
    }

    /// <summary>
    /// Copies the runtime controller from each of the target's six animators into the matching
    /// preview animator. The skin comes from the target's own Animator, then eyes, front hair, back
    /// hair, chest and head from its fields. Rebind then resets each preview animator onto its new
    /// controller. Hero is tested before Player, and a target that is neither keeps the previous
    /// controllers.
    /// </summary>
    private void LoadAnimators()
    {
        Inhabitant i = Hero.current.selectedGameObject.GetComponent<Inhabitant>();

        if (i.isHero)
        {
            targetSkinAnimator.runtimeAnimatorController = (i as Hero).GetComponent<Animator>().runtimeAnimatorController;
            targetEyesAnimator.runtimeAnimatorController = (i as Hero).eyesAnimator.runtimeAnimatorController;
            targetHairAnimator.runtimeAnimatorController = (i as Hero).hairFrontAnimator.runtimeAnimatorController;
            targetHairBackAnimator.runtimeAnimatorController = (i as Hero).hairBackAnimator.runtimeAnimatorController;
            targetChestAnimator.runtimeAnimatorController = (i as Hero).chestAnimator.runtimeAnimatorController;
            targetHeadAnimator.runtimeAnimatorController = (i as Hero).headAnimator.runtimeAnimatorController;

            targetSkinAnimator.Rebind();
            targetEyesAnimator.Rebind();
            targetHairAnimator.Rebind();
            targetHairBackAnimator.Rebind();
            targetChestAnimator.Rebind();
            targetHeadAnimator.Rebind();
        }
        else if (i.isPlayer)
        {
            targetSkinAnimator.runtimeAnimatorController = (i as Player).GetComponent<Animator>().runtimeAnimatorController;
            targetEyesAnimator.runtimeAnimatorController = (i as Player).eyesAnimator.runtimeAnimatorController;
            targetHairAnimator.runtimeAnimatorController = (i as Player).hairFrontAnimator.runtimeAnimatorController;
            targetHairBackAnimator.runtimeAnimatorController = (i as Player).hairBackAnimator.runtimeAnimatorController;
            targetChestAnimator.runtimeAnimatorController = (i as Player).chestAnimator.runtimeAnimatorController;
            targetHeadAnimator.runtimeAnimatorController = (i as Player).headAnimator.runtimeAnimatorController;

            targetSkinAnimator.Rebind();
            targetEyesAnimator.Rebind();
            targetHairAnimator.Rebind();
            targetHairBackAnimator.Rebind();
            targetChestAnimator.Rebind();
            targetHeadAnimator.Rebind();
        }

        // Direction is set to 4 on all six after the rebinds, so every layer of the preview gets
        // the same value under its new controller.
        targetEyesAnimator.SetInteger("Direction", 4);
        targetSkinAnimator.SetInteger("Direction", 4);
        targetChestAnimator.SetInteger("Direction", 4);
        targetHairAnimator.SetInteger("Direction", 4);
        targetHairBackAnimator.SetInteger("Direction", 4);
        targetHeadAnimator.SetInteger("Direction", 4);
    }

    private void Update()
    {
        // Unity's object test: a null or destroyed selection skips the whole refresh.
        if (Hero.current.selectedGameObject)
        {
            Inhabitant i = Hero.current.selectedGameObject.GetComponent<Inhabitant>();
            targetName.text = i.inhabitantName + " " + i.inhabitantID;
            targetLevel.text = "Level: " + i.level.ToString();
            hp = i.hp;
            maxHp = i.maxHp;
            hpAmount.text = hp.ToString() + " / " + maxHp.ToString();
            // The division is done in double before the cast, so a maxHp of 0 gives Infinity or
            // NaN rather than an exception.
            hpBar.fillAmount = (float)(hp / maxHp);

            // Difficulty 2 shows only the coop marker, 3 shows both coop and group markers, and
            // any other value hides both.
            if (i.difficutly == 2)
            {
                CoopIndicator.gameObject.SetActive(true);
                GroupIndicator.gameObject.SetActive(false);
            }
            else if (i.difficutly == 3)
            {
                CoopIndicator.gameObject.SetActive(true);
                GroupIndicator.gameObject.SetActive(true);
            }
            else
            {
                CoopIndicator.gameObject.SetActive(false);
                GroupIndicator.gameObject.SetActive(false);
            }

            // Assigns only when the sprite differs, so an unchanged portrait is not reassigned
            // every frame.
            if (targetImage.sprite != i.portrait)
            {
                targetImage.sprite = i.portrait;
            }

            // Counted effects (burns, poisons, bleeds, stuns, armor reductions, slows, heals over
            // time, heal boosts, drench countdown) share one rule: icon and number are shown above
            // zero, and the icon is hidden at zero or below, leaving the old number in the hidden
            // text.
            if (i.burns > 0)
            {
                burn.SetActive(true);
                burnAmount.text = i.burns.ToString();
            }
            else
            {
                burn.SetActive(false);
            }

            if (i.poisons > 0)
            {
                poison.SetActive(true);
                poisonAmount.text = i.poisons.ToString();
            }
            else
            {
                poison.SetActive(false);
            }

            if (i.bleeds > 0)
            {
                bleed.SetActive(true);
                bleedAmount.text = i.bleeds.ToString();
            }
            else
            {
                bleed.SetActive(false);
            }

            if (i.stuns > 0)
            {
                stun.SetActive(true);
                stunAmount.text = i.stuns.ToString();
            }
            else
            {
                stun.SetActive(false);
            }

            if (i.armorReductions > 0)
            {
                reduceArmor.SetActive(true);
                reduceArmorAmount.text = i.armorReductions.ToString();
            }
            else
            {
                reduceArmor.SetActive(false);
            }

            // hobbled and obscured are plain flags checked between the armor and slow counts; each
            // icon simply follows its flag.
            if (i.hobbled)
            {
                hobbled.SetActive(true);
            }
            else
            {
                hobbled.SetActive(false);
            }

            if (i.obscured)
            {
                obscured.SetActive(true);
            }
            else
            {
                obscured.SetActive(false);
            }

            if (i.slows > 0)
            {
                slow.SetActive(true);
                slowAmount.text = i.slows.ToString();
            }
            else
            {
                slow.SetActive(false);
            }

            if (i.hots > 0)
            {
                heal.SetActive(true);
                healAmount.text = i.hots.ToString();
            }
            else
            {
                heal.SetActive(false);
            }

            if (i.healBoosts > 0)
            {
                healBoost.SetActive(true);
                healBoostAmount.text = i.healBoosts.ToString();
            }
            else
            {
                healBoost.SetActive(false);
            }

            // The drench text shows the countdown value as it stands in each frame.
            if (i.drenchEffectCountdown > 0)
            {
                drench.SetActive(true);
                drenchEffectRemaining.text = i.drenchEffectCountdown.ToString();
            }
            else
            {
                drench.SetActive(false);
            }

            // From here to the end, each boolean effect flag toggles its own icon every frame, and
            // no count is shown.
            if (i.steelSkinned)
            {
                steelSkinned.SetActive(true);
            }
            else
            {
                steelSkinned.SetActive(false);
            }

            if (i.pressAdvantage)
            {
                pressAdvantage.SetActive(true);
            }
            else
            {
                pressAdvantage.SetActive(false);
            }

            if (i.armorPiercing)
            {
                armorPiercing.SetActive(true);
            }
            else
            {
                armorPiercing.SetActive(false);
            }

            if (i.ganbei)
            {
                ganbei.SetActive(true);
            }
            else
            {
                ganbei.SetActive(false);
            }

            if (i.sacredGround)
            {
                sacredGround.SetActive(true);
            }
            else
            {
                sacredGround.SetActive(false);
            }

            if (i.fireWhenReady)
            {
                fireWhenReady.SetActive(true);
            }
            else
            {
                fireWhenReady.SetActive(false);
            }

            if (i.itsJustAScratch)
            {
                itsJustAScratch.SetActive(true);
            }
            else
            {
                itsJustAScratch.SetActive(false);
            }

            if (i.watchHowISoar)
            {
                watchHowISoar.SetActive(true);
            }
            else
            {
                watchHowISoar.SetActive(false);
            }

            if (i.standTogether)
            {
                standTogether.SetActive(true);
            }
            else
            {
                standTogether.SetActive(false);
            }

            if (i.thrillingHeroics)
            {
                thrillingHeroics.SetActive(true);
            }
            else
            {
                thrillingHeroics.SetActive(false);
            }

            if (i.imInvincible)
            {
                imInvincible.SetActive(true);
            }
            else
            {
                imInvincible.SetActive(false);
            }

            // imInvincible and imInvincibleBuff are separate flags with separate icons, so both
            // can show at once.
            if (i.imInvincibleBuff)
            {
                imInvincibleBuff.SetActive(true);
            }
            else
            {
                imInvincibleBuff.SetActive(false);
            }

            // The flag hitMeAlready drives the icon field hitMetAlready.
            if (i.hitMeAlready)
            {
                hitMetAlready.SetActive(true);
            }
            else
            {
                hitMetAlready.SetActive(false);
            }

            if (i.calledShot)
            {
                calledShot.SetActive(true);
            }
            else
            {
                calledShot.SetActive(false);
            }

            if (i.fireTonic)
            {
                fireTonic.SetActive(true);
            }
            else
            {
                fireTonic.SetActive(false);
            }

            if (i.energyDrink)
            {
                energyDrink.SetActive(true);
            }
            else
            {
                energyDrink.SetActive(false);
            }

            if (i.infectedMinions)
            {
                infectedMinions.SetActive(true);
            }
            else
            {
                infectedMinions.SetActive(false);
            }

            if (i.drinkIt)
            {
                drinkIt.SetActive(true);
            }
            else
            {
                drinkIt.SetActive(false);
            }

            if (i.minionAblaze)
            {
                minionAblaze.SetActive(true);
            }
            else
            {
                minionAblaze.SetActive(false);
            }

            if (i.feelTheBurn)
            {
                feelTheBurn.SetActive(true);
            }
            else
            {
                feelTheBurn.SetActive(false);
            }

            if (i.theDrIsIn)
            {
                theDrIsIn.SetActive(true);
            }
            else
            {
                theDrIsIn.SetActive(false);
            }

            if (i.badToTheBone)
            {
                badToTheBone.SetActive(true);
            }
            else
            {
                badToTheBone.SetActive(false);
            }

            if (i.swiftRetribution)
            {
                swiftRetribution.SetActive(true);
            }
            else
            {
                swiftRetribution.SetActive(false);
            }

            if (i.infectedShield)
            {
                infectedShield.SetActive(true);
            }
            else
            {
                infectedShield.SetActive(false);
            }

            if (i.heatShield)
            {
                heatShield.SetActive(true);
            }
            else
            {
                heatShield.SetActive(false);
            }

            if (i.waterProof)
            {
                waterProof.SetActive(true);
            }
            else
            {
                waterProof.SetActive(false);
            }

            if (i.darkPurpose)
            {
                darkPurpose.SetActive(true);
            }
            else
            {
                darkPurpose.SetActive(false);
            }

            if (i.revenge)
            {
                revenge.SetActive(true);
            }
            else
            {
                revenge.SetActive(false);
            }

            if (i.dodgeABullet)
            {
                dodgeABullet.SetActive(true);
            }
            else
            {
                dodgeABullet.SetActive(false);
            }

            if (i.lifeAfterDeath)
            {
                lifeAfterDeath.SetActive(true);
            }
            else
            {
                lifeAfterDeath.SetActive(false);
            }

            if (i.shieldOfLight)
            {
                shieldOfLight.SetActive(true);
            }
            else
            {
                shieldOfLight.SetActive(false);
            }

            // The stealthed flag drives the stealth icon; it is the last effect checked.
            if (i.stealthed)
            {
                stealth.SetActive(true);
            }
            else
            {
                stealth.SetActive(false);
            }
        }
    }
}
