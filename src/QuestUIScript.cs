/*
 * Runs the quest journal. Enabling the panel blocks Player input and builds one button per quest
 * in Hero.current.quests, grouped and ordered, and disabling it destroys them again. Picking a
 * quest via its button calls ShowQuest to list its goals. Picking a goal calls ShowGoal to enable
 * the waypoint button, and SetWaypoint then places a waypoint only when the goal is in the hero's
 * current zone. activeQuest and activeQuestGoal carry the selection between these calls and the
 * drop request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class QuestUIScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; quest and goal buttons reach the panel through this static.
    /// </summary>
    public static QuestUIScript current;
    public GameObject questScrollContent;
    public Text questText;
    public GameObject goalScrollContent;
    public Text goalText;
    public GameObject questButtonPrefab;
    public GameObject goalButtonPrefab;
    public Button dropQuestButton;
    public Text dropQuestButtonText;
    public Button setWaypointButton;
    public Button clearWaypointsButton;
    /// <summary>
    /// Holds the last quest passed to ShowQuest; SetWaypoint and SendDropQuestRequest both read it.
    /// </summary>
    public Quest activeQuest;
    public QuestGoal activeQuestGoal;
    public Button closeButton;
    public Image controllerCloseImage;

    void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Clear and Setup run in the same frame, which is why Clear also deactivates each old button
    /// before destroying it.
    /// </summary>
    public void Reset()
    {
        Clear();
        Setup();
    }
    /// <summary>
    /// The list is rebuilt every time the panel opens, so it always reflects the hero's current
    /// quests.
    /// </summary>
    void OnEnable()
    {
        UI.current.controls.Player.Disable();
        Setup();
    }

    // Update is called once per frame
    void Update()
    {
        ShowHideCloseControllerIcon();
    }

    /// <summary>
    /// Clearing here means a closed panel holds no quest buttons and no selection.
    /// </summary>
    void OnDisable()
    {
        Clear();
        UI.current.controls.Player.Enable();
    }
    void ShowHideCloseControllerIcon()
    {
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);
            if (UI.current.isDSController)
                controllerCloseImage.sprite = UI.current.psOSprite;
            else
                controllerCloseImage.sprite = UI.current.xboxBSprite;
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Six passes over the quest list give this order: open story (1), open event (2), open daily
    /// (3), then completed story, event and daily. Quests with any other typeID are never shown.
    /// </summary>
    public void Setup()
    {
        //show all active story quests first, this will force them to the top of the list
        foreach (Quest quest in Hero.current.quests)
        {
            if(quest.completed == false && quest.typeID == 1)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        //then show active event quests
        foreach (Quest quest in Hero.current.quests)
        {
            if (quest.completed == false && quest.typeID == 2)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        //then show all active daily quests
        foreach (Quest quest in Hero.current.quests)
        {
            if (quest.completed == false && quest.typeID == 3)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        //then show all completed story quests
        foreach (Quest quest in Hero.current.quests)
        {
            if (quest.completed == true && quest.typeID == 1)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        //then show all completed event quests
        foreach (Quest quest in Hero.current.quests)
        {
            if (quest.completed == true && quest.typeID == 2)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        //then show all completed daily quests
        foreach (Quest quest in Hero.current.quests)
        {
            if (quest.completed == true && quest.typeID == 3)
            {
                GameObject button = AddQuestButton(quest);
            }
        }

        // Selection runs after every button is added, so the first button in list order gets
        // focus.
        SelectFirstItem();
    }


    /// <summary>
    /// With a gamepad, the first active button in the quest list is selected. Without one, or with
    /// an empty list, the close button is selected instead.
    /// </summary>
    void SelectFirstItem()
    {
        bool itemSelected = false;
        foreach(Transform child in questScrollContent.transform)
        {
            // The activeInHierarchy check skips buttons that Clear has deactivated but not yet
            // destroyed within the same frame.
            if(Gamepad.all.Count > 0 && child.gameObject.activeInHierarchy && child.gameObject.GetComponent<Button>() != null)
            {
                Debug.Log("Setting selected button on " + child.gameObject.GetComponent<QuestButtonUIScript>().quest.name);
                child.gameObject.GetComponent<Button>().Select();
                itemSelected = true;
                break;
            }
        }
        if(!itemSelected)
        {
            closeButton.Select();
        }
    }
    
    /// <summary>
    /// Resets the detail texts, both buttons and activeQuest, but leaves activeQuestGoal as it was.
    /// </summary>
    public void Clear()
    {
        questText.text = "";
        goalText.text = "";
        setWaypointButton.interactable = false;
        activeQuest = null;
        dropQuestButton.interactable = false;
        foreach (Transform child in questScrollContent.transform)
        {
            // Destroy waits until the end of the frame, so deactivating first hides the old
            // buttons at once and keeps SelectFirstItem from picking one during Reset.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        foreach (Transform child in goalScrollContent.transform)
            Destroy(child.gameObject);
    }

    GameObject AddQuestButton(Quest quest)
    {
        GameObject button = Instantiate(questButtonPrefab);
        // Parenting with worldPositionStays false makes the button take the scroll content's
        // layout instead of keeping its prefab position.
        button.transform.SetParent(questScrollContent.transform, false);
        QuestButtonUIScript qScript = button.GetComponent<QuestButtonUIScript>();
        qScript.quest = quest;
        qScript.Setup();
        return button;
    }

    /// <summary>
    /// activeQuest is set before the load check, so a drop request or waypoint made while the quest
    /// is loading uses this quest.
    /// </summary>
    public void ShowQuest(Quest quest)
    {
        activeQuest = quest;
        // An unloaded quest starts a server load and returns. The description and goal list stay
        // unchanged until ShowQuest is called again once the quest has loaded.
        if(quest.loaded == false)
        {
            quest.LoadFromServer();
            return;
        }

        questText.text = quest.description;
        // The drop button is only ever turned on here, so a completed quest or a story quest leaves
        // it as it was before.
        if(!quest.completed && quest.typeID != Quest._storyQuest)
            dropQuestButton.interactable = true;
        //clear out exiting goals if not empty
        foreach (Transform child in goalScrollContent.transform)
            Destroy(child.gameObject);

        // Goal buttons are built in the order of quest.questGoals, and each one's Setup may mark
        // its goal completed.
        foreach(QuestGoal goal in quest.questGoals)
        {
            GameObject button = Instantiate(goalButtonPrefab);
            button.transform.SetParent(goalScrollContent.transform, false);
            QuestGoalButtonUIScript qScript = button.GetComponent<QuestGoalButtonUIScript>();
            qScript.goal = goal;
            qScript.Setup();
        }
    }

    public void ShowGoal(QuestGoal goal)
    {
        activeQuestGoal = goal;
        // The waypoint button stays disabled until a goal is picked; Clear disables it again.
        setWaypointButton.interactable = true;
        goalText.text = goal.description;
    }

    public void SetWaypoint()
    {
        if (activeQuestGoal != null)
        {
            // Accepts a goal whose zone matches either the hero's zone id or the current zone's
            // instanced id; any other zone only shows an alert.
            if (activeQuestGoal.waypointZoneID == Hero.current.zoneId || activeQuestGoal.waypointZoneID == ZoneManager.current.zoneScript.instancedZoneID)
            {
                Hero.current.waypoint = new Waypoint(activeQuestGoal.waypointX, activeQuestGoal.waypointY);
                // The waypoint is tagged with both the quest id and the goal id, taken from the
                // current selection.
                Hero.current.waypoint.questID = activeQuest.id;
                Hero.current.waypoint.goalID = activeQuestGoal.id;
                Hero.current.waypointIndicator.SetActive(true);
                UI.current.SetWaypointBeacon(activeQuestGoal.waypointX, activeQuestGoal.waypointY);
                Debug.Log("Waypoint set for quest goal: " + activeQuestGoal.name + " zone id: " + activeQuestGoal.waypointZoneID + " coords: " + activeQuestGoal.waypointX + "," + activeQuestGoal.waypointY);
            }
            else
            {
                UI.current.SlideInAlert(2, "Can't Set Waypoint", "Waypoint is located in another zone.");
            }
        }
    }

    public void ClearWaypoints()
    {
        UI.current.ClearWaypointBeacon();
    }

    public void SendDropQuestRequest()
    {
        // The request is sent for any selected quest that is not completed; whether it is a story
        // quest is not checked here, only through the drop button's state.
        if(activeQuest != null && !activeQuest.completed)
        {
            var data = new Dictionary<string, object>();
            // The request body looks like {"command":"dquest","questID":<id>}; a failed write is
            // only logged, and the panel is not changed.
            data.Add("command", "dquest");
            data.Add("questID", activeQuest.id);
            string jsonString = MiniJSON.Json.Serialize(data);
            try
            {
                CommandComm.WriteLine(jsonString);
            }
            catch (System.Exception e)
            {
                Debug.Log("QuestUIScript->SendDropQuestRequest: Exception: " + e);
            }
        }
    }
}
