/*
 * Displays one inventory item as a list entry and runs its action. Setup must run after item is
 * assigned: it writes the name and info text, loads the icon, and wires the action button to Equip
 * or Consume, or hides the equip panel. Equip sends the choice to CharacterScreenUIScript when
 * that is the sender, and otherwise equips the item on the hero directly. SetSize runs every frame
 * to keep the grid cells fitted to the panel width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemEntryUIScript : MonoBehaviour
{
	public Item item;

	public Image icon;
	public Text nameText;
	public Text infoText;
	public Button actionButton;
	public Text actionButtonText;
	public GameObject equipPanel;

	public Button infoButton;
	public Text infoButtonText;

    public Text vendorText;

    public GridLayoutGroup grid;

    public float itemsPerRow = 5f;

    public bool showEquip = true, showVendorText = false;

    public int slot;

    public bool chooseFunctionSet;
    public object sender;

	void Start()
	{
	}

	void OnEnable()
	{
	}

	public void Setup()
	{
        SetSize();

        // Slots 1..1000 are labelled "(Equipped)". Otherwise stackable items show a count, for
        // example "Potion - 3".
        if (item.slot > 0 && item.slot < 1001)
		{
			nameText.text = item.name + " (Equipped)";
        }
        else
        {
            if(item.stackable)
            {
                nameText.text = item.name + " - " + item.quantity;
            }
            else
            {
                nameText.text = item.name;
            }
        }

		infoText.text = item.itemSubType + "\n" + item.rarity + "\nLevel " + item.level;

        // There is no "/" between the directory and modelID here. This path is logged, and the
        // same expression is then loaded.
        string modelPath = Item.GetModelDirectory(item) + item.modelID + "/" + item.modelID + "Icon";

        Debug.Log("Loading model sprite: " + modelPath);

        icon.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(item) + item.modelID + "/" + item.modelID + "Icon");

        // Each call adds another listener, so calling Setup twice on one entry would run the
        // action twice per click. An item that is neither equipable nor of type 5 gets no
        // listener.
        if(showEquip)
        {
            if (item.equipable)
            {
                actionButton.onClick.AddListener(delegate { Equip(); });
                actionButtonText.text = "Equip";
            }
            else
            {
                if (item.itemTypeID == 5)
                {
                    actionButton.onClick.AddListener(delegate { Consume(); });
                    actionButtonText.text = "Consume";
                }
            }
        }
        else
        {
            equipPanel.SetActive(false);
        }

        if(showVendorText)
        {
            vendorText.gameObject.SetActive(true);
        }

        StartCoroutine(Zone.FreeAssets());
    }

    public void Equip()
	{
        // The exact-type comparison ignores subclasses, and a null sender throws here.
        if(sender.GetType() == typeof(CharacterScreenUIScript))
        {
            CharacterScreenUIScript.ChooseItem(this);
        }
        else
        {
            Hero.current.Equip(item);
        }
	}

    public void Consume()
    {
        Hero.current.Consume(item);
    }

    void Update()
    {
        SetSize();
    }

    public void SetSize()
    {
        //item panels fill the parent panel but aren't too wide. calculate a size for grid items based on parent panel width

        float futureSize = gameObject.GetComponent<RectTransform>().sizeDelta.x / (itemsPerRow + .1f);

        grid.cellSize = new Vector2(futureSize, grid.cellSize.y);
    }
}
