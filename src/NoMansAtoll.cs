using UnityEngine;
using UnityEngine.SceneManagement;

public class NoMansAtoll: Zone
{
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Enabling this zone makes it Zone.current, replacing the previous zone.
    /// </summary>
    private void OnEnable()
    {
        Zone.current = this;
    }

    public override void Trigger(int triggerID)
    {
        // nothing for now
    }
}
