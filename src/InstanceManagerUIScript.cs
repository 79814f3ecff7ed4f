/*
 * Instance manager panel for one transport. GetSessions writes a gis request tagged with
 * transportId, and when the reply is handed to Process the three session rows are rebuilt from it.
 * Rows are matched to reply entries by session number, and rows missing from the reply stay reset
 * with Continue disabled. While the panel is enabled, player controls are disabled, and Update
 * closes the panel once the hero is more than 10 units from transport. The EnterInstanceCommand
 * values are the type numbers carried by the ei commands the rows send.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;


public class InstanceManagerUIScript : MonoBehaviour
{
    public static InstanceManagerUIScript current;
    public GameObject session1;
    public GameObject session2;
    public GameObject session3;
    /// <summary>
    /// Filled from session1 to session3 in ProcessSessions, so index n - 1 holds the row for
    /// session n.
    /// </summary>
    public GameObject[] sessionManagers = new GameObject[3];
    public Text titleText;
    public int transportId;
    public GameObject transport; // The transport for which this Instance Manger is displayed.
    /// <summary>
    /// Distance beyond which Update closes the panel.
    /// </summary>
    private const float _hideDistance = 10f;
    /// <summary>
    /// Sent as the int "type" of the ei command that enters an instance.
    /// </summary>
    public enum EnterInstanceCommand
    {
        /// <summary>
        /// Underlying values follow declaration order (New 0, ExistingAsLeader 1, ExistingFromParty
        /// 2), so reordering the members changes the numbers sent.
        /// </summary>
        New,
        ExistingAsLeader,
        ExistingFromParty
    }

    void Awake()
    {
        current = this;
    }

    void OnEnable()
    {
        UI.current.controls.Player.Disable();
    }

    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    public void SetTitleText(string instanceName)
    {
        titleText.text = "Instance Manger: " + instanceName;
    }

    /// <summary>
    /// A fresh distance is measured every frame, so transport and Hero.current must both be set
    /// while the panel is open.
    /// </summary>
    private void Update()
    {
        GetDistanceToGameObject distanceScript = new GetDistanceToGameObject(transport, Hero.current.gameObject);

        if (distanceScript.GetDistance() > _hideDistance)
        {
            UI.current.CancelInstanceManager();
        }

    }


    public void GetSessions()
    {
        StartCoroutine(Get());
    }

    /// <summary>
    /// Copies transportId into every row first, so their later ei commands name the same transport
    /// as this request. The whole body runs on the first step, and the single yield only ends the
    /// coroutine.
    /// </summary>
    IEnumerator Get()
    {
        session1.GetComponent<InstanceManagerSessionUIScript>().transportId = transportId;
        session2.GetComponent<InstanceManagerSessionUIScript>().transportId = transportId;
        session3.GetComponent<InstanceManagerSessionUIScript>().transportId = transportId;

        string serializedArray;
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "gis");
        commandDict.Add("transportId", transportId);

        serializedArray = Json.Serialize(commandDict);
        Debug.Log("Sending get sessions gis command.");
        try
        {
            CommandComm.WriteLine(serializedArray);
        }
        catch (System.Exception e)
        {
            Debug.Log("InstanceManagerUI->GetSessions Exception: " + e);
        }

        yield return null;
    }

    public void Process(Dictionary<string, object> entries)
    {
        StartCoroutine(ProcessSessions(entries));
    }

    /// <summary>
    /// Rows are renumbered and reset before the reply is read, so nothing from an earlier reply
    /// survives.
    /// </summary>
    IEnumerator ProcessSessions(Dictionary<string, object> entries)
    {
        sessionManagers[0] = session1;
        sessionManagers[1] = session2;
        sessionManagers[2] = session3;
        session1.GetComponent<InstanceManagerSessionUIScript>().session = 1;
        session1.GetComponent<InstanceManagerSessionUIScript>().Reset();
        session2.GetComponent<InstanceManagerSessionUIScript>().session = 2;
        session2.GetComponent<InstanceManagerSessionUIScript>().Reset();
        session3.GetComponent<InstanceManagerSessionUIScript>().session = 3;
        session3.GetComponent<InstanceManagerSessionUIScript>().Reset();

        // Each key is a zone id in string form. Its value holds s (session number), i (instanced
        // zone), e (expiry string) and d (difficulty). MiniJSON gives integers as long, hence the
        // double casts. For example, key "42" with s 2, i 7 and d 1 fills row 2 with zoneID 42,
        // instancedZone 7 and a Solo label, and enables its Continue button.
        foreach (KeyValuePair<string, object> entry in entries)
        {
            Dictionary<string, object> session = (Dictionary<string, object>)entry.Value;
            int session_num = (int)(long)session["s"];

            // Entries with a session number of 0 or below are skipped and leave no row filled.
            if (session_num > 0)
            {
                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().instancedZone = (int)(long)session["i"];
                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().zoneID = int.Parse(entry.Key);
                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().expires = System.DateTime.Parse((string)session["e"]);

                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().difficutly = (int)(long)session["d"];
                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().SetText();
                sessionManagers[session_num - 1].GetComponent<InstanceManagerSessionUIScript>().continueButton.interactable = true;

            }
        }

        // Focus goes to session 1's Continue when that row holds a live session, and otherwise to
        // its Start New.
        if (sessionManagers[0].GetComponent<InstanceManagerSessionUIScript>().continueButton.interactable)
        {
            Debug.Log("InstanceManagerUIScript session 1 selecting continue button");
            sessionManagers[0].GetComponent<InstanceManagerSessionUIScript>().continueButton.Select();
        }
        else
        {
            Debug.Log("InstanceManagerUIScript session 1 selecting start new button");
            sessionManagers[0].GetComponent<InstanceManagerSessionUIScript>().startNewButton.Select();
        }

        yield return null;
    }



}
