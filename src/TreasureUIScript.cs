/*
 * Lists the hero's treasures as buttons, unclaimed first, and shows the details of the chosen one.
 * It also sets a waypoint when that treasure is in the hero's zone. Enabling the panel blocks
 * player movement and builds the list. Disabling it destroys the buttons and restores movement, so
 * each opening rebuilds the list from the hero's current treasures. Gamepad presence decides what
 * gets selected and whether the controller close icon is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class TreasureUIScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. TreasureButtonUIScript uses it to route button presses to ShowTreasure.
    /// </summary>
    public static TreasureUIScript current;
    public GameObject treasureScrollContent;
    public Text treasureText;
    public GameObject treasureButtonPrefab;
    public Button setWaypointButton;
    public Button clearWaypointsButton;
    public Treasure activeTreasure;
    public Button closeButton;

    public Image controllerCloseImage;
    private void Awake()
    {
        current = this;
    }

    private void OnEnable()
    {
        // disable player movement controls.
        UI.current.controls.Player.Disable();
        // The close button gets focus only when a gamepad is connected, so controller navigation
        // has a starting point.
        if (Gamepad.all.Count > 0)
        {
            closeButton.Select();
        }
        Setup();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so plugging in or removing a gamepad shows or hides the icon while
        // the panel is open.
        ShowHideCloseControllerIcon();
    }
    private void OnDisable()
    {
        Clear();
        UI.current.controls.Player.Enable();
    }

    private void ShowHideCloseControllerIcon()
    {
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);
            
            // isDSController picks the PlayStation O sprite. Any other connected gamepad gets the
            // Xbox B sprite.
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
    /// Two passes over the same collection produce the order: every unclaimed treasure, then every
    /// claimed one.
    /// </summary>
    public void Setup()
    {
        foreach (Treasure treasure in Hero.current.GetTreasure())
        {
            // build the list showing the unclaimed ones first,
            if (!treasure.treasureClaimed)
                AddTreasureButton(treasure);
        }

        foreach (Treasure treasure in Hero.current.GetTreasure())
        {
            // then the claimed ones.
            if (treasure.treasureClaimed)
                AddTreasureButton(treasure);
        }

        // select the first item.
        SelectFirstItem();
    }

    private void SelectFirstItem()
    {
        bool buttonSelected = false;
        // The return leaves after the first active child that has a Button. The close button is
        // selected when no gamepad is connected or no such child exists.
        foreach (Transform child in treasureScrollContent.transform)
        {
            if (Gamepad.all.Count > 0)
            {
                if (child.gameObject.activeInHierarchy && child.gameObject.GetComponent<Button>() != null)
                {
                    child.gameObject.GetComponent<Button>().Select();
                    buttonSelected = true;
                    return;
                }
            }
        }

        if (!buttonSelected)
        {
            closeButton.Select();
        }
    }

    public void Clear()
    {
        treasureText.text = "";
        setWaypointButton.interactable = false;
        activeTreasure = null;
        foreach (Transform child in treasureScrollContent.transform)
        {
            // Destroy only takes effect at the end of the frame. Deactivating first means that
            // when Reset rebuilds the list in the same frame, SelectFirstItem skips the old
            // children through its activeInHierarchy check.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }
    public void Reset()
    {
        Clear();
        Setup();
    }

    private void AddTreasureButton(Treasure treasure)
    {
        GameObject itemButton = Instantiate(treasureButtonPrefab);
        // Passing false keeps the prefab's local layout values instead of keeping its world
        // position under the scroll content.
        itemButton.transform.SetParent(treasureScrollContent.transform, false);

        TreasureButtonUIScript treasureButtonUIScript = itemButton.GetComponent<TreasureButtonUIScript>();
        treasureButtonUIScript.treasure = treasure;
        treasureButtonUIScript.Setup();
    }

    public void ShowTreasure(Treasure treasure)
    {
        // This selection is what SetWaypoint later acts on.
        activeTreasure = treasure;
        treasureText.text = treasure.name;
        treasureText.text += "\nMap Pieces: " + treasure.mapPiecesAcquired + " / " + treasure.mapPieces;
        if (treasure.mapComplete)
        {
            treasureText.text += "\nLocation: " + ZoneTypes.GetZoneFriendly(treasure.zoneID);
        }
        else
        {
            treasureText.text += "\nLocation: Uknown";
        }

        treasureText.text += "\nDepth Dug: "+ treasure.depthDug;
        treasureText.text += "\n" + treasure.description;

        // A waypoint can only be set once the map is complete, which is also when the location is
        // shown.
        if (treasure.mapComplete)
            setWaypointButton.interactable =  true;
        else
            setWaypointButton.interactable = false;
    }

    public void SetWaypoint()
    {
        

        if (activeTreasure != null)
        {
            // A match with either the hero's zone id or the current instanced zone id counts as
            // the current zone.
            if (activeTreasure.zoneID == Hero.current.zoneId || activeTreasure.zoneID == ZoneManager.current.zoneScript.instancedZoneID) // only set waypoints for the current zone.
            {
                Hero.current.waypoint = new Waypoint(activeTreasure.x, activeTreasure.y);
                Hero.current.waypointIndicator.SetActive(true);
                UI.current.SetWaypointBeacon(activeTreasure.x, activeTreasure.y);
                Debug.Log("Waypoint set for treasure: " + activeTreasure.name + " zone id: " + activeTreasure.zoneID + " coords: " + activeTreasure.x + "," + activeTreasure.y);
            }
            else
            {
                UI.current.SlideInAlert(2, "Can't Set Waypoint", "Waypoint is located in another zone.");
            }
        }
    }
    /// <summary>
    /// Only the beacon is cleared here. Hero.current.waypoint and its indicator are left as they
    /// are.
    /// </summary>
    public void ClearWaypoints()
    {
        UI.current.ClearWaypointBeacon();
    }
}
