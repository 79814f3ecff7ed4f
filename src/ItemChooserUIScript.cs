/*
 * Builds a chooser for one equipment slot: enabling it turns off the player action map, empties
 * the list, shows the item currently in that slot, then fills the list over several frames.
 * PopulateItems walks the hero's inventory and passes each item matching the slot and filters to
 * AddItem, which creates an entry panel, hands it the item and sender, and hooks its info button
 * to ShowInfo. ShowInfo fills the "Selected" area and stores the clicked item in chosenItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ItemChooserUIScript : MonoBehaviour
{ 
	public GameObject scrollContent, intemPanel;
	public ScrollRect itemScrollRect;

    public Text itemLabel, itemName, itemLevel, itemRarity, itemSubtype, itemValue;
    public Image itemModel;
    public Text statsText1;
    public Button actionButton;
    public Text actionButtonText;
    public Button closeButton;
    public Text closeButtonText;

    public Sprite noItemSelectedSprite;
    public Text currentItemName, currentItemLevel, currentItemRarity, currentItemSubtype, currentItemValue;
    public Image currentItemModel;
    public Text currentItemStatsText1;

    /// <summary>
    /// Only AddItem changes this flag, and nothing here sets it back to true, so the automatic
    /// selection applies to the first entry this component ever adds.
    /// </summary>
    private bool firstItem = true;

    public Item chosenItem;

    /// <summary>
    /// A filter value of 0 means "no filter": typeFilter 0 lists every item for the slot, and
    /// subFilter 0 matches on item type alone.
    /// </summary>
    public int slot, typeFilter, subFilter;

    /// <summary>
    /// Must be set before the panel is enabled, because OnEnable calls sender.GetType(); it is also
    /// copied to each entry for its Equip routing.
    /// </summary>
    public object sender;

	void OnEnable()
	{
        UI.current.controls.Player.Disable();

        // With a gamepad connected, the close button gets focus so navigation has a starting point
        // before any entries exist.
        if (Gamepad.all.Count > 0)
            closeButton.Select();

        Debug.Log("Opened from: " + sender.GetType());
        // Clear runs first so that PopulateCurrent and PopulateItems write into emptied fields and
        // an empty list.
        Clear();
        PopulateCurrent();
        StartCoroutine(PopulateItems());
	}

    void OnDisable()
    {
    }

    IEnumerator PopulateItems()
	{
		// If there is no current hero, the coroutine ends without adding entries.
		if (Hero.current)
		{
            List<Item> heroInventory = Hero.current.GetInventoryCopy();

			// A normalized position of (0,1) is the top of the scroll view.
			itemScrollRect.normalizedPosition = new Vector2 (0,1);

			foreach (Item i in heroInventory)
			{
                Debug.Log("Checking: " + i.name);

                // Only active items whose slot lies in 1..2000 and that can equip in this
                // chooser's slot are considered.
                if (i.slot > 0 && i.slot < 2001 && i.EquipsIn(slot) && i.active)
                {
			        //cycle through the inventory copy to find items that equip in this slot.

                    if(typeFilter == 0) {
                        //show all items for this slot
                        AddItem(i);
                    }
                    else
                    {
                        if (subFilter == 0)
                        {
                            //show this general item type;
                            if (i.itemTypeID == typeFilter)
                            {
                                AddItem(i);
                            }
                        }
                        else
                        {
                            if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                            {
                                AddItem(i);
                            }
                        }
                    }
				}
                // Waits one frame per inventory item, matched or not, so 40 items take 40 frames.
                // The scroll position is then reset because new entries can move it.
                yield return null;
                itemScrollRect.normalizedPosition = new Vector2 (0,1);
            }
        }
	}

	void Clear()
	{
		foreach (Transform i in scrollContent.transform)
		{
            // Destroy takes effect at the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            Destroy (i.gameObject);
		}

        currentItemName.text = "";
        currentItemLevel.text = "";
        currentItemRarity.text = "";
        currentItemSubtype.text = "";
        currentItemValue.text = "";
        currentItemModel.sprite = noItemSelectedSprite;
        currentItemStatsText1.text = "";

        itemLabel.text = "";
        itemName.text = "";
        itemLevel.text = "";
        itemRarity.text = "";
        itemSubtype.text = "";
        itemValue.text = "";
        itemModel.sprite = noItemSelectedSprite;
        statsText1.text = "";

        StartCoroutine(Zone.FreeAssets());
    }
    
    void AddItem(Item i)
    {
        //add a panel for each item in the inventory that equips in the right slot

        GameObject newPanel  = Instantiate(intemPanel);
		// Passing false keeps the prefab's local layout values, so the entry is placed by the
		// content's layout rather than keeping a world position.
		newPanel.transform.SetParent(scrollContent.transform, false);
		ItemEntryUIScript ros = newPanel.GetComponent<ItemEntryUIScript>();
		// item and sender are assigned before Setup, which reads item.
		ros.item = i;

        ros.sender = sender;

		ros.Setup();

		// i is this call's parameter, so each listener shows its own entry's item.
		ros.infoButton.onClick.AddListener(delegate {ShowInfo(i);});

        ros.slot = slot;

        if(firstItem)
        {
            firstItem = false;
            ros.infoButton.Select();

        }
    }

	public void PopulateCurrent()
	{
		// Unlike PopulateItems, this does not check Hero.current, so a hero must exist when it
		// runs.
		Item currentItem = Hero.current.GetItemBySlot(slot);

		if(currentItem != null)
		{
			currentItemName.text = currentItem.name;
			currentItemLevel.text = "Level " + currentItem.level;
			currentItemRarity.text = currentItem.rarity;
			currentItemSubtype.text = currentItem.itemSubType;
			currentItemValue.text = "Value: " + currentItem.value + " gold";
            // The path puts "/" after the directory. For modelID "m1" it reads "<dir>/m1/m1Icon";
            // Resources.Load returns null if no sprite is at that path.
            currentItemModel.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(currentItem) + "/" + currentItem.modelID + "/" + currentItem.modelID + "Icon");

			// Only the first string returned by GetStats is shown.
			string[] stats = currentItem.GetStats(12);
			currentItemStatsText1.text = stats[0];

            StartCoroutine(Zone.FreeAssets());
        }
    }

	public void ShowInfo(Item i)
	{
        Debug.Log("Info for item " + i.name);

		chosenItem = i;

		itemLabel.text = "Selected";
		itemName.text = i.name;
		itemLevel.text = "Level " + i.level;
		itemRarity.text = i.rarity;
		// For subtype ID 1, the general type name is shown instead of the subtype name.
		if (i.itemSubtypeID == 1)
		{
			itemSubtype.text = i.itemType;
		}
		else
		{
			itemSubtype.text = i.itemSubType;
		}
        itemValue.text = "Value: " + i.value + " gold";

		// This path adds GetSexFull() right after the directory, with no separator, before
		// "modelID/modelIDIcon".
		itemModel.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(i) + Hero.current.GetSexFull() + "/" + i.modelID + "/" + i.modelID + "Icon");

		string[] stats = i.GetStats(12);
		statsText1.text = stats[0];
        StartCoroutine(Zone.FreeAssets());
    }
}
