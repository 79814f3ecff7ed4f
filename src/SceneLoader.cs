/*
 * Spawns the hero when a scene starts, after clearing the active player and NPC lists. On the
 * first load, before the communicator runs, it fetches the character record, applies the stored
 * appearance to the hero prefab, spawns at the stored position and starts the communicator. On
 * later scene changes it spawns at the static sceneChangedX and sceneChangedY instead.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SceneLoader : MonoBehaviour
{


    /// <summary>
    /// Start copies these into Hero.playerData and uses them as the spawn point when the
    /// communicator is already running.
    /// </summary>
    public static float sceneChangedX;
    public static float sceneChangedY;

    public GameObject hero;
    private Dictionary<string, object> playerData;
    
    public int raceId;
    public string sex;
    public float x;
    public float y;
    public int skinToneID;
    public int eyeColorID;
    public int  hairColorID;
    public int hairStyleID;
    void Start()
    {
        Debug.Log("SceneLoader.tart: SceneLoader has started");
        ActivePlayers.current.Clear();
        ActiveNPCs.current.Clear();
        if (Communicator.current.sslRun == false)
        {
            new GetCharacter(Account.currentCharacterID) ;
            
            // Read right after GetCharacter is constructed, so this relies on Hero.playerData
            // already holding the character by then.
            playerData = Hero.playerData;
            
            // Values arrive boxed as long and double. Unboxing has to use that exact type before
            // narrowing, because casting a boxed long straight to int throws InvalidCastException.
            raceId = (int)((long)playerData["raceId"]);
            sex = (string)playerData["sex"];
            x = (float)((double)playerData["x"]);
            y = (float)((double)playerData["y"]);
            skinToneID = (int)((long)playerData["skinToneID"]);
            Debug.Log("SceneLoader->Start: skinToneID from server is " + skinToneID);
            eyeColorID = (int)((long)playerData["eyeColorID"]);
            Debug.Log("SceneLoader->Start: eyeColorID from server is " + eyeColorID);
            hairStyleID = (int)((long)playerData["hairStyleID"]);
            Debug.Log("SceneLoader->Start: hairStyleID from server is " + hairStyleID);
            hairColorID = (int)((long)playerData["hairColorID"]);
            Debug.Log("SceneLoader->Start: hairColorID from server is " + hairColorID);
            
            // Controllers are set on the prefab before Instantiate, so the spawned copy carries
            // them. Rebind makes each Animator pick up its new controller.
            hero.GetComponent<Animator>().runtimeAnimatorController = HeroTypes.GetHeroAnim(sex, skinToneID);
            hero.GetComponent<Animator>().Rebind();
            hero.GetComponent<Hero>().eyesAnimator.runtimeAnimatorController = HeroTypes.GetEyesAnim(sex, eyeColorID);
            hero.GetComponent<Hero>().eyesAnimator.Rebind();
            hero.GetComponent<Hero>().hairFrontAnimator.runtimeAnimatorController = HeroTypes.GetHairAnim(sex, hairStyleID, hairColorID);
            hero.GetComponent<Hero>().hairFrontAnimator.Rebind();
            hero.GetComponent<Hero>().hairBackAnimator.runtimeAnimatorController = HeroTypes.GetHairBackAnim(sex, hairStyleID, hairColorID);
            hero.GetComponent<Hero>().hairBackAnimator.Rebind();

            Instantiate(hero, new Vector2(x, y), Quaternion.identity);
            
            Debug.Log("Communicator has not started yet, starting");
            Communicator.current.StartCommunicator();
        }
        

        else
        {
            // Stored as double to match how the first-load branch reads these keys.
            Hero.playerData["x"] = (double)sceneChangedX;
            Hero.playerData["y"] = (double)sceneChangedY;

            Hero clone = Instantiate(hero, new Vector2 ((float)sceneChangedX, (float)sceneChangedY), Quaternion.identity).GetComponent<Hero>();
        }

        Communicator.current.secureClient.GetStream().Flush();
        
        Debug.Log("SceneLoader->Start: SceneLoader has completed"); 
    }
}
