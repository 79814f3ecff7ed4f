using UnityEngine;
using UnityEngine.SceneManagement;

public class AlwaysFoundShop : Zone
{
    public const int _zoneID = 10;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        Zone.current = this;
    }

    /// <summary>
    /// Accepts any trigger ID and does nothing with it.
    /// </summary>
    public override void Trigger(int triggerID)
    {
        // nothing for now
    }
}
