/*
 * Runs the coast zone. It fades in the zone music, fills the sea with waves at start and then
 * spawns one more on a timer. It also reveals the route to Windward Bound once quest 1 is
 * completed. Quest replay on load and live triggers both go through Trigger.
 */
using System;
using UnityEngine;


public class SmugglersCoveCoast : Zone
{
   // How often you want the game to generate a wave
   [Range(0.1f, 10f)] public float timeBetweenWaves = 3f;
   
   public GameObject diveOverboardButton;
   public GameObject wavePrefab;
   public GameObject windwardBoundEntrance;
   public GameObject smuggledCargo;
   public GameObject smugglersCoveWaypointBeacon;
   public GameObject windwardBoundWaypointBeacon;
   
   public Ship Glenda;
   
   public AudioClip transitionSound;
   public float maxVolume;
   public float fade;

   public static SmugglersCoveCoast current;

   /// <summary>
   /// fadeOut takes priority over fadeIn, because Update clears fadeIn whenever fadeOut is set.
   /// </summary>
   bool fadeIn;
   bool fadeOut;

   float timeSinceLastWave;
   
   public const int _zoneID = 12;
   
   const int _triggerIntroScreen = 1;

   private const int _somewhereAroundHereQuestID = 1;
   const int _triggerShowQuickTripHomeEntrance = 2;
   private void OnEnable()
   {
      Zone.current = this;
   }

   // Start is called before the first frame update
   void Start()
   {
      fadeIn = true;
      GenerateInitalWaves();
   }

   // Update is called once per frame
   void Update()
   {
      if (fadeIn)
      {
         // Volume rises by fade per second while it is at or below maxVolume, so it can end up one
         // frame's step above maxVolume.
         if (zoneMusic.volume <= maxVolume)
         {
            zoneMusic.volume += fade * Time.deltaTime;
         }
      }
        
      if (fadeOut)
      {
         fadeIn = false;
         if (zoneMusic.volume > 0.0f)
         {
            zoneMusic.volume -= fade * Time.deltaTime;
         }
      }

      SpawnWave();
        
   }
   
   void Awake()
   {
      current = this;
   }

   void GenerateInitalWaves()
   {
      // Twenty waves are scattered over x 105 to 150 and y 135 to 165, so the sea is already
      // moving at start. Later waves enter only at x 105.
      for (int i = 0; i < 20; i++)
      {
         float randomStartY = UnityEngine.Random.Range(135f, 165f);
         float randomStartX = UnityEngine.Random.Range(105f, 150f);
   
         WaveScript spawnWave =
            Instantiate(wavePrefab, new Vector2(randomStartX, randomStartY), Quaternion.identity)
               .GetComponent<WaveScript>();
         spawnWave.direction = 2;
         spawnWave.RandomizeSpeedSlow();
         spawnWave.startMoving = true;
      }
   }

   void SpawnWave()
   {
      timeSinceLastWave += Time.deltaTime;
      
      if (timeSinceLastWave >= timeBetweenWaves)
      {
         // The timer is reset to zero rather than reduced by the interval, so any leftover time is
         // dropped. At 3 seconds and 60 fps, a wave appears about every 180 frames.
         timeSinceLastWave = 0;
         
         float randomY = UnityEngine.Random.Range(135f, 165f);
         WaveScript spawnWave =
            Instantiate(wavePrefab, new Vector2(105, randomY), Quaternion.identity).GetComponent<WaveScript>();
         spawnWave.direction = 2;
         spawnWave.RandomizeSpeedSlow();
         spawnWave.startMoving = true;
      }
   }

   public override void TriggerPreviouslyCompletedQuestTriggers()
   {
      // Replays trigger 2 when quest 1 is completed, so the revealed route is restored on a fresh
      // load.
      foreach (Quest q in Hero.current.quests)
      {
         if (q.id == _somewhereAroundHereQuestID && q.completed)
         {
            Trigger(_triggerShowQuickTripHomeEntrance);
         }
      }
   }
   
   public override void Trigger (int triggerID)
   {
      switch (triggerID)
      {
         case _triggerIntroScreen:
            UI.current.ShowIntroScreen();
            break;
         // Shows the entrance, the cargo and the Windward Bound beacon, and hides the Smugglers'
         // Cove beacon.
         case _triggerShowQuickTripHomeEntrance:
            windwardBoundEntrance.SetActive(true);
            smuggledCargo.SetActive(true);
            windwardBoundWaypointBeacon.SetActive(true);
            smugglersCoveWaypointBeacon.SetActive(false);
            break;
      }
   }
   
}
