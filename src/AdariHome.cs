using UnityEngine;
using UnityEngine.EventSystems;

public class AdariHome : Zone
{
    public const int _zoneID = 2;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Enabling this zone makes it Zone.current, replacing the previous zone.
    /// </summary>
    private void OnEnable()
    {
        Zone.current = this;
    }
}
