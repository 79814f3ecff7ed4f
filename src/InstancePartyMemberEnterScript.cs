/*
 * Prompt shown to a party member at a transport while the party leader is expected to enter an
 * instance. When checkUpdates is set, FixedUpdate writes a cpli status request roughly every
 * checkInterval seconds. When a reply reaches Process and names this prompt's transportId, Enter
 * is enabled, and pressing it writes an ei command of type ExistingFromParty with the leader's id.
 * Like the manager panel, it closes once the hero moves more than 10 units from transport.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;


public class InstancePartyMemberEnterScript : MonoBehaviour
{
    public static InstancePartyMemberEnterScript current;
    public Button enterButton;
    public Text description;
    public GameObject transport;
    public int transportId;
    Dictionary<string, object> commandDict;
    private string instanceName;
    private const float _hideDistance = 10f;
    /// <summary>
    /// Interval between status requests, compared against timeSinceUpdate.
    /// </summary>
    public float checkInterval = 2;
    public bool checkUpdates;
    /// <summary>
    /// Grows by 0.02 each physics step, even while checkUpdates is false.
    /// </summary>
    public float timeSinceUpdate;

    void Awake()
    {
        current = this;
    }

    void OnEnable()
    {
        // Enter stays off, on every prompt, until Process confirms the leader entered through this transport.
        enterButton.interactable = false;
    }

    /// <summary>
    /// The distance check runs only when transport is assigned, so an unset transport keeps the
    /// prompt open.
    /// </summary>
    private void Update()
    {

        if (transport)
        {
            GetDistanceToGameObject distanceScript = new GetDistanceToGameObject(transport, Hero.current.gameObject);
            if (distanceScript.GetDistance() > _hideDistance)
            {
                UI.current.CancelInstancePartyMemberJoin();
            }

        }
    }

    private void FixedUpdate()
    {
        // Adds the default fixed timestep instead of reading Time.fixedDeltaTime, so checkInterval
        // 2 means one request every 100 physics steps.
        timeSinceUpdate += 0.02f;

        // The timer keeps counting while checks are off, so turning checkUpdates on after a long
        // wait sends a request on the very next step.
        if (timeSinceUpdate >= checkInterval && checkUpdates)
        {
            Debug.Log("InstancePartyMemberJoin updating status");
            StartCoroutine(CheckPartyLeaderEntered());
            timeSinceUpdate = 0;
        }
    }

    /// <summary>
    /// Stores instanceName for the message Process writes later. The leader must be found in
    /// ActivePlayers and carry an Inhabitant component.
    /// </summary>
    public void SetText(string instanceName)
    {
        this.instanceName = instanceName;
        string description = "Waiting for Party Leader " + ActivePlayers.current.GetPlayerFromID(Party.current.GetLeaderID()).GetComponent<Inhabitant>().inhabitantName + " to enter " + instanceName + ". To enter an instance by yourself, you must leave your party.";
        this.description.text = description;

    }

    public void Enter()
    {
        Join();
    }

    public void Cancel()
    {
        UI.current.CancelInstancePartyMemberJoin();
    }

    IEnumerator CheckPartyLeaderEntered()
    {
        Dictionary<string, object> checkDict = new Dictionary<string, object>();
        checkDict.Add("command", "cpli");
        checkDict.Add("transportId", transportId);
        checkDict.Add("playerId", Hero.current.inhabitantID);
        checkDict.Add("leaderId", Party.current.GetLeaderID());


        string serializedArray = Json.Serialize(checkDict);
        try
        {
            CommandComm.WriteLine(serializedArray);


        }
        catch (System.Exception e)
        {
            Debug.Log("InstancePartyMemberEnterScript->Send Exception: " + e);
        }

        yield return null;
    }

    /// <summary>
    /// Replies naming another transport are ignored and leave Enter disabled. The zone id from z is
    /// only logged.
    /// </summary>
    public void Process(Dictionary<string, object> updateDict)
    {
        int zoneId;
        zoneId = (int)(long)updateDict["z"];
        int transport_id = (int)(long)updateDict["t"];
        if (transportId == transport_id)
        {
            enterButton.interactable = true;
            string description = "Press the 'Enter' button to join your party in " + instanceName + ". To enter an instance by yourself, you must leave your party.";
            this.description.text = description;
            Debug.Log("Zone ID to enter: " + zoneId.ToString());
        }
    }

    /// <summary>
    /// Sends transportId, the ExistingFromParty type and the leader's id under leaderId; a failed
    /// write is only logged.
    /// </summary>
    void Join()
    {
        commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "ei");
        commandDict.Add("transportId", transportId);
        commandDict.Add("type", (int)InstanceManagerUIScript.EnterInstanceCommand.ExistingFromParty);
        commandDict.Add("leaderId", Party.current.GetLeaderID());

        string serializedArray = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serializedArray);

        }
        catch (System.Exception e)
        {
            Debug.Log("InstancePartyMemberEnterScript->Join Exception: " + e);
        }
    }

}
