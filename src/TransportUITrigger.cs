/*
 * Opens a travel prompt when the hero's collider enters this 2D trigger. When instance and
 * leveledInstance are both true, a party leader, or a hero whose leader ID reads 0, goes to the
 * instance manager, and any other party member gets a join prompt. Every other trigger shows the
 * plain transport prompt.
 */
using TMPro;
using UnityEngine;

public class TransportUITrigger : MonoBehaviour
{
    public int transportId;
    public string toZone;
    public bool instance;
    public bool leveledInstance;

    private void OnTriggerEnter2D(Collider2D selected)
    {
        if (selected.gameObject == Hero.current.gameObject)
        {
            if (instance && leveledInstance)
            {
                if (Party.current.GetLeaderID() == Hero.current.inhabitantID || Party.current.GetLeaderID() == 0)
                {
                    UI.current.PromptInstanceManager(transportId, toZone, this.gameObject);
                }
                else
                {
                    Debug.Log("Hero: " + Hero.current.inhabitantID);
                    Debug.Log("Party leader:" + Party.current.GetLeaderID());
                    UI.current.PromptInstancePartyMemberJoin(transportId, toZone, this.gameObject);
                }
            }
            else
            {
                UI.current.PromptTransport(transportId, toZone, this.gameObject);
            }
        }
    }
}
