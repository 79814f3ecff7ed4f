/*
 * A scene-wide registry that turns a numeric NPC type ID into a prefab reference. The references
 * are fields filled in the Inspector, and the static current points at the instance that ran
 * Awake. GetNPC resolves an ID through a fixed switch. The field order does not follow the IDs, so
 * adding a field gives it no ID until a case is added, and an unknown ID logs an error and returns
 * null.
 */
using UnityEngine;

public class NPCTypes : MonoBehaviour
{
   /// <summary>
   /// Set in Awake; if several instances exist, the last one to wake wins, and reads made before
   /// any Awake find null.
   /// </summary>
   public static NPCTypes current;

   /// <summary>
   /// Each field is a prefab reference that GetNPC returns for exactly one ID; a field left
   /// unassigned makes its ID return null without the error log.
   /// </summary>
   public GameObject adariMale1;
   public GameObject adariFemale1;
   public GameObject gibMale1;
   public GameObject gibFemale1;
   public GameObject jemaniMale1;
   public GameObject jemaniFemale1;
   public GameObject federalMale1;
   public GameObject federalFemale1;
   public GameObject thomaniMale1;
   public GameObject thomaniFemale1;
   public GameObject liiMale1;
   public GameObject liiFemale1;
   public GameObject liHead;
   public GameObject liAssassin;
   public GameObject roguePirate1;
   public GameObject roguePirate2;
   public GameObject roguePirate3;
   public GameObject roguePirate4;
   public GameObject roguePirate5;
   public GameObject roguePirate6;
   public GameObject roguePirate7;
   public GameObject roguePirate8;
   public GameObject roguePirate9;
   public GameObject interactiveCrate1;
   /// <summary>
   /// federalThug1 has ID 17, while thugs 2 to 6 sit much later at IDs 34 to 38.
   /// </summary>
   public GameObject federalThug1;
   public GameObject federalThug2;
   public GameObject federalThug3;
   public GameObject federalThug4;
   public GameObject federalThug5;
   public GameObject federalThug6;
   public GameObject federalThugCaptain;
   public GameObject treasureMapPiece1;
   public GameObject unusualRodent;
   public GameObject shiftyNobleman;
   public GameObject anastasiaLemaire;
   public GameObject crab;
   public GameObject roguePirateShip;
   public GameObject firstMateSooty;
   public GameObject windwardPirateCannon;
   public GameObject pirateSharpshooterAdariMale;
   public GameObject pirateSharpshooterAdariFemale;
   public GameObject captainLilandra;
   public GameObject boar;
   public GameObject hebron;
   public GameObject mitchellWayland;
   public GameObject adariFemale2;
   public GameObject adariMale2;
   public GameObject sirenOfTheSea;
   public GameObject innerDemon;
   public GameObject reaper;
   public GameObject carlosPinto;
   public GameObject spyGlass;


   /// <summary>
   /// Registers this instance as the shared lookup before other scripts' Start methods run.
   /// </summary>
   private void Awake()
   {
       current = this;
   }


    /// <summary>
    /// Maps an ID to its prefab, or returns null after logging an error for any ID without a case.
    /// </summary>
    public GameObject GetNPC(long npcID)
    {
        switch (npcID)
        {
            case 1:
                return adariMale1;
            case 2:
                return adariFemale1;
            case 3:
                return gibMale1;
            case 4:
                return gibFemale1;
            case 5:
                return jemaniMale1;
            case 6:
                return jemaniFemale1;
            case 7:
                return federalMale1;
            case 8:
                return federalFemale1;
            case 9:
                return thomaniMale1;
            case 10:
                return thomaniFemale1;
            case 11:
                return liiMale1;
            case 12:
                return liiFemale1;
            case 13:
                return liHead;
            case 14:
                return liAssassin;
            case 15:
                return roguePirate1;
            case 16:
                return interactiveCrate1;
            // IDs 1 to 24 run contiguously; after that the numbering has gaps.
            case 17:
                return federalThug1;
            case 18:
                return federalThugCaptain;
            case 19:
                return treasureMapPiece1;
            case 20:
                return unusualRodent;
            case 21:
                return shiftyNobleman;
            case 22:
                return anastasiaLemaire;
            case 23:
                return crab;
            // No case handles 25 between here and 26, so that ID takes the error path.
            case 24:
                return roguePirateShip;
            case 26:
                return firstMateSooty;
            // Likewise, 27 has no case and returns null with an error.
            case 28:
                return windwardPirateCannon;
            case 29:
                return pirateSharpshooterAdariMale;
            case 30:
                return pirateSharpshooterAdariFemale;
            case 31:
                return captainLilandra;
            case 32:
                return boar;
            case 33:
                return hebron;
            case 34:
                return federalThug2;
            case 35:
                return federalThug3;
            case 36:
                return federalThug4;
            case 37:
                return federalThug5;
            case 38:
                return federalThug6;
            // roguePirate2 to roguePirate9 take IDs 39 to 46, while roguePirate1 stays at 15.
            case 39:
                return roguePirate2;
            case 40:
                return roguePirate3;
            case 41:
                return roguePirate4;
            case 42:
                return roguePirate5;
            case 43:
                return roguePirate6;
            case 44:
                return roguePirate7;
            case 45:
                return roguePirate8;
            case 46:
                return roguePirate9;
            case 47:
                return mitchellWayland;
            case 48:
                return adariFemale2;
            case 49:
                return adariMale2;
            case 50:
                return sirenOfTheSea;
            case 51:
                return innerDemon;
            case 52:
                return reaper;
            case 53:
                return carlosPinto;
            // 54 is the highest ID handled; anything larger, zero or negative reaches the error
            // log.
            case 54:
                return spyGlass;
        }

        // Callers receive null here and must check for it before instantiating.
        Debug.LogError("NPCTypes.GetNPC: Couldn't find NPC model " + npcID);
        return null;
    }
}
