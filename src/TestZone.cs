using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Zone 1. It has no triggers of its own, so the base Trigger ignores every ID.
/// </summary>
public class TestZone : Zone
{
   public const int _zoneID = 1;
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
   
   

}
