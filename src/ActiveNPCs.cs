/*
 * Keeps the client's list of NPC GameObjects for a zone in step with server data.
 * ProcessInitialNPCs rebuilds the list from a zone snapshot and sets initialNPCsLoaded. That flag
 * lets FixedUpdate start pruning dead NPCs and, once the hero is loaded, NPCs beyond range.
 * ProcessNPCs then creates or updates NPCs entry by entry, while other handlers apply death,
 * removal, speech and quest flags by inhabitant ID. The show/hide methods apply name-panel
 * settings, all list access goes through _npcsLock, and the static current is the instance other
 * code reaches it through.
 */
using System ;
using System.Collections.Generic;
using UnityEngine;

public class ActiveNPCs : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the instance other classes call into.
    /// </summary>
    public static ActiveNPCs current ;
    /// <summary>
    /// False until the first zone snapshot is processed; gates the cleanup in FixedUpdate.
    /// </summary>
    public static bool initialNPCsLoaded;

    /// <summary>
    /// Passed to Distance.CheckWithin in RemoveAfterDistance; NPCs farther than this from the hero
    /// are destroyed.
    /// </summary>
    private const float _updateRadius = 55;     // this is the radius around the player that npcs and players are shown on screen - as distance to the edge of the screen
    /// <summary>
    /// Measured in seconds against npc.diedAt in RemoveDeadNPCs.
    /// </summary>
    private const float _removeDeadAfter = 5f;  // Time that dead npcs stick around

    /// <summary>
    /// Scratch field holding the prefab last looked up by NPC type; overwritten for each NPC
    /// created.
    /// </summary>
    private GameObject npcPrefab;
    /// <summary>
    /// Guards npcs; C# locks are re-entrant on the same thread, so methods already holding it can
    /// call GetNPCFromID without deadlocking.
    /// </summary>
    private readonly object _npcsLock = new();
    /// <summary>
    /// Public; GetNPCsListCopy returns a separate list for callers that iterate while others add or
    /// remove.
    /// </summary>
    public List<GameObject> npcs;

    public AudioClip stealthSound;
    
    void Awake() {
        current = this;
        
        npcs = new List<GameObject>();
    }

    void Start () {
    }

    /// <summary>
    /// Cleanup starts only after the initial snapshot; distance pruning also waits for the hero to
    /// be loaded, since it measures from the hero.
    /// </summary>
    void FixedUpdate() {
        if (initialNPCsLoaded) {
            RemoveDeadNPCs();
            if (Hero.current.playerLoaded)
                RemoveAfterDistance();
        }
    }

    /// <summary>
    /// Linear scan returning the first entry whose NPC component has this inhabitantID; null
    /// entries and objects without an NPC component are skipped, and null is returned when nothing
    /// matches.
    /// </summary>
    public GameObject GetNPCFromID(long inhabitantID) {
        lock (_npcsLock) {
            for (int i = 0; i < npcs.Count; ++i) {
                    if (npcs[i] != null) {
                        GameObject obj = npcs[i];
                        NPC _npc = obj.GetComponent<NPC>();
                        if (_npc != null) {
                            if (_npc.inhabitantID == inhabitantID) {
                                return obj;
                            }
                        }
                    }
                }
            return null;
        }
    }

    public void Add(GameObject obj) {
        lock(_npcsLock) {
            npcs.Add(obj);
        }
    }

    public void Remove(GameObject obj) {
        lock (_npcsLock) {
            npcs.Remove(obj);
        }
    }

    /// <summary>
    /// Shallow copy taken under the lock, so the caller can iterate it while the live list changes;
    /// the GameObjects themselves are shared.
    /// </summary>
    public List<GameObject> GetNPCsListCopy() {
        lock (_npcsLock) {
            List<GameObject> newList = new List<GameObject>(npcs);
            return newList;
        }
    }

    /// <summary>
    /// For each dead Inhabitant older than _removeDeadAfter, drops its ID from the Communicator's
    /// known NPCs, removes it from the list, deactivates it and destroys it. For example, an NPC
    /// whose diedAt is 7 seconds ago gives 7 &gt; 5 and is removed, while one that died 3 seconds
    /// ago stays.
    /// </summary>
    public void RemoveDeadNPCs() {
        lock (_npcsLock) {
            for (int i = 0; i < npcs.Count; ++i) {
                if (npcs[i] != null) {
                    GameObject obj = npcs[i];

                    if (obj != null) {
                        Inhabitant npc = obj.GetComponent<Inhabitant>() ;
                        if (npc != null) {
                            if (!npc.alive) {
                                if ((DateTime.UtcNow - npc.diedAt).Seconds > _removeDeadAfter) {
                                    Communicator.current.RemoveKnownNPC(npc.inhabitantID);
                                    npcs.Remove(obj);
                                    // Deactivating first hides it at once, since Unity's Destroy
                                    // takes effect later in the frame.
                                    obj.SetActive(false);
                                    Destroy(obj);
                                }
                            }
                        }
                    }              
                }
            }
        }
    }

    /// <summary>
    /// Removes every NPC farther than _updateRadius from the hero, with the same forget, remove,
    /// deactivate and destroy steps as RemoveDeadNPCs.
    /// </summary>
    public void RemoveAfterDistance() {
        lock (_npcsLock) {
            for (int i = 0; i < npcs.Count; ++i) {
                GameObject obj = npcs[i];
                if (obj != null) {
                    Inhabitant npc = obj.GetComponent<Inhabitant>() ;
                    if (!Distance.CheckWithin(Hero.current,npc,_updateRadius)) {
                        Communicator.current.RemoveKnownNPC(npc.inhabitantID);
                        npcs.Remove(obj);
                        obj.SetActive(false);
                         Destroy(obj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the list only; the GameObjects are not destroyed here.
    /// </summary>
    public void Clear() {
        lock (_npcsLock) {
            npcs.Clear();
        }
    }

    /// <summary>
    /// Rebuilds the list from a zone snapshot keyed by inhabitant ID string, each value an
    /// attribute dictionary. x, y, t and spd must be present or the indexer throws; f, srid, d and
    /// cbs are optional.
    /// </summary>
    public void ProcessInitialNPCs(Dictionary<string, object> entries) {
        Debug.Log("ActiveNPCs->ProcessInitialNPCs: Started");
        
        lock (_npcsLock) {
            npcs.Clear();
            
            foreach (KeyValuePair<string, object> item in entries) {
                Dictionary<string, object> attributes = (Dictionary<string, object>)item.Value;
                // Numbers arrive boxed as double or long, and unboxing needs the exact type, so
                // each is unboxed first and then converted.
                float x = (float)(double)attributes["x"];
                float y = (float)(double)attributes["y"];
                // inhabitantType type
                long t = (long)attributes["t"];

                NPCTypes npcTypes = NPCTypes.current;
                npcPrefab = npcTypes.GetNPC(t);
                
                GameObject obj = (GameObject)Instantiate(npcPrefab, new Vector2(x, y), Quaternion.identity);
                NPC npc = obj.GetComponent<NPC>();
                npc.SetID(long.Parse(item.Key));
                // Speed is double the sent spd: spd 1.5 gives 3.
                npc.speed = 2f * (float)(double)attributes["spd"];
                npc.SetPosition(x,y);
                npc.UpdateCommon(attributes);

                if (attributes.ContainsKey("f"))
                    npc.facing = (int)(long)attributes["f"];

                if (attributes.ContainsKey("srid")) 
                    npc.npcID = (int)(long)attributes["srid"];

                if (attributes.ContainsKey("d")) 
                    npc.difficutly = (int)(long)attributes["d"];

                if (attributes.ContainsKey("cbs"))
                    npc.canBeSeen = (bool)attributes["cbs"];
                
                obj.SetActive(true) ;
                
                npcs.Add(obj);
                // Shows or hides the name panel according to the saved preference.
                SetupNPCNamePanel(npc);
            }
        }
        // Enables the FixedUpdate cleanup; after that the hero reports the zone loaded and starts
        // update traffic, and listed NPCs check for quest turn-ins.
        initialNPCsLoaded = true;
        Debug.Log("ActiveNPCs.ProcessInitialNPCs: Completed");
        // confirm receipt with server 
        Hero.current.SendZoneLoaded();
        Hero.current.BeginSendingReceivingUpdates();

        CheckForQuestTurnIns();
    }

    /// <summary>
    /// Builds a GameObject for an ID first seen in an incremental update but does not activate or
    /// list it; the caller does. Without a, t, x or y the ID is dropped from the Communicator's
    /// known NPCs and null returned; an entry whose a is false also returns null but stays known.
    /// </summary>
    private NPC CreateNPC(long inhabitantID, Dictionary<string, object> attributes) {
        if (!attributes.ContainsKey("a") || !attributes.ContainsKey("t") || !attributes.ContainsKey("x") || !attributes.ContainsKey("y")) {
            Communicator.current.RemoveKnownNPC(inhabitantID);
            return null ; // missing an attribute, not enough info to create
        }

        if (!((bool)attributes["a"])) { // NPC isn't alive
            return null ; // bad ID, don't send a replacement
        }
        
        float x = (float)(double)attributes["x"];
        float y = (float)(double)attributes["y"];
        
        long t = (long)attributes["t"];
        NPCTypes npcTypes = NPCTypes.current;
        npcPrefab = npcTypes.GetNPC(t);
        GameObject obj = (GameObject)Instantiate(npcPrefab, new Vector2(x,  y), Quaternion.identity);
        NPC npc = obj.GetComponent<NPC>();
        npc.SetID(inhabitantID);
        return npc ;
    }

    /// <summary>
    /// Applies an incremental update for zoneID. Unknown IDs are built through CreateNPC and
    /// listed, and known ones are passed to UpdateNPC. Processing stops as soon as the hero's zone
    /// no longer matches zoneID, so the remaining entries are not applied.
    /// </summary>
    public void ProcessNPCs(Dictionary<string, object> entries, int zoneID) {
        lock (_npcsLock) {
            foreach (KeyValuePair<string, object> item in entries) {
                if (Hero.current.zoneId != zoneID) {
                        Debug.Log("ActiveNPCs: Zone changed while processing NPCs, ending processing");
                        break;
                }
                long id = long.Parse(item.Key);
                // Called while holding _npcsLock; the re-entrant lock lets GetNPCFromID take it
                // again.
                GameObject obj = GetNPCFromID(id);
                if (obj == null) {
                    NPC newNPC = CreateNPC(id,(Dictionary<string, object>)item.Value);
                    if (newNPC == null) {
                        continue; 
                    }
                    obj = newNPC.gameObject;
                    // The flag is true only for newly created NPCs and false for existing ones;
                    // the update runs before activation so the object first appears with the sent
                    // state.
                    newNPC.UpdateNPC((Dictionary<string, object>)item.Value, true);
                    obj.SetActive(true);
                    npcs.Add(obj);
                    // istead of calling npc.SetupNamePanel, we do the show/hide check
                    SetupNPCNamePanel(newNPC);
                    // A newly listed NPC checks quest turn-ins right away, as ProcessInitialNPCs
                    // does for the whole list.
                    newNPC.CheckForQuestTurnIns();
                } else {
                    NPC newNPC = obj.GetComponent<NPC>();
                    if (newNPC != null)
                        newNPC.UpdateNPC((Dictionary<string, object>)item.Value, false);
                }
            }
        }
    }

    /// <summary>
    /// Each value is a bool set as hasQuest on the NPC with that ID. The loop returns at the first
    /// ID with no listed NPC or no NPC component, so later entries in the same message are not
    /// applied.
    /// </summary>
    public void ProcessQuestAdvertisement(Dictionary<string, object> entries) {
        lock (_npcsLock) {
                foreach (KeyValuePair<string, object> item in entries) {
                    long id = long.Parse(item.Key);
                    GameObject obj = GetNPCFromID(id);
                    if (obj == null) {
                        return;
                    } else {
                        NPC npc = obj.GetComponent<NPC>();
                        if (npc == null) {
                            return ;
                        } else {
                            npc.hasQuest = (bool)item.Value;
                        }
                    }
                    
                }
        }
    }

    /// <summary>
    /// Enemies are skipped; the null-conditional chain also passes over null entries and objects
    /// without an NPC component.
    /// </summary>
    public void CheckForQuestTurnIns() {
        lock (_npcsLock) {
            foreach (var npcObj in npcs) {
                if (npcObj?.GetComponent<NPC>()?.isEnemy != true)
                {
                    npcObj?.GetComponent<NPC>()?.CheckForQuestTurnIns();
                }
            } 
        }
    }

    /// <summary>
    /// Only objects flagged isNPC are affected; enemy panels are left as they are.
    /// </summary>
    public void HideAllNPCNames() {
        lock (_npcsLock) {
            foreach(var npcObj in npcs)
            {
                NPC npc = npcObj.GetComponent<NPC>();
                if (npc != null && npc.isNPC) {
                    if (npc.namePanel != null)
                        npc.namePanel.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Also refreshes the name text on each panel it shows.
    /// </summary>
    public void ShowAllNPCNames() {
        lock (_npcsLock) {
            foreach(var npcObj in npcs) {
                NPC npc = npcObj.GetComponent<NPC>();
                if (npc != null && npc.isNPC) {
                    if (npc.namePanel != null) {
                        npc.namePanel.SetActive(true);
                        npc.SetNameText();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counterpart of HideAllNPCNames for objects flagged isEnemy.
    /// </summary>
    public void HideAllEnemyNames() {
        lock (_npcsLock) {
            foreach(var npcObj in npcs) {
                NPC npc = npcObj.GetComponent<NPC>();
                if (npc != null && npc.isEnemy) {
                    if (npc.namePanel != null)
                        npc.namePanel.SetActive(false);
                }
            }
        }
    }

    public void ShowAllEnemyNames() {
        lock (_npcsLock) {
            foreach(var npcObj in npcs) {
                NPC npc = npcObj.GetComponent<NPC>();
                if (npc != null && npc.isEnemy) {
                    if (npc.namePanel != null) {
                        npc.namePanel.SetActive(true);
                        npc.SetNameText();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the saved name-visibility preference to an NPC or enemy, when it is created and
    /// whenever it shows again; objects that are neither keep their panel state.
    /// </summary>
    public void SetupNPCNamePanel(NPC npc) {
        // An object flagged both isNPC and isEnemy follows the NPC setting, since the enemy branch
        // is only reached through else.
        if (npc.isNPC) {
            if (npc.namePanel != null) {
            // CONNECTED TO THE SHOW/HIDE NPC NAMES
            //note: by using HasKey the default value for npc names if hide npc names option has never been changed will show npcs
                if ((!PlayerPrefs.HasKey("showNPCNames")) || (PlayerPrefs.GetInt("showNPCNames") == 1)) {
                    npc.namePanel.SetActive(true);
                    npc.SetNameText();
                } else {
                    npc.namePanel.SetActive(false);
                }
            }
        } else if (npc.isEnemy) {
            if (npc.namePanel != null) {
            // CONNECTED TO THE SHOW/HIDE ENEMY NAMES
            //note: by using HasKey the default value for enemy names if hide enemy names option has never been changed will show enemies
                if ((!PlayerPrefs.HasKey("showEnemyNames")) || (PlayerPrefs.GetInt("showEnemyNames") == 1)) {
                    npc.namePanel.SetActive(true);
                    npc.SetNameText();
                } else {
                    npc.namePanel.SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// Looks the ID up before taking the lock, then removes and destroys the object, first clearing
    /// the hero's selection if it points at it. Unlike the dead and distance paths, the ID is not
    /// removed from the Communicator's known NPCs here.
    /// </summary>
    public void RemoveHiddenNPC(long inhabitantID) {
        GameObject obj = GetNPCFromID(inhabitantID) ;
        if (obj == null)
            return ;
    
        Inhabitant npc = obj.GetComponent<Inhabitant>();
        if (npc == null)
            return;

        lock (_npcsLock) {
            if (Hero.current.selectedGameObject == obj)
                Hero.current.selectedGameObject = null ;
        
            npcs.Remove(obj);
            Destroy(obj);
        }
    }

    /// <summary>
    /// World objects are removed and destroyed at once. Any other inhabitant is marked dead with hp
    /// 0 and diedAt set to now, which leaves it on screen until RemoveDeadNPCs takes it out after
    /// _removeDeadAfter, and then speaks its death phrase.
    /// </summary>
    public void KillDeadNPC(long inhabitantID) {
        lock (_npcsLock) {
            GameObject obj = GetNPCFromID(inhabitantID) ;
            if (obj == null)
                return ;

            Inhabitant npc = obj.GetComponent<Inhabitant>();
            if (npc == null)
                return;

            if (npc.isWorldObject) {
                if (Hero.current.selectedGameObject == obj)
                    Hero.current.selectedGameObject = null ;
                npcs.Remove(obj);
                Destroy(obj);
                return ;
            }

            npc.hp = 0;
            npc.alive = false;
            npc.diedAt =  DateTime.UtcNow;

            (npc as NPC).SpeakDeathPhrase();
        }
    }

    /// <summary>
    /// Reads inhabitantID and phraseID from the message, each 0 if absent, and has the first
    /// matching listed NPC speak the phrase; a matching NPC that is dead ends the search silently.
    /// </summary>
    public void NPCSpeak(Dictionary<string, object> speechDict) {
        int npcID = 0 ;
        int phraseID = 0 ;
        foreach (KeyValuePair<string, object> item in speechDict) {
            if (item.Key == "inhabitantID") {
                npcID = (int)(long)item.Value;
            } else if (item.Key == "phraseID") {
                phraseID = (int)(long)item.Value;
            }
        }

        lock (_npcsLock) {
            for (int i = 0; i < npcs.Count; ++i) {
                if (npcs[i].GetComponent<Inhabitant>().inhabitantID == npcID) {
                    if (!npcs[i].GetComponent<Inhabitant>().alive)
                        break;
                    npcs[i].GetComponent<Inhabitant>().SpeakPhrase(phraseID);
                    return ;
                }
            }
        }
    }

}
