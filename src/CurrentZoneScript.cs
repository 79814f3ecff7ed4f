/*
 * Drives the zone-info panel. While the panel is enabled, the player action map is blocked and the
 * title and description come from Hero.current. The panel keeps one instantiated goal panel for
 * each entry of Hero.current.zoneGoals, all held in goalPanels. OnEnable destroys the old panels
 * and rebuilds them through PopulateGoals. After that, Update calls UpdateGoals every frame to
 * refresh completion text and append panels for new goals, and also keeps the leave-party button
 * and the gamepad close icon current. Exit and ExitParty send a JSON command over CommandComm, but
 * only for zone ids above 10000.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Net.Sockets;
using MiniJSON;
using TMPro;
using UnityEngine.InputSystem;

public class CurrentZoneScript : MonoBehaviour
{

    public GameObject goalParent;
    public float timeSinceUpdate;
    public GameObject zoneGoal;
    public Text title;
    public Text description;
    public Button exitButton;
    public Button exitPartyButton;
    public Text goalsLabel;


    public Image controllerCloseImage;


    private Dictionary<string, object> commandDict;
    public int instanceId;

    void OnEnable()
    {
        // Player input stays off for as long as the panel is open, and OnDisable turns it back on,
        // so these two calls must stay paired.
        UI.current.controls.Player.Disable();

        // Initial focus for gamepad navigation is set only when at least one gamepad is connected.
        if (Gamepad.all.Count > 0)
        {
            exitButton.Select();
        }

        title.text = Hero.current.zoneName;
        description.text = Hero.current.zoneDescription;

        // Old panels are destroyed before the rebuild so that reopening the panel does not
        // duplicate goals. Unity's Destroy takes effect at the end of the frame, while the list
        // itself is emptied at once below.
        lock (_goalPanelLock)
        {
            foreach (GameObject obj in goalPanels)
            {
                Destroy(obj);

            }
        }

        goalPanels.Clear();

        PopulateGoals();

        // The exit buttons and the "Instance Goals" label appear only when the current zone is
        // both instanced and leveled; every other zone hides both buttons and shows "Zone Goals".
        if (ZoneManager.current.zoneScript.instanced && ZoneManager.current.zoneScript.leveled)
        {
            exitButton.gameObject.SetActive(true);
            exitPartyButton.gameObject.SetActive(true);
            goalsLabel.text = "Instance Goals";
        }
        else
        {
            exitButton.gameObject.SetActive(false);
            exitPartyButton.gameObject.SetActive(false);
            goalsLabel.text = "Zone Goals";
        }
    }

    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    /// <summary>
    /// Builds one panel per goal. Each key must parse as an int, or int.Parse throws. Each value
    /// must be a dictionary holding a string under "n" for the title, a string under "d" for the
    /// description and a bool under "c" for completion; a missing key or another type throws.
    /// </summary>
    public void PopulateGoals()
    {
        foreach (KeyValuePair<string, object> kp in Hero.current.zoneGoals)
        {

            Dictionary<string, object> di = (Dictionary<string, object>)kp.Value;

            GameObject go = Instantiate(zoneGoal);
            go.transform.SetParent(goalParent.transform, false);

            ZoneGoalScript gs = go.GetComponent<ZoneGoalScript>();
            gs.id = int.Parse(kp.Key);
            gs.title.text = (string)di["n"];
            gs.description.text = (string)di["d"];
            if ((bool)di["c"])
            {
                gs.status.text = "Status: Complete";
            }
            else
            {
                gs.status.text = "Status: In Progress";
            }

            // Runs once per goal. With no goals, the leave-party button is left for Update to set.
            CheckPartyLeaderButtons();

            goalPanels.Add(go);
        }
    } //End of PopulateGoals()

    /// <summary>
    /// Called every frame from Update. For each goal it scans goalPanels by id, so the cost grows
    /// with goals times panels. Only the status text is rewritten on an existing panel. A goal with
    /// no panel gets a new one built the same way as in PopulateGoals. Panels are never removed
    /// here; only OnEnable clears them.
    /// </summary>
    public void UpdateGoals()
    {
        foreach (KeyValuePair<string, object> kp in Hero.current.zoneGoals)
        {

            Dictionary<string, object> di = (Dictionary<string, object>)kp.Value;
            bool exists = false;

            foreach (GameObject go in goalPanels)
            {
                ZoneGoalScript gs = go.GetComponent<ZoneGoalScript>();
                // The key is re-parsed for every panel compared. For example, key "3" matches the
                // panel whose id was set to 3.
                if (gs.id == int.Parse(kp.Key))
                {
                    if ((bool)di["c"])
                    {
                        gs.status.text = "Status: Complete";
                    }
                    else
                    {
                        gs.status.text = "Status: In Progress";
                    }
                    exists = true;
                    break;
                }
            }
            if (!exists) //Add a new goal if it wasn't found
            {
                GameObject go = Instantiate(zoneGoal);
                go.transform.SetParent(goalParent.transform, false);

                ZoneGoalScript gs = go.GetComponent<ZoneGoalScript>();
                gs.id = int.Parse(kp.Key);
                gs.title.text = (string)di["n"];
                gs.description.text = (string)di["d"];
                if ((bool)di["c"])
                {
                    gs.status.text = "Status: Complete";
                }
                else
                {
                    gs.status.text = "Status: In Progress";
                }

                goalPanels.Add(go);
            }
        }

    }

    /// <summary>
    /// Only the party leader, matched by inhabitant id, can press the leave-party button. ExitParty
    /// repeats the same check before sending.
    /// </summary>
    public void CheckPartyLeaderButtons()
    {
        if (Party.current.GetLeaderID() == Hero.current.inhabitantID)
        {
            exitPartyButton.interactable = true;
        }
        else
        {
            exitPartyButton.interactable = false;
        }
    }

    void Update()
    {

        UpdateGoals();
        CheckPartyLeaderButtons();
        ShowHideCloseControllerIcon();
    }

    private void ShowHideCloseControllerIcon()
    {
        // The close hint is shown only with a gamepad attached. It uses psOSprite when
        // UI.current.isDSController is set and xboxBSprite otherwise.
        if(Gamepad.all.Count > 0)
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

    public void Exit()
    {
        // For zone ids of 10000 or below this does nothing. A write failure is logged and
        // otherwise ignored.
        if (Hero.current.zoneId > 10000)
        {
            Dictionary<string, object> cmd = new Dictionary<string, object>();
            cmd.Add("command", "xi");
            String command = Json.Serialize(cmd);

            try
            {
                CommandComm.WriteLine(command);

            }
            catch (Exception e)
            {
                Debug.Log("CurrentZoneScript->Exit Exception: " + e);
            }
        }
    }

    public void ExitParty()
    {
        // Requires both party leadership and a zone id above 10000, so the call is guarded here as
        // well as by the button's interactable state.
        if (Party.current.GetLeaderID() == Hero.current.inhabitantID && Hero.current.zoneId > 10000)
        {
            Dictionary<string, object> cmd = new Dictionary<string, object>();
            cmd.Add("command", "xip");
            String command = Json.Serialize(cmd);

            try
            {
                CommandComm.WriteLine(command);

            }
            catch (Exception e)
            {
                Debug.Log("CurrentZoneScript->Exit Party Exception: " + e);
            }
        }
    }

    public bool ready = true;

    private readonly object _goalPanelLock = new object();
    public float checkInterval = 2.0f;
    /// <summary>
    /// Panels created by PopulateGoals and UpdateGoals; the list is emptied and rebuilt on each
    /// OnEnable.
    /// </summary>
    public List<GameObject> goalPanels = new List<GameObject>();

} //End of CurrentZoneScript class
