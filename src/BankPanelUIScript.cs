/*
 * Runs the bank window. While enabled, it lists the hero's carried items and banked items as two
 * scrolling grids and shows details for one chosen item. Moving, equipping, consuming or
 * destroying that item goes through Hero.current. Opening the panel, a filter change and
 * CheckForChanges all rebuild the lists the same way: Clear runs first, then PopulateItems fills
 * both grids from the hero's item list, split by slot range and narrowed by the type and subtype
 * filters. Each frame the panel refreshes the slot and currency text, and it hides itself once the
 * hero is more than ten units from the teller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;


public class BankPanelUIScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the most recently awakened panel through this field.
    /// </summary>
    public static BankPanelUIScript current;

    /// <summary>
    /// Distance in world units between bankTeller and the hero beyond which Update hides the panel.
    /// </summary>
    private const float _hideDistance = 10f;
    
    public GameObject inventoryScrollContent; // the content prefab object in the root of the Inventory Scroll Content
    public GameObject bankScrollContent;
    public ScrollRect inventoryScrollRect;
    public ScrollRect bankScrollRect;
    
    public Text currencyText;

    public GameObject intemPanel;
    
    public Toggle allToggle;
    public Toggle armorToggle;
    public Toggle weaponsToggle;
    public Toggle consumablesToggle;
    public Toggle materialsToggle;

    public Text itemName;
    public Text itemLevel;
    public Text itemRarity;
    public Text itemSubtype;
    public Text itemValue;
    public Text itemSlot;
    public Image itemModel;
    public Text statsText1;
    public Text statsText2;
    public Text itemDescription;
    public Button actionButton;
    public Text actionButtonText;
    public Sprite noItemSelectedSprite;

    public Button destroyButton;
    public Button tradeButton;
    
    public Text inventoryUsageText;
    public Text bankUsageText;

    /// <summary>
    /// Zero lists every type. Otherwise only items whose itemTypeID equals this value are listed;
    /// Filter sets 2 for armor, 3 for weapons, 5 for consumables and 6 for materials.
    /// </summary>
    public int typeFilter;
    /// <summary>
    /// Zero accepts any subtype. A nonzero value also requires itemSubtypeID to match, and it is
    /// only checked when typeFilter is nonzero.
    /// </summary>
    public int subFilter;
    
    public int vendorID;

    public GameObject bankTeller;
    
    /// <summary>
    /// Given focus when a gamepad is connected, so controller navigation has a starting element.
    /// </summary>
    public Toggle selectedOnStart;
    
    public Image controllerCloseImage;


    private void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        inventoryUsageText.text = "Inventory Using " + Hero.current.inventoryUsed + " / " + Hero.current.inventorySlots + " Slots";
        bankUsageText.text = "Bank Using " + Hero.current.bankUsed + " / " + Hero.current.bankSlots + " Slots";
        currencyText.text = "Gold: " + Hero.current.gold + "\nSD: " + Hero.current.sandDollars;

        // The distance is rebuilt every frame while the panel is active. For example, with the
        // hero 12 units from the teller, 12 > 10 and the panel is hidden.
        GetDistanceToGameObject distObj = new GetDistanceToGameObject(bankTeller, Hero.current.gameObject);

        float dist = distObj.GetDistance();
        
        if (dist > _hideDistance)
        {
            UI.current.HideBankPanel();
        }
        
        ShowHideCloseControllerIcon();
    }
    
    private void OnEnable()
    {
        
        // Turns off the Player action map while the panel is open, so input drives the UI rather
        // than the hero. OnDisable turns it back on.
        UI.current.controls.Player.Disable();
        
        if (Gamepad.all.Count > 0)
        {
            selectedOnStart.Select();
        }
        
        // Clearing first removes entries left over from the last time the panel was open, before
        // the coroutine adds fresh ones.
        Clear();
        StartCoroutine(PopulateItems());
    }
    
    private void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    /// <summary>
    /// Shows the close hint only while a gamepad is connected, choosing psOSprite or xboxBSprite
    /// from UI.current.isDSController. It is checked every frame, so plugging in or removing a pad
    /// updates the hint.
    /// </summary>
    private void ShowHideCloseControllerIcon()
    {
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);

            if (UI.current.isDSController)
            {
                controllerCloseImage.sprite = UI.current.psOSprite;
            }
            else
            {
                controllerCloseImage.sprite = UI.current.xboxBSprite;
            }
            
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }
    IEnumerator PopulateItems()
    {
        if (Hero.current)
        {
            // Normalized position (0,1) is the top-left of the scroll area, so both lists start at
            // their first entries.
            bankScrollRect.normalizedPosition = new Vector2(0, 1);
            inventoryScrollRect.normalizedPosition = new Vector2(0, 1);

            List<Item> tempInventory = Hero.current.GetInventoryCopy();

            foreach (Item i in tempInventory)
            {
                // Slots 1001 through 2000 are the carried inventory, and inactive items are
                // skipped. Example: with typeFilter 3 and subFilter 0, every active item in that
                // range with itemTypeID 3 is listed.
                if (i.slot >= 1001 && i.slot <= 2000 && i.active == true)
                {
                    if (typeFilter == 0)
                    {
                        InventoryAddItem(i);
                    }
                    else
                    {
                        if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                InventoryAddItem(i);
                            }
                        }
                        else
                        {
                            if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                            {
                                InventoryAddItem(i);
                            }
                        }
                    }
                }
            }

            foreach (Item i in tempInventory)
            {
                // Active items in slots 3001 up to 9999998 go to the bank grid, using the same
                // filter rules as the inventory pass.
                if (i.slot >= 3001 && i.slot < 9999999 && i.active == true)
                {
                    if (typeFilter == 0)
                    {
                        BankAddItem(i);
                    }
                    else
                    {
                        if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                BankAddItem(i);
                            }
                        }
                        else
                        {
                            if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                            {
                                BankAddItem(i);
                            }
                        }
                    }
                }
            }

            // Waits one frame after all entries are added, so the scroll reset below happens again
            // with the new entries in place. If Hero.current is missing, nothing is listed and the
            // reset runs without waiting.
            yield return null;
        }
        
        bankScrollRect.normalizedPosition = new Vector2(0, 1);
        inventoryScrollRect.normalizedPosition = new Vector2(0, 1);
    }
    
    /// <summary>
    /// Destroys every entry under both grid contents and resets the detail area to its empty state.
    /// The action, trade and destroy buttons stay disabled until ShowInfo selects an item.
    /// </summary>
    void Clear()
    {
        foreach (Transform t in inventoryScrollContent.transform)
        {
            Destroy(t.gameObject);
        }
        
        foreach (Transform t in bankScrollContent.transform)
        {
            Destroy(t.gameObject);
        }

        itemName.text = "";
        itemLevel.text = "";
        itemRarity.text = "";
        itemSubtype.text = "";
        itemValue.text = "";
        itemSlot.text = "";
        itemModel.sprite = noItemSelectedSprite;
        itemDescription.text = "";
        actionButtonText.text = "Action";
        actionButton.interactable = false;
        tradeButton.interactable = false;
        destroyButton.interactable = false;
        statsText1.text = "";
        statsText2.text = "";
        // Asks Unity to unload resources that are no longer referenced, such as icons used by the
        // destroyed entries.
        StartCoroutine(Zone.FreeAssets());
    }
    
    /// <summary>
    /// Instantiates one entry panel under the inventory grid and wires its buttons to this item.
    /// BankAddItem does the same for the bank grid, with the move going the other way.
    /// </summary>
    void InventoryAddItem(Item i)
    {
        GameObject temp = Instantiate(intemPanel);
        // Passing false keeps the prefab's local layout values, so the entry fits the grid instead
        // of keeping its world position.
        temp.transform.SetParent(inventoryScrollContent.transform, false);
        ItemEntryUIScript itemUE = temp.GetComponent<ItemEntryUIScript>();
        itemUE.item = i;
        
        GridLayoutGroup grid = itemUE.grid;
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        // Each entry's own grid gets three fixed columns, matching the itemsPerRow value the entry
        // receives before Setup.
        grid.constraintCount = 3;

        itemUE.itemsPerRow = 3;
        
        itemUE.Setup();

        // Runtime listeners are cleared first, so each button calls exactly one handler. The
        // delegate captures this call's item, so every entry acts on its own item.
        itemUE.infoButton.onClick.RemoveAllListeners();
        itemUE.infoButton.onClick.AddListener(delegate{ShowInfo(i);});

        itemUE.actionButtonText.text = "Move to Bank";
        itemUE.actionButton.onClick.RemoveAllListeners();
        itemUE.actionButton.onClick.AddListener(delegate{MoveToBank(i);});
    }

    void BankAddItem(Item i)
    {
        GameObject temp = Instantiate(intemPanel);
        temp.transform.SetParent(bankScrollContent.transform, false);
        ItemEntryUIScript itemUE = temp.GetComponent<ItemEntryUIScript>();
        itemUE.item = i;

        GridLayoutGroup grid = itemUE.grid;
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 3;

        itemUE.itemsPerRow = 3;
        
        itemUE.Setup();

        itemUE.infoButton.onClick.RemoveAllListeners();
        itemUE.infoButton.onClick.AddListener(delegate { ShowInfo(i); });
        
        itemUE.actionButtonText.text = "Move to Inventory";
        itemUE.actionButton.onClick.RemoveAllListeners();
        itemUE.actionButton.onClick.AddListener(delegate { MoveToInventory(i); });

    }
    
    /// <summary>
    /// These handlers only forward to Hero.current. The grids change only when CheckForChanges or a
    /// filter change rebuilds them.
    /// </summary>
    public void MoveToBank(Item item)
    {
        Hero.current.MoveToBank(item);
    }

    public void MoveToInventory(Item item)
    {
        Hero.current.MoveToInventory(item);
    }
    
    public void Equip(Item item)
    {
        Hero.current.Equip(item);
    }
    
    public void Consume(Item item)
    {
        Hero.current.Consume(item);
    }
    
    public void Destroy(Item item)
    {
        Hero.current.SendDestroy(item);
    }

    public void Trade(Item i)
    {
        UI.current.Alert("Trade not yet implemented");
    }
    /// <summary>
    /// Rebuilds both grids and clears the detail area. Gamepad focus then returns to the start
    /// toggle, because the entry that had focus was destroyed.
    /// </summary>
    public void CheckForChanges()
    {
        Clear();
        StartCoroutine(PopulateItems());
        
        if (Gamepad.all.Count > 0)
        {
            selectedOnStart.Select();
        }
    }

    /// <summary>
    /// Fills the detail area for one item and rewires the action and destroy buttons to it. An
    /// equipable item gets Equip; otherwise type 5 gets Consume; otherwise the action button is
    /// blanked and disabled.
    /// </summary>
    public void ShowInfo(Item i)
    {
        Debug.Log("Info for item " + i.name);
        itemName.text = i.name;
        itemLevel.text = "Level " + i.level;
        itemRarity.text = i.rarity;
        // For subtype 1, the item type name is shown instead of the subtype name.
        if (i.itemSubtypeID == 1)
        {
            itemSubtype.text = i.itemType;
        }
        else
        {
            itemSubtype.text = i.itemSubType;
        }

        itemValue.text = "Value: " + i.value + " gold";
        itemSlot.text = "Slot: " + i.slot;
        // The icon path is the model directory, then modelID, a slash, modelID again and "Icon".
        // For modelID 42 that gives directory + "42/42Icon".
        itemModel.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(i) + i.modelID + "/" + i.modelID.ToString() + "Icon");
        
        itemDescription.text = i.description;

        if (i.equipable == true)
        {
            actionButtonText.text = "Equip";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(delegate {Equip(i);});
            actionButton.interactable = true;
        }
        else if (i.itemTypeID == 5)
        {
            actionButtonText.text = "Consume";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(delegate {Consume(i);});
            actionButton.interactable = true;
        }
        else
        {
            actionButtonText.text = "";
            actionButton.onClick.RemoveAllListeners();
            actionButton.interactable = false;
        }
        
        destroyButton.onClick.RemoveAllListeners();
        destroyButton.onClick.AddListener(delegate {Destroy(i);});
        destroyButton.interactable = true;
        tradeButton.interactable = true;

        // Only the first two strings of the returned array are shown, one per stats column.
        string[] stats = i.GetStats(5);
        statsText1.text = stats[0];
        statsText2.text = stats[1];
        StartCoroutine(Zone.FreeAssets());
    }
    
    /// <summary>
    /// Receives the toggle whose value changed, and ignores events for a toggle turning off. The
    /// first toggle found on, in the order all, armor, weapons, consumables, materials, sets the
    /// filter, and then both lists are rebuilt.
    /// </summary>
    public void Filter(Toggle toggle)
    {
        if (toggle.isOn)
        {
            if (allToggle.isOn)
            {
                typeFilter = 0;
                subFilter = 0;
            }
            else if (armorToggle.isOn)
            {
                typeFilter = 2;
                subFilter = 0;
            }
            else if (weaponsToggle.isOn)
            {
                typeFilter = 3;
                if (weaponsToggle.isOn)
                {
                    subFilter = 0;
                }
            }
            else if (consumablesToggle.isOn)
            {
                typeFilter = 5;
                subFilter = 0;
            }
            else if (materialsToggle.isOn)
            {
                typeFilter = 6;
                subFilter = 0;
            }
            
            Clear();
            StartCoroutine(PopulateItems());
        }
    }
}
