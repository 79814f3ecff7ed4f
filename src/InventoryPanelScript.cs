/*
 * Inventory window. On enable, on each filter change and on CheckForChanges, it destroys the
 * listed entries, resets the detail pane and rebuilds the list from the hero's inventory copy.
 * Each entry is an intemPanel instance whose info button calls ShowInfo, which fills the detail
 * pane and rewires the action and destroy buttons to that item. Filter sets typeFilter and
 * subFilter from the toggles, and PopulateItems adds only matching items. Update refreshes slot
 * usage, currency and the controller close icon every frame, and player controls stay disabled
 * while the window is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class InventoryPanelScript : MonoBehaviour
{
    public static InventoryPanelScript current;
    public GameObject scrollContent;
    public Text currencyText;
    public GameObject intemPanel;
    public ScrollRect itemScrollRect;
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
    public Text usageText;
    public Image controllerCloseImage;

    /// <summary>
    /// 0 lists every type; any other value must equal itemTypeID. Filter uses 2, 3, 5 and 6 for
    /// armor, weapons, consumables and materials.
    /// </summary>
    public int typeFilter;
    /// <summary>
    /// 0 accepts any subtype. Filter always sets it back to 0, so subtype matching applies only
    /// when the public field is set some other way.
    /// </summary>
    public int subFilter;
    /// <summary>
    /// Selected only when a gamepad is connected, so mouse and keyboard users start with no
    /// preselected toggle.
    /// </summary>
    public Toggle selectedButtonOnEnable;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
    }

    void Update()
    {
        // Rewritten every frame, so changes to the hero's slots, gold or sand dollars show without
        // rebuilding the list.
        usageText.text = "Using\n " + Hero.current.inventoryUsed.ToString() + " / " + Hero.current.inventorySlots.ToString() + "\nSlots";
        currencyText.text = "Gold: " + Hero.current.gold.ToString() + "\n" + "SD: " + Hero.current.sandDollars.ToString();

        ShowHideCloseControllerIcon();

    }

    void OnEnable()
    {
        UI.current.controls.Player.Disable();

        if (Gamepad.all.Count > 0)
        {
            selectedButtonOnEnable.Select();
        }

        Clear();
        StartCoroutine(PopulateItems());
    }

    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    /// <summary>
    /// Checked every frame, so plugging in or removing a gamepad updates the icon.
    /// UI.current.isDSController picks the PlayStation O sprite over the Xbox B sprite.
    /// </summary>
    void ShowHideCloseControllerIcon()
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
            List<Item> inventory = Hero.current.GetInventoryCopy();
            itemScrollRect.normalizedPosition = new Vector2(0, 1);

            foreach (Item inventoryItem in inventory)
            {
                // Only active items with a slot from 1001 to 2000 are listed. For example, slot
                // 1001 is shown and slot 2001 is not.
                if (inventoryItem.slot >= 1001 && inventoryItem.slot < 2001 && inventoryItem.active)
                {
                    // With typeFilter 0 everything passes. With subFilter 0, only the type must
                    // match, so typeFilter 3 lists every itemTypeID 3 item. Otherwise, both type
                    // and subtype must match.
                    if (typeFilter == 0)
                    {
                        AddItem(inventoryItem);
                    }
                    else if (subFilter == 0)
                    {
                        if (inventoryItem.itemTypeID == typeFilter)
                        {
                            AddItem(inventoryItem);
                        }
                        
                    }
                    else if (inventoryItem.itemTypeID == typeFilter && inventoryItem.itemSubtypeID == subFilter)
                    {
                        AddItem(inventoryItem);
                    }
                }

            }
            // After one frame, once the new entries are in place, the list is scrolled to the top
            // again.
            yield return null;
            itemScrollRect.normalizedPosition = new Vector2(0, 1);
        }
    }

    /// <summary>
    /// Unity defers Object.Destroy to the end of the frame, so old entries still exist until then.
    /// The GameObject argument resolves to Unity's Destroy, not this class's Destroy(Item).
    /// </summary>
    void Clear()
    {
        foreach (Transform child in scrollContent.transform)
        {
            Destroy(child.gameObject);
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

    }

    void AddItem(Item i)
    {
        GameObject entry = Instantiate(intemPanel);
        // Passing false keeps the prefab's local layout values instead of its world position.
        entry.transform.SetParent(scrollContent.transform, false);
        ItemEntryUIScript itemScript = entry.GetComponent<ItemEntryUIScript>();

        itemScript.item = i;
        itemScript.sender = this;
        itemScript.Setup();

        // The delegate captures this entry's item, so each info button shows its own item.
        itemScript.infoButton.onClick.AddListener(delegate { ShowInfo(i); });
        itemScrollRect.normalizedPosition = new Vector2(0, 1);

    }

    public void Equip(Item item)
    {
        Hero.current.Equip(item);

    }

    public void Consume(Item item)
    {
        Hero.current.Consume(item);

    }

    /// <summary>
    /// Shares its name with Object.Destroy. Only calls passing an Item reach this method; calls
    /// with a GameObject still go to Unity.
    /// </summary>
    public void Destroy(Item item)
    {
        Hero.current.SendDestroy(item);
    }

    public void Trade(Item i)
    {
        UI.current.Alert("Trade not yet implemented");
    }

    public void CheckForChanges()
    {
        Clear();
        StartCoroutine(PopulateItems());
        if (Gamepad.all.Count > 0)
        {
            selectedButtonOnEnable.Select();
        }
    }

    public void ShowInfo(Item i)
    {
        Debug.Log("Info for item " + i.name);

        itemName.text = i.name;
        itemLevel.text = "Level " + i.level.ToString();
        itemRarity.text = i.rarity;

        // For subtype 1, the type name is shown in place of the subtype name.
        if (i.itemSubtypeID == 1)
        {
            itemSubtype.text = i.itemType;
        }
        else
        {
            itemSubtype.text = i.itemSubType;
        }
        
        itemValue.text = "Value: " + i.value.ToString() + " gold";
        itemSlot.text = "Slot: " + i.slot.ToString();

        // The path is the model directory, then the model id, a slash, the model id again and
        // "Icon". For model 12, that is the directory followed by "12/12Icon".
        itemModel.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(i) + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon");

        itemDescription.text = i.description;

        // Equipable is tested first, so an equipable item of type 5 gets Equip, not Consume.
        // Listeners are cleared before adding, so repeated ShowInfo calls leave one handler bound
        // to the latest item.
        if (i.equipable)
        {
            actionButtonText.text = "Equip";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(delegate { Equip(i); });
            actionButton.interactable = true;
        } 
        else if (i.itemTypeID == 5)
        {
            actionButtonText.text = "Consume";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(delegate { Consume(i); });
            actionButton.interactable = true;
        }
        else
        {
            actionButtonText.text = "";
            actionButton.onClick.RemoveAllListeners();
            actionButton.interactable = false;
        }

        // Rebound like the action button, so Destroy always targets the item currently shown.
        destroyButton.onClick.RemoveAllListeners();
        destroyButton.onClick.AddListener(delegate { Destroy(i); });
        destroyButton.interactable = true;

        tradeButton.interactable = true;

        // GetStats must return at least two strings; the first two fill the two stat columns.
        string[] statsToUse = i.GetStats(5);
        
        statsText1.text = statsToUse[0];
        statsText2.text = statsToUse[1];

        
        StartCoroutine(Zone.FreeAssets());
    }

    /// <summary>
    /// Acts only when the passed toggle turns on. The first toggle found on, in the order all,
    /// armor, weapons, consumables, materials, sets the filters before the list is rebuilt.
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
                subFilter = 0;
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
