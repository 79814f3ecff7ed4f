using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for the zone scripts. ZoneManager routes triggers here, and subclasses override only
/// the hooks they use.
/// </summary>
public class Zone : MonoBehaviour
{
    public static Zone current;
    public int zoneID;
    public int instancedZoneID;
    public bool instanced;
    public bool leveled;
    public bool muteSpellSounds;
    
    public AudioSource zoneMusic;
    public bool muteZoneMusicDuringIntro;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// Subclasses should use switch/case to call zone-specific methods for any given triggerID
    public virtual void Trigger(int triggerID)
    {
        
    }

    public virtual void TriggerPreviouslyCompletedQuestTriggers()
    {
        
    }

    public virtual void TriggerPreviouslyCompletedTreasureTriggers()
    {
        
    }

    /// <summary>
    /// UnloadUnusedAssets runs asynchronously. This coroutine waits one frame after starting it,
    /// not until it finishes.
    /// </summary>
    public static IEnumerator FreeAssets()
    {
        Resources.UnloadUnusedAssets();
        yield return null;
    }
    
    public void FreeZoneAssets()
    {
        StartCoroutine(FreeAssets());
    }
}
