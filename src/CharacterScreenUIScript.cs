/*
 * Drives the character screen: it shows the hero's stats and an equipment grid of head, chest,
 * hands, legs, feet, two weapon, four trinket and four bag slots. It also has a detail panel for
 * one selected item. On enable it disables player movement input, wires each slot button to a slot
 * number, fills icons from the hero's inventory and refreshes the detail panel. Clicking an empty
 * slot hands control to the item chooser panel, whose buttons this script rewires. A choice there
 * equips through Hero.current and then swaps the panels back. Stats and the controller close icon
 * are rewritten every frame in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.InputSystem;

public class CharacterScreenUIScript : MonoBehaviour
{
	public static CharacterScreenUIScript current;

	public GameObject characterImage;

	public Text characterNameText;
	public Text characterLevelText;
	public Text characterXPText;



	public Text physDmgText;
	public Text magicText;
	public Text hpText;
	public Text maxHpText;
	public Text cooldownReductionText;

	public Text damageReductionText;
	public Text dodgeText;
	public Text blockText;

	public Text rallyingCryText;


	const int _bag = 8;
	const int _head = 2;
	const int _chest = 5;
	const int _hands = 7;
	const int _legs = 10;
	const int _feet = 11;
	const int _trinket = 8;
	const int _sword = 12;
	const int _broadSword = 13;
	const int _dagger = 14;

	const int _bow = 15;
	const int _pistol = 16;
	const int _rifle = 17;
	const int _staff = 18;
	const int _wand = 19;
	const int _shield = 20;
	const int _quiver = 21;
	const int _ammoPouch = 22;
	const int _spellBook = 23;

	public Button headButton;
	public Image headButtonImage;


	public Button chestButton;
	public Image chestButtonImage;

	public Button handsButton;
	public Image handsButtonImage;

	public Button legsButton;
	public Image legsButtonImage;

	public Button feetButton;
	public Image feetButtonImage;

	public Button primaryWeaponButton;
	public Image primaryWeaponButtonImage;


	public Button secondaryWeaponButton;
	public Image secondaryWeaponButtonImage;



	public Button trinket1Button;
	public Image trinket1ButtonImage;

	public Button trinket2Button;
	public Image trinket2ButtonImage;

	public Button trinket3Button;
	public Image trinket3ButtonImage;

	public Button trinket4Button;
	public Image trinket4ButtonImage;



	public Button bag1Button;
	public Image bag1ButtonImage;

	public Button bag2Button;
	public Image bag2ButtonImage;

	public Button bag3Button;
	public Image bag3ButtonImage;

	public Button bag4Button;
	public Image bag4ButtonImage;




	public Image itemImage;
	public Text itemNameText;
	public Text itemLevelText;
	public Text itemRarityText;
	public Text itemValueText;
	public Text itemDescriptionText;

	public Text itemStats1Text;
	public Text itemStats2Text;

	/// <summary>
	/// Slot number of the item shown in the detail panel; 0 means none is shown, and the swap and
	/// remove buttons act on this slot.
	/// </summary>
	public int itemInfoSlot = 0;

	public Sprite emptySprite;

	public Button itemSwapButton;
	public Button itemRemoveButton;

	public Button skillPointsPanelButton;

	public Button selectedAtStart;
	public Image controllerCloseImage;

	/// <summary>
	/// Set when the screen opens and cleared when it hands over to the item chooser, so OnDisable
	/// knows whether to give movement back.
	/// </summary>
	bool enableMovementOnClose = false;

	private void Awake() {
		current = this;
	}
	// Start is called before the first frame update
	void Start() {

	}

	private void OnEnable() {
		UI.current.controls.Player.Disable();
		Setup();
		// Preselecting a button only when a gamepad is connected gives controller users a focus to
		// navigate from.
		if(Gamepad.all.Count > 0) {

			selectedAtStart.Select();
		}
		enableMovementOnClose = true;
	}

	private void OnDisable() {
		if (enableMovementOnClose) {
			UI.current.controls.Player.Enable();
		}
	}

	// Update is called once per frame
	void Update() {
		if (Hero.current) {
			characterNameText.text = Hero.current.inhabitantName;
			characterLevelText.text = Hero.current.level.ToString();
			characterXPText.text = Hero.current.xp.ToString();


			physDmgText.text = "+" + (Hero.current.physDmgIncrease * 100).ToString() + "%";
			magicText.text = "+" + (Hero.current.magicDmgIncrease * 100).ToString() + "%";
			hpText.text = "+" + (Hero.current.hpIncrease * 100).ToString() + "%";

			// A negative value already prints its own minus sign, so only non-negative values get
			// a "+" prefix; for example, -0.1 shows "-10%" and 0.25 shows "+25%".
			if (Hero.current.cooldownReduction >= 0) {
				cooldownReductionText.text = "+" + (Hero.current.cooldownReduction * 100).ToString() + "%";
			} else {
				cooldownReductionText.text = (Hero.current.cooldownReduction * 100).ToString() + "%";
			}

			maxHpText.text = Hero.current.maxHp.ToString();
			dodgeText.text = ((float)Hero.current.dodgeChance * 100f).ToString() + "%";
			blockText.text = (Hero.current.blockChance * 100).ToString() + "%";
			// Rounding to a whole percent keeps fractions off the label; 0.123 shows "12%".
			damageReductionText.text = Mathf.Round(Hero.current.damageReduction * 100).ToString() + "%";
			rallyingCryText.text = "+" + Mathf.Round((float)Hero.current.rallyingCryIncrease * 100).ToString() + "%";
		}


		RectTransform rem = characterImage.GetComponent<RectTransform>();
		// Setting the height to the current width every frame keeps the character image square as
		// the layout resizes.
		rem.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rem.rect.width);

		ShowHideCloseControllerIcon();
	}

	void ShowHideCloseControllerIcon() {
		if (Gamepad.all.Count > 0) {
			controllerCloseImage.gameObject.SetActive(true);
			if (UI.current.isDSController) {
				controllerCloseImage.sprite = UI.current.psOSprite;
			} else {
				controllerCloseImage.sprite = UI.current.xboxBSprite;
			}
		} else {
			controllerCloseImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Old listeners are removed before new ones are added, so opening the screen repeatedly does
	/// not stack duplicate handlers on the same button.
	/// </summary>
	public void Setup() {
		headButton.onClick.RemoveAllListeners();
		chestButton.onClick.RemoveAllListeners();
		handsButton.onClick.RemoveAllListeners();
		legsButton.onClick.RemoveAllListeners();
		feetButton.onClick.RemoveAllListeners();
		primaryWeaponButton.onClick.RemoveAllListeners();
		secondaryWeaponButton.onClick.RemoveAllListeners();
		trinket1Button.onClick.RemoveAllListeners();
		trinket2Button.onClick.RemoveAllListeners();
		trinket3Button.onClick.RemoveAllListeners();
		trinket4Button.onClick.RemoveAllListeners();
		bag1Button.onClick.RemoveAllListeners();
		bag2Button.onClick.RemoveAllListeners();
		bag3Button.onClick.RemoveAllListeners();
		bag4Button.onClick.RemoveAllListeners();
		itemSwapButton.onClick.RemoveAllListeners();
		itemRemoveButton.onClick.RemoveAllListeners();

		// Each button's slot number must match a case in PopulateItem: 1 to 11 for worn gear and
		// trinkets, and 21 to 24 for the bags. Trinket 3 and 4 pass 10 and 11 through the named
		// constants.
		headButton.onClick.AddListener(() => Action(1));
		chestButton.onClick.AddListener(() => Action(2));
		handsButton.onClick.AddListener(() => Action(3));
		legsButton.onClick.AddListener(() => Action(4));
		feetButton.onClick.AddListener(() => Action(5));
		primaryWeaponButton.onClick.AddListener(() => Action(6));
		secondaryWeaponButton.onClick.AddListener(() => Action(7));
		trinket1Button.onClick.AddListener(() => Action(8));
		trinket2Button.onClick.AddListener(() => Action(9));
		trinket3Button.onClick.AddListener(() => Action(_legs));
		trinket4Button.onClick.AddListener(() => Action(_feet));
		bag1Button.onClick.AddListener(() => Action(_quiver));
		bag2Button.onClick.AddListener(() => Action(_ammoPouch));
		bag3Button.onClick.AddListener(() => Action(_spellBook));
		bag4Button.onClick.AddListener(() => Action(24));
		itemSwapButton.onClick.AddListener(() => ShowItemChooser(itemInfoSlot));
		// The lambdas read itemInfoSlot when clicked, not when wired, so they act on whichever
		// item is currently shown.
		itemRemoveButton.onClick.AddListener(() => Hero.current.MoveToInventory(itemInfoSlot));

		// Every icon is reset to the empty sprite first, so a slot with no equipped item in the
		// list below shows as empty.
		headButtonImage.sprite = emptySprite;
		chestButtonImage.sprite = emptySprite;
		handsButtonImage.sprite = emptySprite;
		legsButtonImage.sprite = emptySprite;
		feetButtonImage.sprite = emptySprite;



		primaryWeaponButtonImage.sprite = emptySprite;
		secondaryWeaponButtonImage.sprite = emptySprite;

		trinket1ButtonImage.sprite = emptySprite;
		trinket2ButtonImage.sprite = emptySprite;
		trinket3ButtonImage.sprite = emptySprite;
		trinket4ButtonImage.sprite = emptySprite;

		bag1ButtonImage.sprite = emptySprite;
		bag2ButtonImage.sprite = emptySprite;
		bag3ButtonImage.sprite = emptySprite;
		bag4ButtonImage.sprite = emptySprite;

		List<Item> inventory = Hero.current.GetInventoryCopy();

		foreach (Item item in inventory) {
			// Only slots 1 to 1000 are treated as equipped here; a slot in that range that
			// PopulateItem has no case for leaves its button unchanged.
			if (item.slot > 0 && item.slot < 1001) {
				PopulateItem(item);
			}
		}

		// A previously shown item is looked up again by slot; if that slot is now empty, for
		// example after Remove, the panel is cleared instead of showing stale data.
		if (itemInfoSlot != 0) {

			Item item = Hero.current.GetItemBySlot(itemInfoSlot);
			if (item != null) {
				ShowInfo(item);
			} else {
				ClearItemInfo();
			}
		}

	}

	public void SelectSkillPointsButton() {
		skillPointsPanelButton.Select();
	}

	public void ShowSkillPointsPanel() {
		UI.current.ToggleSkillPointSelector();
		UI.current.skillPointsPanel.GetComponent<SkillPointsPanelScript>().openedFromCharacterScreen = true;
	}

	/// <summary>
	/// An empty slot opens the chooser so the slot can be filled; an occupied slot only shows the
	/// item's details.
	/// </summary>
	public void Action(int slot) {
		Item clickedItem = Hero.current.GetItemBySlot(slot);

		if (clickedItem == null) {
			ShowItemChooser(slot);
		} else {
			ShowInfo(clickedItem);
		}
	}

	public void ShowInfo(Item i) {
		itemInfoSlot = i.slot;
		// The icon path is the item's model directory followed by "<modelID>/<modelID>Icon".
		itemImage.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(i) + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
		itemNameText.text = i.name;
		itemLevelText.text = "Level " + i.level.ToString();
		itemRarityText.text = i.rarity;
		itemValueText.text = "Value: " + i.value.ToString() + " gold";
		itemDescriptionText.text = i.description;

		// Only the first two entries of the stats array are shown, one per stats text.
		string[] stats = i.GetStats(5);

		itemStats1Text.text = stats[0];
		itemStats2Text.text = stats[1];

		itemSwapButton.interactable = true;
		itemRemoveButton.interactable = true;


		// Asset freeing runs as a coroutine after the new icon is loaded.
		StartCoroutine(Zone.FreeAssets());
	}

	public void ClearItemInfo() {
		itemInfoSlot = 0;
		itemImage.sprite = emptySprite;
		itemNameText.text = "";
		itemLevelText.text = "";
		itemRarityText.text = "";
		itemValueText.text = "";
		itemDescriptionText.text = "";

		itemStats1Text.text = "";
		itemStats2Text.text = "";

		itemSwapButton.interactable = false;
		itemRemoveButton.interactable = false;

		StartCoroutine(Zone.FreeAssets());
	}

	/// <summary>
	/// The chooser is told which slot to fill and who sent it, and its action and close buttons are
	/// rewired each time so only this call's handlers remain.
	/// </summary>
	public void ShowItemChooser(int slot) {
		ItemChooserUIScript ics = UI.current.itemChooser.GetComponent<ItemChooserUIScript>();
		if (ics != null) {
			ics.sender = this;
			ics.slot = slot;
			ics.actionButtonText.text = "Select";
			ics.actionButton.onClick.RemoveAllListeners();
			ics.actionButton.onClick.AddListener(() => ChooseItem(ics));
			ics.closeButton.onClick.RemoveAllListeners();
			ics.closeButton.onClick.AddListener(() => CloseItemChooser());
		} else {
			Debug.Log("ERROR: ShowItemChooser received null ItemChooserUIScript");
			UI.current.Alert("ERROR: ShowItemChooser received null ItemChooserUIScript");
		}

		// The chooser is shown even when its script was not found, after the alert above.
		UI.current.itemChooser.SetActive(true);
		// The flag is cleared before the character panel is hidden, so an OnDisable run by that
		// hide does not re-enable player movement while the chooser is open.
		enableMovementOnClose = false;
		UI.current.characterPanel.SetActive(false);
	}

	/// <summary>
	/// Both overloads pull the item and slot from a chooser or an entry, then funnel into the same
	/// equip path.
	/// </summary>
	public static void ChooseItem(ItemChooserUIScript script) {
		Item i = script.chosenItem;
		int slot = script.slot;
		ChooseItem(i, slot);
	}

	public static void ChooseItem(ItemEntryUIScript script) {
		Item i = script.item;
		int slot = script.slot;
		ChooseItem(i, slot);
	}

	/// <summary>
	/// Equips the item into the given slot, then closes the chooser and brings the character panel
	/// back.
	/// </summary>
	public static void ChooseItem(Item item, int slot) {
		Debug.Log("Item Chooser Chose " + item.name + " for slot " + slot);
		UI.current.Alert("Choosing " + item.name);
		Hero.current.Equip(item, slot);
		CloseItemChooser();
	}

	public static void CloseItemChooser() {

		UI.current.itemChooser.SetActive(false);
		// Reactivating the character panel runs OnEnable again if this script is on it, which
		// rebuilds the slot icons after the equip.
		UI.current.characterPanel.SetActive(true);
		Zone.current.FreeZoneAssets();
	}

	/// <summary>
	/// Unlike ShowInfo, the icon path here always starts at "Sprites/Gear/", whatever the item's
	/// model directory is.
	/// </summary>
	void PopulateItem(Item i) {
		switch (i.slot) {
			case 1:
				headButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 2:
				chestButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 3:
				handsButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 4:
				legsButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 5:
				feetButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 6:
				primaryWeaponButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 7:
				secondaryWeaponButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 8:
				trinket1ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 9:
				trinket2ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 10:
				trinket3ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case 11:
				trinket4ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case _quiver:
				bag1ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case _ammoPouch:
				bag2ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;
			case _spellBook:
				bag3ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;

			case 24:
				bag4ButtonImage.sprite = Resources.Load<Sprite>("Sprites/Gear/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");
				break;




		}
	}
}
