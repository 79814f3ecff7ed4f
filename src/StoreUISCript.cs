/*
 * Drives a vendor window with four listing modes: buy from vendor stock, buy from the hero's
 * overflow slots, sell, and buy back. Each mode's rows are built by PopulateItems into a scrolling
 * list of row prefabs. A mode switch clears the list and detail pane, sets one mode flag true, and
 * either refills or, for buy-back, asks the server for a new list. A row's info button calls
 * ShowInfo, which rebinds the action button to that mode's request method; the request goes out
 * through Hero.current and a coin sound plays. This class reads vendorInventory and
 * buyBackInventory but never assigns them, and Update closes the window once the hero walks too
 * far from the vendor.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class StoreUISCript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so other code can reach the store without holding a
    /// reference; a second instance overwrites it.
    /// </summary>
    public static StoreUISCript current;

    public bool buyMode = true;

    /// <summary>
    /// Multiplier on an item's value for overflow purchases: an item of value 12 is priced at 60 in
    /// the detail pane and in the log.
    /// </summary>
    public const int _overflowMarkup = 5;

    /// <summary>
    /// Distance past which Update closes the store, compared with the result of
    /// GetDistanceToGameObject between vendor and hero.
    /// </summary>
    private const float _hideDistance = 10f;

    public GameObject scrollContent;
    public ScrollRect itemsScroll;
    public GameObject intemPanel;
    public Text itemName;
    public Text itemLevel;
    public Text itemRarity;
    public Text itemSubtype;
    public Text itemValue;
    public Image itemModel;
    public Text statsText1;
    public Text statsText2;
    public Text itemDescription;
    public Button actionButton;
    public Text actionButtonText;
    public Sprite noItemSelectedSprite;
    public Text sellBuyLabel;
    public Text sellBuyAmount;
    public Text currencyText;
    public Toggle allToggle;
    public Toggle armorToggle;
    public Toggle weaponsToggle;
    public Toggle consumablesToggle;
    public Toggle materialsToggle;
    public AudioSource audioSource;
    public AudioClip coins;
    /// <summary>
    /// The Enter methods leave exactly one of buyMode, sellMode, buyBackMode and overflowMode true;
    /// PopulateItems, AddItem and ShowInfo test them in a fixed order, so if several were true the
    /// first tested would win.
    /// </summary>
    public bool sellMode = false;
    public bool buyBackMode = false;
    public bool overflowMode = false;
    /// <summary>
    /// Each value must be a Dictionary&lt;string, object&gt;; PopulateItems casts every value and
    /// throws on any other type.
    /// </summary>
    public Dictionary<string, object> vendorInventory;
    /// <summary>
    /// Emptied on enable and before each buy-back request, so rows from an earlier request are not
    /// redrawn from it.
    /// </summary>
    public Dictionary<string, object> buyBackInventory;
    public int npcServerTypeID;
    public GameObject vendor;
    /// <summary>
    /// When true, EnterBuyMode redirects to EnterOverflowMode, so the buy tab lists the hero's
    /// overflow items instead of vendorInventory.
    /// </summary>
    public bool overflowVendor = false;
    /// <summary>
    /// 0 means no type filter; Filter sets 2, 3, 5 or 6 from the toggles. subFilter 0 means any
    /// subtype of the chosen type.
    /// </summary>
    public int typeFilter = 0;
    public int subFilter = 0;
    /// <summary>
    /// True while PopulateItems is filling the list; a call that finds it true skips the fill.
    /// </summary>
    public bool populating = false;

    public Button selectedButtonOnEnable;
    public Image controllerCloseImage;

    /// <summary>
    /// Player controls stay off while the store is open and are turned back on in OnDisable. The
    /// buy-back data is dropped and a vendor list requested; this method does not fill the list
    /// itself.
    /// </summary>
    private void OnEnable()
    {
        UI.current.controls.Player.Disable();

        // A button is pre-selected only when a gamepad is attached, so pad navigation has a
        // starting point.
        if (Gamepad.all.Count > 0)
        {
            selectedButtonOnEnable.Select();
        }

        if (buyBackInventory != null)
        {
            buyBackInventory.Clear();
        }
        
        GetInventoryFromServer();
    }

    private void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    private void Awake()
    {
        current = this;
    }

    public void EnterBuyMode()
    {
        if (overflowVendor)
        {
            EnterOverflowMode();
            return;
        }

        Clear();
        buyMode = true;
        sellMode = false;
        buyBackMode = false;
        overflowMode = false;
        // Set after Clear, which resets the label to Action and disables the button until an item
        // is picked in ShowInfo.
        actionButtonText.text = "Buy";
        StartCoroutine(PopulateItems());
    }

    public void EnterOverflowMode()
    {
        Clear();
        overflowMode = true;
        buyMode = false;
        sellMode = false;
        buyBackMode = false;
        actionButtonText.text = "Buy";
        StartCoroutine(PopulateItems());
    }

    public void EnterSellMode()
    {
        Clear();
        sellMode = true;
        buyMode = false;
        buyBackMode = false;
        overflowMode = false;
        actionButtonText.text = "Sell";
        StartCoroutine(PopulateItems());
    }

    public void EnterBuyBackMode()
    {
        Clear();
        buyBackMode = true;
        buyMode = false;
        sellMode = false;
        overflowMode = false;
        actionButtonText.text = "Buy Back";

        // Unlike the other modes this one does not call PopulateItems; the list is left empty and
        // a new buy-back list is requested.
        if (buyBackInventory != null)
        {
            buyBackInventory.Clear();
        }

        GetBuyBackInventoryFromServer();
    }

    /// <summary>
    /// Empties the list and the detail pane and disables the action button. Unity defers Destroy to
    /// the end of the frame, so the old rows remain children until then.
    /// </summary>
    private void Clear()
    {
        foreach (Transform transform in scrollContent.transform)
        {
            Destroy(transform.gameObject);
        }

        itemName.text = "";
        itemLevel.text = "";
        itemRarity.text = "";
        itemSubtype.text = "";
        itemValue.text = "";
        sellBuyLabel.text = "";
        sellBuyAmount.text = "";
        itemModel.sprite = noItemSelectedSprite;
        itemDescription.text = "";
        actionButtonText.text = "Action";
        actionButton.interactable = false;
        statsText1.text = "";
        statsText2.text = "";
    }

    /// <summary>
    /// Coroutine that adds a row for each entry of the current mode's source that passes the
    /// filter, then waits one frame. Every branch uses the same rule: typeFilter 0 keeps all;
    /// otherwise subFilter 0 matches on type alone; otherwise type and subtype must both match.
    /// Example: typeFilter 3 with subFilter 0 keeps only items whose itemTypeID is 3.
    /// </summary>
    private IEnumerator PopulateItems()
    {
        // Without a hero, or while a fill is already running, only the scroll reset and the flag
        // clear at the end run.
        if (Hero.current && !populating)
        {
            itemsScroll.normalizedPosition = new Vector2(0, 1);
            populating = true;

            // Vendor stock is turned into new Item objects on every fill, so rows from different
            // fills never share an Item.
            if (buyMode)
            {
                if (vendorInventory != null)
                {
                    foreach (KeyValuePair<string, object> entry in vendorInventory)
                    {
                        Dictionary<string, object> dict = (Dictionary<string, object>)entry.Value;
                        Item i = new Item();
                        i.PopulateFromDictionary(dict);
                        if (typeFilter == 0)
                        {
                            AddItem(i);
                        }
                        else if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                AddItem(i);
                            }
                        }
                        else if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                        {
                            AddItem(i);
                        }
                    }
                }
            }
            else if (overflowMode)
            {
                // Overflow items come from a copy of the hero's inventory, limited to active items
                // in slots 2001 through 3000.
                foreach (Item i in Hero.current.GetInventoryCopy())
                {
                    if (i.slot >= 2001 && i.slot < 3001 && i.active)
                    {
                        if (typeFilter == 0)
                        {
                            AddItem(i);
                        }
                        else if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                AddItem(i);
                            }
                        }
                        else if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                        {
                            AddItem(i);
                        }
                    }
                }
            }
            else if (sellMode)
            {
                // Sellable items are active items in slots 1001 through 2000 of the hero's
                // inventory copy.
                foreach (Item i in Hero.current.GetInventoryCopy())
                {
                    if (i.slot >= 1001 && i.slot < 2001 && i.active)
                    {
                        if (typeFilter == 0)
                        {
                            AddItem(i);
                        }
                        else if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                AddItem(i);
                            }
                        }
                        else if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                        {
                            AddItem(i);
                        }
                    }
                }
            }
            else if (buyBackMode)
            {
                // A null buyBackInventory lists nothing, as does one emptied by OnEnable or
                // EnterBuyBackMode.
                if (buyBackInventory != null)
                {
                    foreach (KeyValuePair<string, object> entry in buyBackInventory)
                    {
                        Dictionary<string, object> dict = (Dictionary<string, object>)entry.Value;
                        Item i = new Item();
                        i.PopulateFromDictionary(dict);
                        if (typeFilter == 0)
                        {
                            AddItem(i);
                        }
                        else if (subFilter == 0)
                        {
                            if (i.itemTypeID == typeFilter)
                            {
                                AddItem(i);
                            }
                        }
                        else if (i.itemTypeID == typeFilter && i.itemSubtypeID == subFilter)
                        {
                            AddItem(i);
                        }
                    }
                }
            }

            // Moves the content rect so its world y equals half its height and its z is 0; the
            // scroll is then set to the top again after the one-frame wait.
            RectTransform contentRectTransform = scrollContent.gameObject.GetComponent<RectTransform>();
            contentRectTransform.position = new Vector3(contentRectTransform.position.x, contentRectTransform.sizeDelta.y / 2);

            yield return null;
        }

        itemsScroll.normalizedPosition = new Vector2(0, 1);
        populating = false;
    }

    /// <summary>
    /// Instantiates a row and parents it without keeping world position, so the content's layout
    /// places it. Its info button opens this item in ShowInfo. The price line shows cost in buy
    /// mode and value in buy-back; sell and overflow both fall to the last branch and show plain
    /// value.
    /// </summary>
    private void AddItem(Item i)
    {
        GameObject itemObj = Instantiate(intemPanel);
        itemObj.transform.SetParent(scrollContent.transform, false);
        ItemEntryUIScript itemScript = itemObj.GetComponent<ItemEntryUIScript>();
        itemScript.showEquip = false;
        itemScript.showVendorText = true;
        itemScript.item = i;
        itemScript.Setup();
        itemScript.infoButton.onClick.AddListener(() => ShowInfo(i));

        if (buyMode)
        {
            itemScript.vendorText.text = "Cost: " + i.cost.ToString() + " gold";
        }
        else if (buyBackMode)
        {
            itemScript.vendorText.text = "Buy Back Cost: " + i.value.ToString() + " gold";
        }
        else
        {
            itemScript.vendorText.text = "Value: " + i.value.ToString() + " gold";
        }
    }

    public void ShowInfo(Item i)
    {
        Debug.Log("Info for item " + i.name);
        
        itemName.text = i.name;
        itemLevel.text = "Level " + i.level;
        itemRarity.text = i.rarity;

        // Subtype ID 1 shows the item's type name in place of its subtype name.
        if (i.itemSubtypeID == 1)
        {
            itemSubtype.text = i.itemType;
        }
        else
        {
            itemSubtype.text = i.itemSubType;
        }
        
        itemValue.text = "Value: " + i.value.ToString() + " gold";

        // Icon path is the model directory, the model ID as a folder, then the ID followed by
        // Icon: model 42 gives <dir>/42/42Icon. Resources.Load returns null when nothing is at
        // that path, leaving the image without a sprite.
        string path = Item.GetModelDirectory(i) + "/" + i.modelID.ToString() + "/" + i.modelID.ToString() + "Icon";
        itemModel.sprite = Resources.Load<Sprite>(path);

        itemDescription.text = i.description;

        if (buyMode)
        {
            actionButtonText.text = "Buy";
            // Listeners are removed before each add, so a click acts only on the last item shown;
            // otherwise every ShowInfo call would stack another request onto one click.
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(() => Buy(i));
            actionButton.interactable = true;
            sellBuyLabel.text = "Cost to buy:";
            sellBuyAmount.text = i.cost.ToString();
        }
        else if (overflowMode)
        {
            actionButtonText.text = "Buy";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(() => BuyOverflow(i));
            actionButton.interactable = true;
            sellBuyLabel.text = "Cost to buy:";
            // Price is value times _overflowMarkup: value 12 shows 60 here, while the list row for
            // the same item shows 12.
            sellBuyAmount.text = (i.value * _overflowMarkup).ToString();
        }
        else if (sellMode)
        {
            actionButtonText.text = "Sell";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(() => Sell(i));
            actionButton.interactable = true;
            sellBuyLabel.text = "Sell for:";
            sellBuyAmount.text = i.value.ToString();
        }
        else if (buyBackMode)
        {
            actionButtonText.text = "Buy Back";
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(() => BuyBack(i));
            actionButton.interactable = true;
            sellBuyLabel.text = "Cost to buy back:";
            sellBuyAmount.text = i.value.ToString();
        }

        // GetStats(5) must return at least two strings; the first two fill the two stat columns.
        string[] stats = i.GetStats(5);
        statsText1.text = stats[0];
        statsText2.text = stats[1];

        // Started on this component, so the coroutine stops if this object is deactivated before
        // it finishes.
        StartCoroutine(Zone.FreeAssets());
    }

    /// <summary>
    /// Buy, BuyOverflow, Sell and BuyBack each send their request through Hero.current with the
    /// vendor's npcServerTypeID and play the coin clip at once, without waiting for any reply.
    /// </summary>
    public void Buy(Item i)
    {
        Debug.Log("Store->Buy Item: " + i.name + " for " + i.cost.ToString() + " gold.");
        Hero.current.SendBuy(i, npcServerTypeID);
        audioSource.clip = coins;
        audioSource.Play();
    }

    public void BuyOverflow(Item i)
    {
        Debug.Log("Store->BuyOverflow Item: " + i.name + " for " + (i.value * _overflowMarkup).ToString() + " gold.");
        Hero.current.SendBuyOverflow(i, npcServerTypeID);
        audioSource.clip = coins;
        audioSource.Play();
    }

    public void Sell(Item i)
    {
        Debug.Log("Store->Sell Item: " + i.name + " for " + i.value.ToString() + " gold.");
        Hero.current.SendSell(i, npcServerTypeID);
        audioSource.clip = coins;
        audioSource.Play();
    }

    public void BuyBack(Item i)
    {
        Debug.Log("Store->Buy Back Item: " + i.name + " for " + i.value.ToString() + " gold.");
        Hero.current.SendBuyBack(i, npcServerTypeID);
        audioSource.clip = coins;
        audioSource.Play();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Rebuilt every frame, so the gold and SD counts follow any change, whatever its source.
        currencyText.text = "Gold: " + Hero.current.gold + "\nSD: " + Hero.current.sandDollars;

        GetDistanceToGameObject gdtgo = new GetDistanceToGameObject(vendor, Hero.current.gameObject);
        float distance = gdtgo.GetDistance();

        // Example: at 10.5 units the store closes; at exactly 10 it stays open.
        if (distance > _hideDistance)
        {
            UI.current.HideStorePanel();
        }

        ShowHideCloseControllerIcon();
    }

    /// <summary>
    /// Shows the close-button glyph only while a gamepad is attached, choosing psOSprite or
    /// xboxBSprite from UI.current.isDSController.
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

    /// <summary>
    /// Sends a JSON object with command gvi and this vendor's ID as a single line. A failed write
    /// is logged and swallowed, so the store stays open with its current list.
    /// </summary>
    public void GetInventoryFromServer()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "gvi");
        dict.Add("vendorID", npcServerTypeID);

        string serialized = Json.Serialize(dict);

        Debug.Log("Get Vendor Inventory command: " + serialized);

        try
        {
            CommandComm.WriteLine(serialized);
        }
        catch (System.Exception e)
        {
            Debug.Log("VendorScript->RequestStoreInventory Exception: " + e);
        }
    }

    /// <summary>
    /// Same shape as GetInventoryFromServer with command gbbi; the log text in the catch is the
    /// same as there.
    /// </summary>
    public void GetBuyBackInventoryFromServer()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "gbbi");
        dict.Add("vendorID", npcServerTypeID);

        string serialized = Json.Serialize(dict);

        Debug.Log("Get Buy Back Inventory command: " + serialized);

        try
        {
            CommandComm.WriteLine(serialized);
        }
        catch (System.Exception e)
        {
            Debug.Log("VendorScript->RequestStoreInventory Exception: " + e);
        }
    }

    /// <summary>
    /// Sell and overflow rebuild from the hero's inventory; buy-back empties its data and requests
    /// it again. Buy mode has no branch here, so nothing is redrawn in it.
    /// </summary>
    public void UpdateInventory()
    {
        if (sellMode)
        {
            EnterSellMode();
        }
        else if (buyBackMode)
        {
            buyBackInventory.Clear();
            GetBuyBackInventoryFromServer();
        }
        else if (overflowMode)
        {
            EnterOverflowMode();
        }
    }

    /// <summary>
    /// Redraws the current mode from data already held, without contacting the server.
    /// </summary>
    public void RefreshView()
    {
        Clear();
        StartCoroutine(PopulateItems());
    }

    /// <summary>
    /// Only a toggle turning on triggers a redraw, so the off event from the toggle being left does
    /// nothing. The first toggle found on, in the order All, Armor, Weapons, Consumables,
    /// Materials, sets the filter, and subFilter is always reset to 0. If none of the five is on,
    /// the old filter is kept but the list is still rebuilt.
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
