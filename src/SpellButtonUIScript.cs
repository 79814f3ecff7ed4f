/*
 * Shows the spell assigned to one of the hero's six spell-bar slots, along with its cooldown and
 * buff progress, and forwards clicks to the hero. On enable it reads the slot's spell ID from
 * Hero.current and passes it to SetSpell, which caches the cooldown ID and sets the icon, radial
 * fill and label. Each OnGUI pass then refreshes the cooldown and buff fills and sets the button's
 * interactable state from the hero's tactical advantages. OnGUI and CalculateFill read
 * Hero.current without a check, so a hero must exist while the button is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellButtonUIScript : MonoBehaviour
{
	/// <summary>
	/// Slot number: values 1 to 6 choose which sbNSpellId SetInitialSpell reads, and the same
	/// number is passed to CastFromButton; any other value leaves spellTypeID unchanged.
	/// </summary>
	public int spellButton;
	public Image spellImage;
	public Text spellText;
	public Image buffCountdown;
	public Sprite blank;
	public Button button;

	/// <summary>
	/// Zero or less means an empty slot; only positive IDs make OnGUI compute cooldown and buff
	/// fills.
	/// </summary>
	public int spellTypeID;
	/// <summary>
	/// Cached from Spell.Get in SetSpell and used as the key for the hero's per-spell cooldown
	/// lookups in CalculateFill, so it must be refreshed whenever spellTypeID changes.
	/// </summary>
	public int cooldownID;
	bool set;
	
	void Start ()
	{
		
	}

	/// <summary>
	/// Runs on every enable, so reopening the spell bar re-syncs the slot with the hero's stored
	/// assignment.
	/// </summary>
	void OnEnable ()
	{
		SetInitialSpell ();
	}
	/// <summary>
	/// OnGUI can run several times per frame, and every value here is recomputed on each pass.
	/// </summary>
	void OnGUI ()
	{
		if (spellTypeID > 0) {
			CalculateFill ();
		}

		// Spell 12 needs at least two tactical advantages, while 13, 14, 15 and 218 to 221 need
		// one. Every other ID, including an empty slot, stays clickable. For example, with one
		// advantage, spell 12 is disabled and 13 is enabled.
		switch (spellTypeID) {
		case 12:
			if (Hero.current.tacticalAdvantages < 2) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 13:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 14:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 15:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 218:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 219:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 220:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;
		case 221:
			if (Hero.current.tacticalAdvantages < 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
			}
			break;

		default:
			button.interactable = true;
			break;
		}
	}
	
	/// <summary>
	/// The parameter shadows the field, so the field is always written through this.
	/// </summary>
	public void SetSpell (int spellTypeID)
	{
		Debug.Log ("SpellAssignmentDropHander->SetSpell: " +
			"Setting button " + spellButton.ToString () +
			" to spell " + spellTypeID.ToString ());

		this.spellTypeID = spellTypeID;
		if (this.spellTypeID > 0) {
			// An exception anywhere in this lookup chain is logged and swallowed, so steps before
			// the throw (for example cooldownID) keep their new values and later ones keep their
			// old values.
			try {
				cooldownID = Spell.Get (spellTypeID).cooldownID;
				spellImage.sprite = SpellTypes.current.GetSpellEffect (this.spellTypeID).GetComponent<Image> ().sprite;
				spellImage.type = Image.Type.Filled;
				spellImage.fillMethod = Image.FillMethod.Radial360;
				// The next OnGUI pass replaces this fill with CalculateFill's elapsed fraction.
				spellImage.fillAmount = Hero.current.GetSpellCooldown(cooldownID) / Hero.current.GetCooldownMax(cooldownID);
				spellText.text = SpellTypes.current.GetSpellEffect (this.spellTypeID).GetComponent<SpellInfoScript> ().spellBarText;
			} catch (System.Exception e) {
				Debug.Log ("SpellAssignmentDropHanlder->SetSpell: Exception: " + e.ToString ());
			}
		} else {
			// For an empty slot, the buff overlay is also cleared here because OnGUI skips
			// CalculateFill when spellTypeID is not positive.
			spellText.text = "Empty";
			spellImage.sprite = blank;
			buffCountdown.fillAmount = 0;
		}
	}
	public void SetInitialSpell ()
	{
		// Unity's implicit bool on Hero.current skips the whole sync when no hero exists, leaving
		// the serialized spellTypeID untouched.
		if (Hero.current) {
			switch (spellButton) {
			case 1:
				spellTypeID = Hero.current.sb1SpellId;
				break;
			case 2:
				spellTypeID = Hero.current.sb2SpellId;
				break;
			case 3:
				spellTypeID = Hero.current.sb3SpellId;
				break;
			case 4:
				spellTypeID = Hero.current.sb4SpellId;
				break;
			case 5:
				spellTypeID = Hero.current.sb5SpellId;
				break;
			case 6:
				spellTypeID = Hero.current.sb6SpellId;
				break;
			}
			SetSpell (spellTypeID);
		}
	}

	/// <summary>
	/// The icon shows whichever cooldown is longer, as the fraction elapsed. With a global cooldown
	/// of 0.5 of 1.5 against a spell cooldown of 0.2, the global branch gives (1.5 - 0.5) / 1.5 ≈
	/// 0.67. With a spell cooldown of 4 of 10, the result is (10 - 4) / 10 = 0.6. When the two are
	/// equal, the spell branch is used, and a ready spell with 0 remaining gives 1.
	/// </summary>
	void CalculateFill ()
	{
		if (Hero.current.globalCooldown > Hero.current.GetSpellCooldown(cooldownID)) {
			spellImage.fillAmount = (Hero.current.GetGlobalCooldownMax () - Hero.current.globalCooldown) / Hero.current.GetGlobalCooldownMax ();
		} else {
			float cooldownMax = Hero.current.GetCooldownMax (cooldownID);
			spellImage.fillAmount = (cooldownMax - Hero.current.GetSpellCooldown(cooldownID)) / cooldownMax;
		}



		//BUFF COUNTDOWNS
		if (spellTypeID == 30 && Hero.current.hotterThanHotRemaining > 0) {
			// Each branch pairs one spell ID with its buff's remaining time and total duration,
			// and only the first match with time left applies. The fill is remaining / duration,
			// so 3 of 12 seconds left gives 0.25, draining toward 0.
			buffCountdown.fillAmount = (Hero.current.hotterThanHotRemaining / Hero.current.hotterThanHotDuration);
		} else if (spellTypeID == 14 && Hero.current.maneuverRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.maneuverRemaining / Hero.current.maneuverDuration);
		} else if (spellTypeID == 10 && Hero.current.steelSkinnedRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.steelSkinnedRemaining / Hero.current.steelSkinnedDuration);
		} else if (spellTypeID == 18 && Hero.current.armorPiercingRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.armorPiercingRemaining / Hero.current.armorPiercingDuration);
		} else if (spellTypeID == 23 && Hero.current.contagionRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.contagionRemaining / Hero.current.contagionDuration);
		} else if (spellTypeID == 24 && Hero.current.ganbeiRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.ganbeiRemaining / Hero.current.ganbeiDuration);
		} else if (spellTypeID == 25 && Hero.current.mutateRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.mutateRemaining / Hero.current.mutateDuration);
		} else if (spellTypeID == 46 && Hero.current.fireWhenReadyRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.fireWhenReadyRemaining / Hero.current.fireWhenReadyDuration);
		} else if (spellTypeID == 47 && Hero.current.itsJustAScratchRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.itsJustAScratchRemaining / Hero.current.itsJustAScratchDuration);
		} else if (spellTypeID == 48 && Hero.current.watchHowISoarRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.watchHowISoarRemaining / Hero.current.watchHowISoarDuration);
		} else if (spellTypeID == 49 && Hero.current.standTogetherRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.standTogetherRemaining / Hero.current.standTogetherDuration);
		} else if (spellTypeID == 208 && Hero.current.thrillingHeroicsRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.thrillingHeroicsRemaining / Hero.current.thrillingHeroicsDuration);
		} else if (spellTypeID == 209 && Hero.current.swiftRetributionRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.swiftRetributionRemaining / Hero.current.swiftRetributionDuration);
		} else if (spellTypeID == 211 && Hero.current.infectedShieldRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.infectedShieldRemaining / Hero.current.infectedShieldDuration);
		} else if (spellTypeID == 212 && Hero.current.heatShieldRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.heatShieldRemaining / Hero.current.heatShieldDuration);
		} else if (spellTypeID == 213 && Hero.current.waterProofRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.waterProofRemaining / Hero.current.waterProofDuration);
		} else if (spellTypeID == 216 && Hero.current.imInvincibleRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.imInvincibleRemaining / Hero.current.imInvincibleDuration);
		} else if (spellTypeID == 51 && Hero.current.darkPurposeRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.darkPurposeRemaining / Hero.current.darkPurposeDuration);
		} else if (spellTypeID == 215 && Hero.current.revengeRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.revengeRemaining / Hero.current.revengeDuration);
		} else if (spellTypeID == 214 && Hero.current.shieldOfLightRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.shieldOfLightRemaining / Hero.current.shieldOfLightDuration);
		} else if (spellTypeID == 221 && Hero.current.dodgeABulletRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.dodgeABulletRemaining / Hero.current.dodgeABulletDuration);
		} else if (spellTypeID == 223 && Hero.current.hitMeAlreadyRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.hitMeAlreadyRemaining / Hero.current.hitMeAlreadyDuration);
		} else if (spellTypeID == 230 && Hero.current.fireTonicRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.fireTonicRemaining / Hero.current.fireTonicDuration);
		} else if (spellTypeID == 231 && Hero.current.energyDrinkRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.energyDrinkRemaining / Hero.current.energyDrinkDuration);
		} else if (spellTypeID == 233 && Hero.current.infectedMinionsRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.infectedMinionsRemaining / Hero.current.infectedMinionsDuration);
		} else if (spellTypeID == 234 && Hero.current.drinkItRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.drinkItRemaining / Hero.current.drinkItDuration);
		} else if (spellTypeID == 238 && Hero.current.feelTheBurnRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.feelTheBurnRemaining / Hero.current.feelTheBurnDuration);
		} else if (spellTypeID == 242 && Hero.current.lifeAfterDeathRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.lifeAfterDeathRemaining / Hero.current.lifeAfterDeathDuration);
		} else if (spellTypeID == 243 && Hero.current.theDrIsInRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.theDrIsInRemaining / Hero.current.theDrIsInDuration);
		} else if (spellTypeID == 244 && Hero.current.badToTheBoneRemaining > 0) {
			buffCountdown.fillAmount = (Hero.current.badToTheBoneRemaining / Hero.current.badToTheBoneDuration);
		} else if (spellTypeID == 56 && Hero.current.stealthed) {
			// The stealth spells 56 and 57 have no duration here, so the overlay simply stays full
			// while the hero is stealthed.
			buffCountdown.fillAmount = 1;
		} else if (spellTypeID == 57 && Hero.current.stealthed) {
			buffCountdown.fillAmount = 1;
		} else {
			// Once the buff's remaining time reaches 0 or the slot's spell has no tracked buff,
			// the overlay is cleared on the next pass.
			buffCountdown.fillAmount = 0;
		}
	}

    /// <summary>
    /// Passes the slot number rather than spellTypeID, so the hero decides which spell that slot
    /// casts.
    /// </summary>
    public void Cast ()
    {
        Hero.current.CastFromButton(spellButton);
    }
}
