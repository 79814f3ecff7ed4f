using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Zone 6. Both trigger hooks are empty, so a trigger sent to this zone has no effect.
/// </summary>
public class SmugglersCoveCave : Zone
{
   public const int _zoneID = 6;
   private void OnEnable()
   {
      Zone.current = this;
   }

   // Start is called before the first frame update
   void Start()
   {
      
   }

   // Update is called once per frame
   void Update()
   {
      
   }

   public override void TriggerPreviouslyCompletedQuestTriggers()
   {
      
   }

   public override void Trigger(int triggerID)
   {
      
   }
}
