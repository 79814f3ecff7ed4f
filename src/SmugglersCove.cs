using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Zone 4, matching ZoneTypes.GetZone(4). Trigger IDs are local to this zone.
/// </summary>
public class SmugglersCove : Zone
{
   public const int _zoneID = 4;
   
   const int _triggerIntroScreen = 1;
   const int _triggerRevealLadyDuboisTreasureGameObject = 4;
   
   public Ship glenda;
   public BoxCollider2D quickTripHomeEntrance;
   public GameObject ladyDuboisTreasure;
   private void OnEnable()
   {
      // Each zone registers itself as Zone.current when enabled, so the last one enabled wins.
      Zone.current = this;
   }

   // Start is called before the first frame update
   void Start()
   {
      //Activate the left gangplank entrance
      glenda.AllowPortSideGangplankEntry();
   }

   // Update is called once per frame
   void Update()
   {
      
   }

   public override void Trigger (int triggerID)
   {
      // Only IDs 1 and 4 are handled; any other ID does nothing.
      switch (triggerID)
      {
         case _triggerIntroScreen:
            UI.current.ShowIntroScreen();
            break;
         case _triggerRevealLadyDuboisTreasureGameObject:
            ladyDuboisTreasure.SetActive(true);
            break;
      }
   } 
}
