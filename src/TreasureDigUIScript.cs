/*
 * Runs the dig panel for one treasure, looked up by id through Populate. Each frame it closes the
 * panel if the hero moves away, and fills the cooldown bar. It enables the dig button once the
 * hero's dig cooldown has run out, and the claim button once the dig is complete but not claimed.
 * Dig and Claim only send JSON commands over CommandComm. Dig also restarts the hero's cooldown
 * locally, and UpdateDepth redraws the bar and chest icon from the treasure's current values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TreasureDigUIScript : MonoBehaviour
{
    /// <summary>
    /// Static handle to the instance that last ran Awake, so other code can reach this panel
    /// without a reference.
    /// </summary>
    public static TreasureDigUIScript current;
    public Image progresssBar; // the radial bar indicating depth.
    public Image treasureIcon; // changes from closed/opened sprites.

    public Button claimButton; // interactable when the Treasure depth has been completed.
    public Button digbutton; // every X seconds you can dig. show a timer.
    public Button closeButton;

    public Image digCooldownBar; // shows the cooldown on digs and fills up.
    public Text titleText; // Dig for the treasure of 

    public Sprite closedTreasureIcon;
    public Sprite openTreasureIcon;
    
    private Treasure treasure;

    private void Awake()
    {
        current = this;
    }
    private void Start()
    {
        digbutton.Select();
    }

    private void OnEnable()
    {
        claimButton.interactable = false;
        digbutton.Select();
        // Player movement input stays off while the panel is enabled, and OnDisable turns it back
        // on.
        UI.current.controls.Player.Disable();
    }
    private void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    private void Update()
    {
        // update the player cooldown bar.
        // update the progress bar.
        if (!Distance.CheckWithin(treasure.x, treasure.y, Hero.current, 2f)) // too far from chest.
        {
            Close();
            return;
        }


        // The bar fills as the cooldown counts down over 2 seconds: a cooldown of 0.5 gives (2 -
        // 0.5) / 2 = 0.75, and 0 gives a full bar.
        digCooldownBar.fillAmount = (2f - Hero.current.treasureDigCooldown) / 2f;
        

        if (Hero.current.treasureDigCooldown <= 0f && !treasure.digComplete)
        {
            // Acting only when the state changes keeps Select from re-focusing the button every
            // frame.
            if (!digbutton.interactable)
            {
                digbutton.interactable = true;
                digbutton.Select();
            }
        }
        else
        {
            if (digbutton.interactable)
                digbutton.interactable = false;
        }

        // are we complete and unclaimed and not interactable then make it interactable.
        if (treasure.digComplete && !treasure.treasureClaimed && !claimButton.interactable)
        {
            claimButton.interactable = true;
            claimButton.Select();
        }
    }

    /// <summary>
    /// If no treasure matches the id, the failure is logged, an alert is shown, and the panel
    /// closes.
    /// </summary>
    public void Populate(int treasureID)
    {
        treasure = Hero.current.GetTreasureByID(treasureID);
        if (treasure != null)
        {
            titleText.text = "Dig for the treasure of " + treasure.name;
            UpdateDepth();
        }
        else
        {
            Debug.Log("TreasureDigUIScript.Populate: Failed to find Treasure to match id: " + treasureID);
            UI.current.SlideInAlert(2, "ERROR", "TreasureDigUIScript failed to find Treasure to match id: " + treasureID);
            Close();
        }
    }

    
    public void Dig()
    {
        var jObject = new Dictionary<string, object>()
        {
            { "command", "tdig" },
            { "treasureID", treasure.id }
        };
        var json = MiniJSON.Json.Serialize(jObject);
        try
        {
            CommandComm.WriteLine(json);
        }
        catch (Exception e)
        {
            Debug.Log("TreasureDigUIScript.Dig Exception: " + e);
        }

        // The cooldown restarts even when the write threw, so a failed send still uses up the dig.
        Hero.current.treasureDigCooldown = Hero._treasureDigCooldownMax;
    }

    public void UpdateDepth()
    {
        // Casting to float keeps integer division from giving 0: 3 dug of depth 10 fills 0.3 of
        // the radial bar.
        progresssBar.fillAmount = (float)treasure.depthDug / (float)treasure.depth;

        if (treasure.digComplete)
        {
            treasureIcon.sprite = openTreasureIcon;
        }
        else
        {
            treasureIcon.sprite = closedTreasureIcon;
        }
    }

    /// <summary>
    /// Only the command is sent here. The claim button is re-enabled by Update whenever the
    /// treasure still reports complete and unclaimed.
    /// </summary>
    public void Claim()
    {
        var jObject = new Dictionary<string, object>()
        {
            { "command", "tclaim" },
            { "treasureID", treasure.id }
        };
        var json = MiniJSON.Json.Serialize(jObject);
        try
        {
            CommandComm.WriteLine(json);
        }
        catch (Exception e)
        {
            Debug.Log("TreasureDigUIScript.Dig Exception: " + e);
        }
    }

    /// <summary>
    /// Closing goes through UI, which owns the dig panel.
    /// </summary>
    public void Close()
    {
        UI.current.CloseTreasureDigPanel();
    }

}
