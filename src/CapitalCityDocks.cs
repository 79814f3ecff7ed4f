/*
 * Zone for the capital city docks. Starting or enabling it makes it the active zone, and its
 * Trigger passes one quest trigger on to the server under this zone's ID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CapitalCityDocks : Zone
{
    /// <summary>
    /// The only ID that Trigger acts on; any other ID does nothing.
    /// </summary>
    const int _triggerAdariSailToWindwardIslandNextQuestGoal = 1;

    public const int _zoneID = 9;

    public Ship glenda;

    // Start is called before the first frame update
    void Start()
    {
        Zone.current = this;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        Zone.current = this;
    }

    public override void TriggerPreviouslyCompletedQuestTriggers()
    {
        foreach(Quest quest in Hero.current.quests)
        {
        }
    }

    public override void Trigger(int triggerID)
    {
        if(triggerID == _triggerAdariSailToWindwardIslandNextQuestGoal)
        {
            Debug.Log("CapitalCityDocks.Trigger: Capital city docks sendign trigger 1 to server");
            // Sends zone 9 with trigger 1 to the server through the current hero.
            Hero.current.SendZoneTrigger(_zoneID, _triggerAdariSailToWindwardIslandNextQuestGoal);

        }
    }
}
