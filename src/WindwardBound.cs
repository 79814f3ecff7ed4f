/*
 * Runs the Windward Bound voyage zone. Waves drift across the sea on a timer, as on the coast.
 * Phase 2 starts music that fades in, and two triggers lock the hero into a scripted scene on the
 * pirate ship and then release them. Trigger acts only on ids 2, 6 and 7; any other id does
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WindwardBound : Zone
{
   // How often you want the game to generate a wave
   [Range(0.1f, 10f)] public float timeBetweenWaves = 2f;
   
   public const int _zoneID = 5; 
   
   public GameObject scopeUI;
   public GameObject diveOverboardButton;
   public GameObject captainLilandra;
   public GameObject wavePrefab;
   
   public Ship Glenda;
   public Ship pirateShip;
   public Ship pirateCannonShip;

   public NPC spyGlass;
   
   /// <summary>
   /// Fades use this source rather than the base zoneMusic, and only after StartPhase2 plays it.
   /// </summary>
   public AudioSource music;
   public AudioClip transitionSound;
   public float maxVolume;
   public float fade;

   public static WindwardBound current;
   
   bool fadeIn;
   bool fadeOut;

   float timeSinceLastWave;
   
   const int _clientStartingPhase2Trigger = 1;
   const int _serverStartingPhase2Trigger = 2;
   const int _serverShowPhase5ConvoButtonTrigger = 3;
   const int _showTransisitionTrigger = 4;
   const int _clientCompleteEndConvoTrigger = 5;
   const int _clientEnterScriptedConversationOnPirateShip = 6;
   const int _clientExitScriptedConversationOnPirateShip = 7;
   private void OnEnable()
   {
      Zone.current = this;
   }

   // Start is called before the first frame update
   void Start()
   {
      GenerateInitalWaves();
   }

   // Update is called once per frame
   void Update()
   {
      // Only StartPhase2 sets fadeIn, so nothing fades before phase 2. While it is set, volume
      // climbs by fade per second up to about maxVolume.
      if (fadeIn)
      {
         if (music.volume <= maxVolume)
         {
            music.volume += fade * Time.deltaTime;
         }
      }
        
      if (fadeOut)
      {
         fadeIn = false;
         if (music.volume > 0.0f)
         {
            music.volume -= fade * Time.deltaTime;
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
      for (int i = 0; i < 20; i++)
      {
         float randomStartY = UnityEngine.Random.Range(135f, 165f);
         float randomStartX = UnityEngine.Random.Range(105f, 150f);
   
         WaveScript spawnWave =
            Instantiate(wavePrefab, new Vector2(randomStartX, randomStartY), Quaternion.identity)
               .GetComponent<WaveScript>();
         spawnWave.direction = 2;
         spawnWave.RandomizeSpeed();
         spawnWave.startMoving = true;
      }
   }

   void SpawnWave()
   {
      timeSinceLastWave += Time.deltaTime;
      
      if (timeSinceLastWave >= timeBetweenWaves)
      {
         // Spawns the same way as the coast zone: the timer resets to zero and a new wave starts
         // at x 105 with a random y from 135 to 165. This zone calls RandomizeSpeed instead of the
         // slow variant.
         timeSinceLastWave = 0;
         
         float randomY = UnityEngine.Random.Range(135f, 165f);
         WaveScript spawnWave =
            Instantiate(wavePrefab, new Vector2(105, randomY), Quaternion.identity).GetComponent<WaveScript>();
         spawnWave.direction = 2;
         spawnWave.RandomizeSpeed();
         spawnWave.startMoving = true;
      }
   }

   /// <summary>
   /// Opens the main conversation with captainLilandra. Any exception is logged instead of reaching
   /// the caller.
   /// </summary>
   public void OpenEndConvo()
   {
      try
      {
         UI.current.OpenMainConveration(captainLilandra);   
      }
      catch (Exception e)
      {
         Debug.Log("WindwardBound.OpenEndConvo: Exception: " + e);
      }
      
   }

   private void StartPhase2()
   {
      // Clears the forced quest marker on the spyglass NPC, then starts the music at its current
      // volume so Update can fade it in.
      spyGlass.forceShowHasQuest = false;
      music.Play();
      fadeIn = true;
   }

   void EnterScriptedConversationEventOnPirateShip()
   {
      Hero.current.inScriptedEvent = true;
      // Sets inScriptedEvent and moves the camera to a fixed point over the pirate ship. The exit
      // trigger clears the flag and moves the camera back to the hero's current x and y.
      CameraScript.current.LerpCameraTo(157.8f, 163.9f);
   }

   void ExitScriptedConversationEventOnPirateShip()
   {
      Hero.current.inScriptedEvent = false;
      CameraScript.current.LerpCameraTo(Hero.current.x, Hero.current.y);
   }
   
   public override void Trigger (int triggerID)
   {
      switch (triggerID)
      {
         case _serverStartingPhase2Trigger:
            StartPhase2();
            break;
         case _clientEnterScriptedConversationOnPirateShip:
            EnterScriptedConversationEventOnPirateShip();
            break;
         case _clientExitScriptedConversationOnPirateShip:
            ExitScriptedConversationEventOnPirateShip();
            break;
      }
   } 
}
