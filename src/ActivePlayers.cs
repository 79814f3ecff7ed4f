/*
 * Keeps the client's list of other players' GameObjects in step with server updates.
 * ProcessPlayers creates players for unseen IDs and updates known ones. FixedUpdate ends players
 * that move out of range, except party members, who are parked at (-100,-100) when in another
 * zone. Each Update re-sorts drawing order by distance to the hero, farthest first. All list
 * access goes through _playersLock, which is re-entrant, so methods holding it can call EndPlayer
 * and GetPlayerFromID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActivePlayers : MonoBehaviour {
    /// <summary>
    /// Set in Awake; the instance other classes call into.
    /// </summary>
    public static ActivePlayers current ;
    private readonly object _playersLock = new();
    /// <summary>
    /// Players beyond this distance from the hero, and not in the party, are ended in
    /// RemoveAfterDistance.
    /// </summary>
    private const float _updateRadius = 55;     // this is the radius around the player that npcs and players are shown on screen - as distance to the edge of the screen

    public GameObject playerPrefab;

    public List<GameObject> players;

    /// <summary>
    /// Running sort-order counter, reset to 0 after each frame's sort; GetNextLayerCounter steps it
    /// by 20.
    /// </summary>
    public short layerCount ;

    void Awake() {
        current = this;
        
        players = new List<GameObject>();
    }

    void Start () {

    } 

    /// <summary>
    /// Sorting and the reset happen together under the lock, so each frame numbers players from 20
    /// upward.
    /// </summary>
    void Update() {
        lock (_playersLock) {
            SetPlayerSortOrder();
            layerCount = 0 ;
        }
    }

    /// <summary>
    /// Orders players by precise distance from the hero, farthest first, and hands out rising
    /// counter values, so nearer players get larger sort orders. For three players at distances 10,
    /// 5 and 2, they get 20, 40 and 60 in that order.
    /// </summary>
    private void SetPlayerSortOrder() {
        var query = from player in players
                    select new {
                        player = player.GetComponent<Player>(),
                        distance = Distance.GetPrecise((Inhabitant)Hero.current, player.GetComponent<Player>()) };
        
        foreach (var item in query.OrderByDescending(x => x.distance)) {
            item.player.SetSortOrder(GetNextLayerCounter()) ;
        }
        
    }

    void FixedUpdate() {
        lock (_playersLock) {
            RemoveAfterDistance();
        }
    }

    /// <summary>
    /// Unlike GetPlayerFromID, a match counts only when its GameObject is active in the hierarchy.
    /// </summary>
    public bool ContainsPlayerID(long playerId) {
        lock (_playersLock) {
            for (int i = 0; i < players.Count; i++) {
                GameObject playerObj = players[i];
                if (playerObj.GetComponent<Player>().inhabitantID == playerId && playerObj.activeInHierarchy)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Linear scan for the first player with this inhabitantID, active or not; null if none.
    /// </summary>
    public GameObject GetPlayerFromID(long playerID) {
        lock (_playersLock) {
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].GetComponent<Player>().inhabitantID == playerID) {
                    return players[i];
                }
            }
            return null ; 
        }
    }

    public void Add(GameObject obj) {
        lock (_playersLock) {
            players.Add(obj);
        }
    }

    /// <summary>
    /// Looks up and ends by ID; a missing ID reaches the GameObject overload as null, which logs a
    /// warning and returns.
    /// </summary>
    public void EndPlayer(long inhabitantID) {
        lock (_playersLock) {
            GameObject player = current.GetPlayerFromID(inhabitantID);
            EndPlayer(player);
        }
    }

    /// <summary>
    /// Ending a player drops its ID from the Communicator's known players, removes and destroys the
    /// object, then starts Zone.FreeAssets as a coroutine on this component.
    /// </summary>
    public void EndPlayer(GameObject obj) {
        if (obj == null) {
            Debug.LogWarning("AcitvePlayers.EndPlayer: trying to end a player, but player object is null");
            return;
        }

        lock (_playersLock) {
            Inhabitant inhabitant = obj.GetComponent<Inhabitant>();
            if (inhabitant == null) {
                Debug.LogWarning("AcitvePlayers.EndPlayer: trying to end a player, but player script is null");
                return;
            }
            Communicator.current.RemoveKnownPlayer(inhabitant.inhabitantID);
            players.Remove(obj);
            Destroy(obj);
            StartCoroutine(Zone.FreeAssets());
        }
    }

    /// <summary>
    /// Shallow copy so callers can iterate while the live list changes; the GameObjects are shared.
    /// </summary>
    public List<GameObject> GetPlayerListCopy() {
        lock (_playersLock) {
            List<GameObject> newList = new List<GameObject>(players);
            return newList;
        }
    }

    /// <summary>
    /// Party members are never ended here: one in a different zone is moved to (-100,-100), the
    /// same place CreatePlayer puts off-zone players. Anyone else beyond _updateRadius from the
    /// hero is logged and ended.
    /// </summary>
    public void RemoveAfterDistance() {
        lock (_playersLock) {            
            for (int i = 0; i < players.Count; ++i) {
                GameObject playerObj = players[i];
                if (playerObj != null) {
                    Inhabitant player = playerObj.GetComponent<Inhabitant>() ;

                    // keep party member since they will be in the same zone...?
                    if (Party.current.Contains(player.inhabitantID)) {
                        if (player.zoneId != Hero.current.zoneId) {
                            player.gameObject.transform.position = new Vector2(-100f,-100f) ;
                        }
                        continue ;
                    } 

                    if (!Distance.CheckWithin(Hero.current,player,_updateRadius)) {
                        Debug.Log($"PlayersScript->RemoveAfterDistance removing {player.inhabitantName} at {player.x},{player.y}");
                        Debug.Log($"Hero at: {Hero.current.x},{Hero.current.y}");
                        // EndPlayer removes from the list being iterated; the re-entrant lock lets
                        // it lock again.
                        EndPlayer(playerObj);
                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops every listed ID from the Communicator's known players but leaves the list and objects
    /// untouched.
    /// </summary>
    public void RemoveAllFromKnown() {
        lock (_playersLock) {
            foreach (GameObject obj in players) {
                Communicator.current.RemoveKnownPlayer(obj.GetComponent<Inhabitant>().inhabitantID);
            }
        }
    }

    /// <summary>
    /// Empties the list only; objects are not destroyed.
    /// </summary>
    public void Clear() {
        lock (_playersLock) {
            players.Clear();
        }
    }

    /// <summary>
    /// Builds a player object for an unseen ID, requiring r, s, n, z, x and y; if any is missing,
    /// the ID is dropped from the Communicator's known players and null returned. A player in the
    /// hero's zone is placed at x,y, one in another zone at (-100,-100). The caller activates and
    /// lists it.
    /// </summary>
    private Player CreatePlayer(long playerID, Dictionary<string, object> attributes) {
        if (!attributes.ContainsKey("r") || !attributes.ContainsKey("s") || 
            !attributes.ContainsKey("n") || !attributes.ContainsKey("z") || 
            !attributes.ContainsKey("x") || !attributes.ContainsKey("y")) {
            {
                Debug.Log($"ActivePlayer.CreatePlayer: cant\' create Player ID: {playerID} missing r, s, n, x, or y");
                Communicator.current.RemoveKnownPlayer(playerID);
                return null ; // missing an attribute, not enough info for presence list
            }
        }
              
        Debug.Log("ActivePlayers.ProcessPlayers: Couldn't find: " + playerID + ", but sufficient data to create new Player Object");
        float x = (float)(double)attributes["x"];
        float y = (float)(double)attributes["y"];
        // z is the player's zone, compared with the hero's to choose where to place it.
        int zone = (int)(long)attributes["z"];
        GameObject tempObj = null;
        if (zone == Hero.current.zoneId) {
            Debug.Log("ActivePlayer.ProcessPlayers: Creating new in-zone player");
            tempObj = (GameObject)Instantiate(playerPrefab, new Vector2(x, y), Quaternion.identity);
        } else {
            Debug.Log($"ActivePlayer.ProcessPlayers: Creating off-screen party member for ID: {playerID}");
            tempObj = (GameObject)Instantiate(playerPrefab, new Vector2(-100f,-100f), Quaternion.identity);
        }

        Player newPlayer = tempObj.GetComponent<Player>();
        newPlayer.SetID(playerID);
        newPlayer.zoneId = zone ;
        
        if (newPlayer.zoneId == Hero.current.zoneId) {
            Debug.Log("ActivePlayer.ProcessPlayers: player and hero are in same zone");
            newPlayer.SetPosition(x,y);
        } else {
            Debug.Log("ActivePlayer.ProcessPlayers: player and hero are in different zone");
            // Logical coordinates are parked as well as the transform.
            newPlayer.x = -100.00f ;
            newPlayer.y = -100.00f ;
            newPlayer.transform.position = new Vector2(-100f,-100f);
        }

        return newPlayer ;    
    }

    /// <summary>
    /// Revives a player the server reports alive (a true) while the local copy is dead: flags
    /// comingBackToLife, moves it to the sent x and y and sets alive. x and y must then be present
    /// or the indexer throws. Returns whether it revived.
    /// </summary>
    public bool CheckPlayerRespawning(Player player, Dictionary<string, object> attributes) {
        if ((!player.alive) && attributes.ContainsKey("a") && (bool)attributes["a"]) {
            player.comingBackToLife = true ;
            player.SetPosition((float)(double)attributes["x"], (float)(double)attributes["y"]);
            player.alive = true ;
            return true ;
        }
        
        return false ;
    }

    /// <summary>
    /// Applies an incremental update for zoneID, stopping as soon as the hero's zone differs from
    /// it. Unknown IDs are created, updated, activated, listed, given the saved name-panel setting
    /// and passed to Party.UpdateExistingMember; known ones get the respawn check before
    /// UpdatePlayer so alive and position are set first.
    /// </summary>
    public void ProcessPlayers(Dictionary<string, object> entries, int zoneID) {  
        lock (_playersLock) {
            foreach (KeyValuePair<string, object> item in entries) {
                if (Hero.current.zoneId != zoneID) {
                        Debug.Log("ActivePlayers: Zone changed while processing Players, ending processing");
                        break;
                }

                long id = long.Parse(item.Key);
                GameObject obj = GetPlayerFromID(id);
                if (obj == null) {
                    Player newPlayer = CreatePlayer(id, (Dictionary<string, object>)item.Value);
                    if (newPlayer == null) {
                        Debug.LogWarning("ActivePlayers.ProcessPlayer: Created new player, but got null player returned");
                        continue; 
                    }
                    newPlayer.UpdatePlayer((Dictionary<string, object>)item.Value);  
                    
                    newPlayer.gameObject.SetActive(true);
                    players.Add(newPlayer.gameObject);
                    // istead of calling newPlayer.SetupNamePanel, we do the show/hide check
                    SetupPlayerNamePanel(newPlayer);
                    Party.current.UpdateExistingMember(id) ;
                
                } else {
                    Player updatedPlayer = obj.GetComponent<Player>();
                    if (updatedPlayer == null)
                        continue;
                    CheckPlayerRespawning(updatedPlayer, (Dictionary<string, object>)item.Value);
                    updatedPlayer.UpdatePlayer((Dictionary<string, object>)item.Value);
                }
            }
        }
    }

    /// <summary>
    /// Adds 20 while the sum stays below short.MaxValue (32767); otherwise resets to 0 and returns
    /// 0. From 0, calls return 20, 40, 60 and so on; at 32760 the next call gives 0 because 32780
    /// is not below 32767.
    /// </summary>
    private int GetNextLayerCounter() {
        if (layerCount + 20 < short.MaxValue) {
            layerCount += 20;
            return layerCount;
        }
        return layerCount = 0;
    }

    /// <summary>
    /// Hides every listed player's name panel regardless of the saved preference.
    /// </summary>
    public void HideAllPlayerNames() {
        lock (_playersLock) {
            foreach(var obj in players) {
                Player player = obj.GetComponent<Player>();
                if (player != null && player.namePanel != null)
                    player.namePanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows each panel and refreshes its text.
    /// </summary>
    public void ShowAllPlayerNames() {
        lock (_playersLock) {
            foreach(var obj in players) {
                Player player = obj.GetComponent<Player>();
                if (player != null && player.namePanel != null) {
                    player.namePanel.SetActive(true);
                    player.SetNameText();
                }
            }
        }
    }

    private void SetupPlayerNamePanel(Player player) {
        if (player.namePanel != null) {
            // CONNECTED TO THE SHOW/HIDE PLAYER NAMES
            //note: by using HasKey the default value if player names if hide player names option has never been changed will show players
            if ((!PlayerPrefs.HasKey("showPlayerNames")) || (PlayerPrefs.GetInt("showPlayerNames") == 1)) {
                player.namePanel.SetActive(true);
                player.SetNameText();
            } else {
                player.namePanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as EndPlayer by ID, with a log line first.
    /// </summary>
    public void LogOutPlayer(long playerID) {
        Debug.Log($"ActivePlayers.LogOutPlayer: Removing logged out player ID: {playerID}");
        lock (_playersLock) {
            GameObject obj = current.GetPlayerFromID(playerID);
            current.EndPlayer(obj);
        }
    }

    /// <summary>
    /// Reads playerID, phraseID and phrase from the message. A positive phraseID picks a stored
    /// phrase; otherwise the free text is spoken. The hero is checked first, then the list; an ID
    /// matching neither is ignored.
    /// </summary>
    public void PlayerSpeak(Dictionary<string, object> speechDict) {
        int playerID = 0 ;
        int phraseID = 0 ;
        string speech = "";

        foreach (KeyValuePair<string, object> item in speechDict) {
            if (item.Key == "playerID") {
                playerID = (int)(long)item.Value;
            } else if (item.Key == "phraseID") {
                phraseID = (int)(long)item.Value;
            } else if (item.Key == "phrase") {
                speech = (string)item.Value;
            }
        }

        lock (_playersLock) {
            if (playerID == Hero.current.inhabitantID) {
                if (phraseID > 0)
                    Hero.current.SpeakPhrase(phraseID);
                else
                    Hero.current.Speak(speech);
                return ;
            } else {
                for (int i = 0; i < players.Count; ++i) {
                    if (players[i].GetComponent<Inhabitant>().inhabitantID == playerID) {
                        if (phraseID > 0)
                            players[i].GetComponent<Inhabitant>().SpeakPhrase(phraseID);
                        else 
                            players[i].GetComponent<Inhabitant>().Speak(speech);
                        return ;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes name, ID, and both logical and transform coordinates for each listed player; any
    /// exception is caught and logged.
    /// </summary>
    public void LogAllPlayersToConsole() {
        try {
            lock (_playersLock) {

                Debug.Log($"Total known players: {players.Count}") ;
                foreach (GameObject obj in players) {
                    Player pCopy = obj.GetComponent<Player>() ;
                    Debug.Log("Player: " + pCopy.inhabitantName) ;
                    Debug.Log("ID: " + pCopy.inhabitantID) ;
                    Debug.Log("Player coords: " + pCopy.x +", "+pCopy.y) ;
                    Debug.Log("GameObject coords: " + obj.transform.position.x + ", " + obj.transform.position.y) ;
                }
            }
        } catch (Exception e) {
            Debug.LogError("EXCEPTION ActivePlayers.LogAllPlayersToConsole: " + e);
        }
    }
}
