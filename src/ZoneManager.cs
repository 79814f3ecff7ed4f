using System;
using System.Collections.Generic;
using System.Dynamic;
using UnityEngine;

public class ZoneManager : MonoBehaviour
{
    public static ZoneManager current;
    public Zone zoneScript;


    void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each entry's key is a zone ID as text and its value is a trigger ID boxed as long. Only the
    /// last entry counts. An empty dictionary leaves both IDs at 0, so nothing fires. A non-numeric
    /// key makes Int32.Parse throw FormatException.
    /// </summary>
    public void ZoneTriggerFromDict(Dictionary<string, object> triggerDict)
    {
        int receivedZoneId = 0;
        int receivedTriggerId = 0;
        
        foreach (KeyValuePair<string, object> kvp in triggerDict)
        {
            receivedZoneId = Int32.Parse(kvp.Key);
            receivedTriggerId = (int)((long)kvp.Value);
        }
        
        Debug.Log("Processing zone trigger for zone ID: " + receivedZoneId + " trigger ID: " + receivedTriggerId);
        
        //Instanced zones may or may not have more than one instance id (the essense of being instanced. Some things are normal, but others are specific to the player(s) in that instance.
        if (zoneScript.instanced && receivedZoneId == zoneScript.instancedZoneID)
        {
            // Trigger IDs of 0 or below are ignored.
            if (receivedTriggerId > 0)
            {
                ZoneSpecificTrigger(receivedTriggerId);
            }
            
        }
        
        else if (receivedZoneId == zoneScript.zoneID)
        {
            if (receivedTriggerId > 0)
            {
                ZoneSpecificTrigger(receivedTriggerId);
            }
        }
        
    }

    public void ZoneSpecificTrigger(int triggerID)
    {
        zoneScript.Trigger(triggerID);
    }

    /// <summary>
    /// Keys are only logged. Every value is fired on the current zone script, whatever zone it was
    /// stored for.
    /// </summary>
    public void TriggerPreviouslyTriggeredZoneTriggers(Dictionary<string, object> zoneTriggers)
    {
        foreach (KeyValuePair<string, object> kvp in zoneTriggers)
        {
            Debug.Log("ZoneManager->TriggerPreviouslyTriggeredZoneTriggers: Triggering zone trigger " + kvp.Key);
            ZoneSpecificTrigger((int)((long)kvp.Value));
        }
        
    }

    public void TriggerPreviouslyCompletedQuestTriggers()
    {
        zoneScript.TriggerPreviouslyCompletedQuestTriggers();
        
    }
    
    
}
