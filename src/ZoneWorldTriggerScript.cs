/*
 * A 2D collider that fires zone trigger triggerID when a matching inhabitant enters. It passes the
 * id to ZoneManager.current, which calls Trigger on its zoneScript.
 */
using UnityEngine;

public class ZoneWorldTriggerScript : MonoBehaviour
{
  
    public bool triggerforHero = false;
    public bool triggerForPlayers = false;
    public bool triggerForNPCs = false;
    public bool triggerForEnemies = false;

    public int triggerID;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D selected)
    {
        Debug.Log("ZoneWorldTriggerScript: trigger " + triggerID + " triggered");
        
        // Colliders whose object has no Inhabitant component are ignored.
        Inhabitant triggerActivator = selected?.gameObject?.GetComponent<Inhabitant>();

        if (triggerActivator != null)
        {
            Debug.Log("Triggered by: " + triggerActivator.inhabitantName);
            Debug.Log(triggerActivator.inhabitantName + " is player: " + triggerActivator.isHero);
            Debug.Log("Trigger for players? " + triggerforHero);

            Filter(triggerActivator);
        }

    }

    /// <summary>
    /// Checks the hero, player, NPC and enemy flags in that order and fires at most once per entry,
    /// even if the inhabitant matches several enabled flags.
    /// </summary>
    private void Filter(Inhabitant inh)
    {
        if (triggerforHero && inh.isHero)
        {
            Trigger(inh);

        }
        else if (triggerForPlayers && inh.isPlayer)
        {
            Trigger(inh);
        }
        else if (triggerForNPCs && inh.isNPC)
        {
            Trigger(inh);
        }
        else if (triggerForEnemies && inh.isEnemy)
        {
            Trigger(inh);
        }
    }

    private void Trigger(Inhabitant inh)
    {
        Debug.Log("ZoneWorldTriggerScript.Trigger: " + inh.inhabitantName + " triggered zone trigger " + triggerID);
        ZoneManager.current.ZoneSpecificTrigger(triggerID);
        
    }
    
}
