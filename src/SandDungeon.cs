using UnityEngine;
using UnityEngine.SceneManagement;

public class SandDungeon : Zone
{
    public const int _zoneID = 3;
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

    // Update is called once per frame
    void Update()
    {

    }
}
