/*
 * Runs the client side of the game's network traffic. Two background threads read incoming JSON
 * text, one from the secure command channel through CommandComm and one as length-prefixed strings
 * from updateStream, and each pushes what it reads onto its own concurrent queue. On the main
 * thread FixedUpdate drains both queues into Process, which sends each top-level JSON key to a
 * handler that updates the hero, other players, NPCs, spells, items, quests or UI. Outgoing
 * requests are written to updateStream or through CommandComm. The flag processUpdates gates both
 * the reading and the draining, and a zone change clears it and sslRun before loading a new scene;
 * the object itself survives scene loads, so StartCommunicator has to run again to refresh its
 * references and restart the secure reader.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Scripting;
using System.Collections.Generic;
using MiniJSON;
using System.Threading;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Sockets;
using System.IO;
using UnityEngine.SceneManagement;
using System.Collections.Concurrent;
using System.Linq;

/*
 * Client Server Communicator
 * This is the script that handles all communication between the client and the game server
 * It communicates via SSL TCP / IP
 * Commands from client to server are routed through the socketCommand channel
 * and use the CommandComm class to process and transmit.
 * Commands from server to client are processed in Communicator.Process()
 * Client processes a regular Update sent from the server - the game is a regular
 * stream of JavaScript Object Notation Data
 * We strictly use JSON to communicate between client and server.
 */
public class Communicator : MonoBehaviour {
	public const string _globalServerURI = "https://global.gameserver.example";
    public static Communicator current;

    public ActivePlayers activePlayers;
    public ActiveNPCs activeNPCs;

    private readonly object _npcToRemoveLock = new object();
    private readonly object _playerToRemoveLock = new object();

    //when receiving player data, players may be removed from ActivePlayers list
    //when this happens, we'll need to iterate through the child game objects to
    //remove them.  This script just collects the player IDs
    public List<long> playersToRemove = new List<long>();
    /// <summary>
    /// Gates both reader loops and both queue drains. While it is false the reader threads do not
    /// read, and anything already queued stays queued until it becomes true again.
    /// ProcessZoneChange sets it to false.
    /// </summary>
    public bool processUpdates = false; //this boolean let's the communicator perform client side processing
    public TcpClient secureClient;
    /// <summary>
    /// Loop condition of the SSLRead thread. StartCommunicator sets it, and it is cleared either by
    /// SSLRead itself when it sees a zone change message or by ProcessZoneChange, after which that
    /// thread exits.
    /// </summary>
    public bool sslRun = false;
    public TcpClient updateClient;

    private readonly object _sslProcessLock = new object();
    private readonly object _updateProcessLock = new object();
    private ConcurrentQueue<string> sslQueue = new ConcurrentQueue<string>();
    /// <summary>
    /// Loop condition of the UpdateRead thread; it starts true, so StartUpdateCommunictor can start
    /// reading without setting it.
    /// </summary>
    public bool updateRun = true;

    /// <summary>
    /// SendToUpdateSocket writes to this stream and ReadUpdateMessage reads from it, so it has to
    /// be assigned before either is used or they throw on the null stream.
    /// </summary>
    public Stream updateStream;

    private ConcurrentQueue<string> updateQueue = new ConcurrentQueue<string>();

    public BinaryWriter updateWriter;
    private readonly object _updateWriteLock = new object();
    /// <summary>
    /// Scratch buffer reused for every outgoing update message, so the length prefix and the text
    /// go out in a single Write call; it is guarded by _updateWriteLock together with
    /// updateSendWriter.
    /// </summary>
    private readonly MemoryStream updateSendBuffer = new MemoryStream();
    private BinaryWriter updateSendWriter;
    /// <summary>
    /// Created lazily by ReadUpdateMessage and rebuilt whenever updateStream is replaced, so a new
    /// connection does not keep reading through a reader bound to the old stream.
    /// </summary>
    private BinaryReader updateReader;

    /// <summary>
    /// Tags the channel a message came from when the queue drains hand it to Process.
    /// </summary>
    private enum Source { secure, update }

    //Note: when we change scene, Unity destroys all active objects (i.e. ActivePlayers, etc)
    //so we need to remake the ActivePlayers list, etc.  Technically, this communicator objects
    //is created and destroyed - so there might be a better way to do this, making sure ActivePlayers
    //stays in memory, etc.  Still, this lets me not store game data on the client.
    private void Awake() {
        // Limits each incremental garbage collection slice to 1,000,000 nanoseconds, that is one
        // millisecond of collection work per slice.
        GarbageCollector.incrementalTimeSliceNanoseconds = 1000000; // 1ms

        // Static handle other scripts use to reach this instance; the most recently awakened
        // Communicator replaces any earlier one here.
        current = this;
        // Keeps this object, its queues and the fields its threads share alive across
        // SceneManager.LoadScene calls such as the one in ProcessZoneChange.
        DontDestroyOnLoad(gameObject);
    }

    private void Start() { }

    public bool started;

	/// <summary>
	/// Re-reads the ActiveNPCs and ActivePlayers singletons, which are rebuilt with each scene, and
	/// starts a new SSLRead thread. It is needed after each scene load because ProcessZoneChange
	/// stops the previous secure reader.
	/// </summary>
	public void StartCommunicator()	{
        Debug.Log("Communicator Running");

        //Find our fellow client game objects, similar to Awake() function
        //Although Communicator sticks around in memory, the inhabitants need
        //to be remade as we keep changing scenes (like new inhabitants have come into the game zone)
        activeNPCs = ActiveNPCs.current;
        activePlayers = ActivePlayers.current;

        // Must be set before the thread starts, otherwise SSLRead would see false and return at
        // once.
        sslRun = true;

        // Blocking reads happen on this background thread, which only reads, enqueues and logs,
        // leaving all handling of game objects to FixedUpdate on the main thread.
        Thread thread = new Thread(SSLRead);
        thread.Start();

        started = true;
    }


    /// <summary>
    /// Starts the UpdateRead thread; it begins reading only once updateStream is assigned and
    /// processUpdates is true.
    /// </summary>
    public void StartUpdateCommunictor()
    {
        Thread thread = new Thread(UpdateRead);
        thread.Start();
    }

    #region Sending

    /// <summary>
    /// Frames one string as a BinaryWriter length-prefixed UTF-8 string and writes it to
    /// updateStream. The lock keeps frames from different threads from interleaving and protects
    /// the shared buffer and writer.
    /// </summary>
    public void SendToUpdateSocket(string s)
    {
        lock (_updateWriteLock)
        {
            if (updateSendWriter == null)
                updateSendWriter = new BinaryWriter(updateSendBuffer);

            // Empties the buffer from the previous message while keeping its capacity.
            updateSendBuffer.SetLength(0);
            // BinaryWriter.Write(string) puts a 7-bit encoded byte count before the UTF-8 bytes;
            // for example "abc" becomes 4 bytes, 0x03 followed by the three characters, and a
            // 200-byte string gets a 2-byte prefix. ReadUpdateMessage reads the same format back.
            updateSendWriter.Write(s);
            // GetBuffer returns the whole underlying array, which can be longer than the data, so
            // only Length bytes are sent.
            updateStream.Write(updateSendBuffer.GetBuffer(), 0, (int)updateSendBuffer.Length);
        }
    }

    /// <summary>
    /// Sends one message and blocks the calling thread until one complete length-prefixed reply
    /// arrives; the reply is read through the same updateReader that the UpdateRead thread uses.
    /// </summary>
    public string UpdateSendAndReceive(string s)
    {
        SendToUpdateSocket(s);
        return ReadUpdateMessage();
    }

    #endregion

    #region Reading

    /// <summary>
    /// Body of the secure reader thread. Each line read from CommandComm is queued for the main
    /// thread; while processUpdates is false the loop keeps checking its flags without reading.
    /// </summary>
    private void SSLRead()
    {
        while(sslRun)
        {
            if(processUpdates)
            {
                // Blocks until CommandComm returns the next line.
                var message = CommandComm.ReadLine();
                sslQueue.Enqueue(message);
                // A zone change message is still queued so Process can load the new zone, but
                // reading stops here so nothing more from the old zone is read after it;
                // StartCommunicator restarts the loop.
                if(message.Contains("{\"zc\""))
                {
                    Debug.Log("Communicator.UpdateRead: update contains zone change, stopping UpdateRead");
                    sslRun = false;
                }
            }
        }
        Debug.Log("Communicator.Read: Ended with run: " + sslRun);
    }

    /// <summary>
    /// Body of the update reader thread: reads length-prefixed strings from updateStream and queues
    /// them while updateRun holds.
    /// </summary>
    private void UpdateRead()
    {
        // Any exception from the read, such as EndOfStreamException when the stream closes
        // mid-message, ends this loop for good; only another StartUpdateCommunictor call starts a
        // new reader.
        try
        {
            while (updateRun)
            {
                if (processUpdates)
                {
                    var message = ReadUpdateMessage();
                    updateQueue.Enqueue(message);
                }
            }
        }
        catch(Exception e)
        {
            Console.WriteLine("EXCEPTION: Communicator.UpdateRead: " + e);
        }

        Debug.Log("Communicator.UpdateRead: Ended with updateRun: " + updateRun);
    }

    /// <summary>
    /// Reads one frame written in the SendToUpdateSocket format and blocks until the full string is
    /// available.
    /// </summary>
    private string ReadUpdateMessage()
    {
        // Comparing BaseStream gives a replaced updateStream a fresh reader instead of one bound
        // to the old connection.
        if (updateReader == null || updateReader.BaseStream != updateStream)
            updateReader = new BinaryReader(updateStream);

        return updateReader.ReadString();
    }

    #endregion

    #region Pump Queues

    /// <summary>
    /// Runs on the main thread from FixedUpdate and hands every queued update message to Process.
    /// </summary>
    private void ProcessUpdateQueue() {
        lock(_updateProcessLock) {
            // Checked once per drain: if a message in this pass clears processUpdates, the
            // messages after it in the same pass are still processed.
            if(processUpdates) {
                // If a handler throws, the exception leaves this loop and FixedUpdate; the lock is
                // released and the rest of the queue waits for the next FixedUpdate.
                while(updateQueue.TryDequeue(out var message)) {
                    Process(message, Source.update);
                }
            }
        }
    }

    /// <summary>
    /// Same drain for the secure channel queue, under its own lock.
    /// </summary>
    private void ProcessSSLQueue() {
        lock(_sslProcessLock) {
            if(processUpdates) {
                while(sslQueue.TryDequeue(out var message)) {
                    Process(message, Source.secure);
                }
            }
        }
    }

    /// <summary>
    /// Snapshot counts only; they can change at once because the reader threads keep enqueuing.
    /// </summary>
    public int UpdateQueueCount => updateQueue.Count;
    public int SslQueueCount => sslQueue.Count;

    /// <summary>
    /// Swaps in new empty queues, dropping every message not yet processed.
    /// </summary>
    public void ClearQueues() {
        sslQueue = new ConcurrentQueue<string>();
        updateQueue = new ConcurrentQueue<string>();
    }

    #endregion
    /// <summary>
    /// Drains the secure queue before the update queue on each physics step, so secure messages
    /// waiting at the same time are applied first.
    /// </summary>
    private void FixedUpdate() {
        ProcessSSLQueue();
        ProcessUpdateQueue();
    }

    //get a new list for this, as this list is iterated through outside of Communicator, and I don't want to lock
    public List<long> GetPlayersToRemove() {
        // Copies and clears under the lock, so each ID is handed out once and the caller can
        // iterate its copy while more IDs are added.
        lock(_playerToRemoveLock) {
            List<long> playerList = new List<long>(playersToRemove);
            playersToRemove.Clear();
            return playerList;
        }
    }

    /// <summary>
    /// Tells the server the player with this ID has left the scene; unlike SendPingPongCommand this
    /// request goes over the update socket.
    /// </summary>
    public void RemoveKnownPlayer(long id) {
        //here's the format of the request
        //{"command":"p", "playerID":<id>}
        //<id> is the player id that has expired / left this scene

        Dictionary<string,object> messageDict = new Dictionary<string,object>();
        messageDict.Add("command", "p");
        messageDict.Add("playerID",id);
        string messageString = Json.Serialize(messageDict);

        SendToUpdateSocket(messageString);
    }

    /// <summary>
    /// Same request for an NPC, keyed by inhabitantID, also sent over the update socket.
    /// </summary>
    public void RemoveKnownNPC(long id) {
        //here's the format of the request
        //{"command":"e", "inhabitantID":<id>}
        //<id> is the inhabitant id that has expired / left this scene

        Dictionary<string, object> messageDict = new Dictionary<string, object>();
        messageDict.Add("command", "e");
        messageDict.Add("inhabitantID", id);
        string messageString = Json.Serialize(messageDict);

        SendToUpdateSocket(messageString);
    }

    //the socket threads only queue the data they receive
    //Communicator.FixedUpdate drains the queues into Communicator.Process
    private void Process(string s, Communicator.Source source) {
        // Deserializes one JSON message and runs the handler for each top-level key; a message can
        // carry several keys, which are handled in the dictionary's enumeration order.
        Dictionary<string, object> updateDict = new Dictionary<string, object>();
        try {
            // MiniJSON returns integers as long and decimals as double, which is why handlers
            // unbox with (long) or (double) before narrowing; a JSON array or other non-object
            // gives null here.
            updateDict = Json.Deserialize(s) as Dictionary<string, object>;
        }
        catch(Exception e) {
            // When parsing throws, updateDict keeps the empty dictionary created above, so the
            // loop below does nothing.
            Debug.LogError("Communicator.Process: Exception Deserializing updateDict: " + e);
            Debug.LogError("JSON: " + s);
        }

        if(updateDict == null) return;

        // A value of the wrong JSON type, such as an integer where a handler unboxes a double,
        // throws InvalidCastException out of Process and the keys after it in this message are not
        // handled.
        foreach(KeyValuePair<string, object> kvp in updateDict) {
            switch(kvp.Key) {
                //player stats (for zoomed in player, the game character):
                case "s":
                    // Hero, ActivePlayers, ActiveNPCs, Party and the UI scripts are reached
                    // through their static current instances, so they must exist in the loaded
                    // scene before updates are processed.
                    Hero.current.ProcessHero((Dictionary<string, object>)kvp.Value);
                    break;
                //see other players on client (updates twice a second)
                case "p":
                    // The hero's current zoneId is passed along with the player and NPC data.
                    ActivePlayers.current.ProcessPlayers((Dictionary<string, object>)kvp.Value, Hero.current.zoneId);
                    break;
                //see other inhabitants on the client (updates twice a second)
                case "n":
                    ActiveNPCs.current.ProcessNPCs((Dictionary<string, object>)kvp.Value, Hero.current.zoneId);
                    break;
                //Quest Marker over head
                case "qa":
                    ActiveNPCs.current.ProcessQuestAdvertisement((Dictionary<string,object>)kvp.Value);
                    break;
                //active spell effects (spell cast to any active client with player in view)
                case "sc":
                    ProcessSpellCast((Dictionary<string, object>)kvp.Value);
                    break;
                case "sh":
                    ProcessSpellHit((Dictionary<string, object>)kvp.Value);
                    break;
                //move to target
                case "sm":
                    ProcessSpellMoveToTarget((Dictionary<string, object>)kvp.Value);
                    break;
                case "smxy":
                    ProcessSpellMoveXY((Dictionary<string, object>) kvp.Value);
                    break;
                case "se":
                    // Spell end carries the spell ID as a bare JSON number rather than an object,
                    // as do dn, hn, lp and zl below.
                    ProcessSpellEnd((long)kvp.Value);
                    break;
                //item updated
                case "iu":
                    ProcessItemUpdate((Dictionary<string, object>)kvp.Value);
                    break;
                //item added
                case "addi":
                    ProcessItemAdd((Dictionary<string, object>)kvp.Value);
                    break;
                case "uiq":
                    ProcessItemQuantityUpdate((Dictionary<string, object>)kvp.Value);
                    break;
                //item deleted from client, server determines if destroy or drop
                case "di":
                    ProcessDestroyItem((Dictionary<string, object>)kvp.Value);
                    break;
                //see vendor inventory in store window
                case "vinv":
                    ProcessVendorInventory((Dictionary<string, object>)kvp.Value);
                    break;
                case "bbinv":
                    ProcessBuyBackInventory((Dictionary<string, object>)kvp.Value);
                    break;
                //show chat messages in chat window
                case "m":
                    ProcessMessage((Dictionary<string, object>)kvp.Value);
                    break;
                //reset one spell's cooldown
                case "cr":
                    ProcessCooldownReset((Dictionary<string, object>)kvp.Value);
                    break;
                //set one spell's cooldown
                case "ca":
                    ProcessCooldownAdjustment((Dictionary<string, object>)kvp.Value);
                    break;
                case "ctr":
                    ProcessCooldownTrigger((Dictionary<string, object>)kvp.Value);
                    break;
                case "ssw":
                    ProcessSpellSwap((Dictionary<string, object>)kvp.Value);
                    break;
                //player opens conversation with an NPC, gets dialog and options
                case "convo":
                    ProcessConversation((Dictionary<string, object>)kvp.Value);
                    break;
                case "sconvo":
                    ProcessServerInitiatedConversation((Dictionary<string, object>)kvp.Value);
                    break;
                //Player accepted a new quest
                case "squest":
                    ProcessQuestStart((Dictionary<string, object>)kvp.Value);
                    break;
                case "qdesc":
                    ProcessQuestDescription((Dictionary<string, object>) kvp.Value);
                    break;
                //One of the goals in a quest the player is doing just completed
                case "cqg":
                    // Quest and treasure IDs arrive as long and are narrowed to int; in the
                    // default unchecked context a value outside the int range is truncated rather
                    // than rejected.
                    ProcessQuestGoalCompletion((int)(long)kvp.Value);
                    break;
                //a quest has been completed
                case "cq":
                    ProcessQuestCompletion((int)(long)kvp.Value);
                    break;
                //progress on a quest goal (e.g. how many mobs a player has killed for a quest)
                case "qgp":
                    ProcessQuestGoalProgress((Dictionary<string, object>)kvp.Value);
                    break;
                //the player got a new quest goal added
                case "aqg":
                    ProcessAddQuestGoal((Dictionary<string, object>)kvp.Value);
                    break;
                //The player has dropped their quest (we'll poll the server for quest progress, but updates if the remote toon drops quest)
                case "dquest":
                    ProcessDropQuest((int)(long)kvp.Value);
                    break;
                //new treasue spot (and related to TreasureMapScript and TreasureNodeScript
                case "treasure":
                    ProcessTreasure((Dictionary<string, object>)kvp.Value);
                    break;
                case "tpiece":
                    ProcessAddTreasureMapPiece((int)(long)kvp.Value);
                    break;
                case "tdepth":
                    ProcessTreasueDepthDugUpdate((Dictionary<string, object>)kvp.Value);
                    break;
                case "tclaimed":
                    ProcessTreasureClaimed((int)(long)kvp.Value);
                    break;
                //entered a portal that can change zones
                case "zt":
                    ProcessZoneTrigger((Dictionary<string, object>)kvp.Value);
                    break;
                case "nspeak":
                    ProcessNPCSpeak((Dictionary<string, object>)kvp.Value);
                    break;
                case "pspeak":
                    ProcessPlayerSpeak((Dictionary<string, object>)kvp.Value);
                    break;
                //List of instances available for a particular dungeon / quest
                case "isessions":
                    ProcessInstanceSessions((Dictionary<string, object>)kvp.Value);
                    break;
                //Party leader clicked an instance to go into
                case "lii":
                    ProcessLeaderInInstance((Dictionary<string, object>)kvp.Value);
                    break;
                //Results from searching for a specific player
                case "psr":
                    ProcessPlayerSearchResults((Dictionary<string, object>)kvp.Value);
                    break;
                //Initial NPCs to load on the zone
                case "inpcs":
                    ProcessInitialNPCs((Dictionary<string, object>)kvp.Value);
                    break;
                case "pspell":
                    ProcessPersistentSpell((Dictionary<string, object>)kvp.Value);
                    break;
                //server telling us we should log off / quit
                case "logout":
                    Debug.LogWarning("Communicator: LogOff command recieved from server");
                    Hero.current.LogOffFromServer();
                    break;
                //party member updates
                case "up":
                    Party.current.UpdatePartyMembers((Dictionary<string, object>)kvp.Value);
                    break;
                case "pi":
                    Hero.current.ReceivePartyInvite((Dictionary<string, object>)kvp.Value);
                    break;

                case "zc":
                    ProcessZoneChange((Dictionary<string, object>)kvp.Value);
                    break;
                case "dn":
                    ActiveNPCs.current.KillDeadNPC((long)kvp.Value);
                    break;
                case "hn":
                    ActiveNPCs.current.RemoveHiddenNPC((long)kvp.Value);
                    break;
                case "lp":
                    ActivePlayers.current.LogOutPlayer((long)kvp.Value);
                    break;
                case "zl":
                    ActivePlayers.current.EndPlayer((long)kvp.Value);
                    break;
                // Unknown keys are logged with the whole message and skipped; the remaining keys
                // are still handled.
                default:
                    Debug.Log("Garbage data received: " + s);
                    break;
            }
        }
    }

    /// <summary>
    /// The small Process methods below unwrap one payload and forward it to the scene object that
    /// owns that data.
    /// </summary>
    public void ProcessInitialNPCs(Dictionary<string, object> entries) {
        ActiveNPCs.current.ProcessInitialNPCs(entries);
    }

    private void ProcessPlayerSearchResults(Dictionary<string, object> entries) {
        PlayerSearchScript.current.Process(entries);
    }

    private void ProcessLeaderInInstance(Dictionary<string, object> entries) {
        InstancePartyMemberEnterScript.current.Process(entries);
    }

    private void ProcessInstanceSessions(Dictionary<string, object> entries) {
        InstanceManagerUIScript.current.Process(entries);
    }

    private void ProcessNPCSpeak(Dictionary<string, object> speechDict) {
        ActiveNPCs.current.NPCSpeak(speechDict);
    }

    private void ProcessPlayerSpeak(Dictionary<string, object> speechDict) {
        ActivePlayers.current.PlayerSpeak(speechDict);
    }

    private void ProcessTreasureClaimed(int treasureID) {
        Hero.current.UpdateClaimedTreasure(treasureID);
    }

    private void ProcessTreasueDepthDugUpdate(Dictionary<string, object> treasureDict) {
        Hero.current.UpdateTreasureDugDepth(treasureDict);
    }

    private void ProcessAddTreasureMapPiece(int treasureID) {
        Hero.current.AddTreasureMapPiece(treasureID);
    }

    private void ProcessTreasure(Dictionary<string, object> treasureDict) {
        Hero.current.AddTreasure(treasureDict);
    }

    private void ProcessDropQuest(int questID) {
        Hero.current.DropQuest(questID);
    }

    private void ProcessAddQuestGoal(Dictionary<string, object> goalDict) {
        Hero.current.AddQuestGoal(goalDict);
    }

    private void ProcessQuestGoalProgress(Dictionary<string, object> triggerDict) {
        Hero.current.UpdateQuestGoalProgress(triggerDict);
    }

    private void ProcessZoneTrigger(Dictionary<string,object> triggerDict) {
        ZoneManager.current.ZoneTriggerFromDict((triggerDict));
    }

    private void ProcessQuestCompletion(int questID) {
        Hero.current.UpdateCompletedQuest(questID);
    }

    private void ProcessQuestGoalCompletion(int questGoalID) {
        Hero.current.UpdateCompletedQuestGoal(questGoalID);
    }

    private void ProcessQuestDescription(Dictionary<string,object> descDict) {
        Hero.current.UpdateQuestDescription(descDict);
    }

    /// <summary>
    /// Builds the Quest from the payload before handing it to the hero.
    /// </summary>
    private void ProcessQuestStart(Dictionary<string, object> questDict) {
        Quest q = new Quest();
        q.PopulateFromDict(questDict);
        Hero.current.StartQuest(q);
    }

    private void ProcessConversation(Dictionary<string, object> convoDict) {
        Conversation c = new Conversation();
        c.PopulateFromDict(convoDict);
        ConversationUIScript.current.ShowConversation(c);
    }

    /// <summary>
    /// Unlike ProcessConversation, a server-started conversation is opened through UI together with
    /// the NPC's game object, looked up by npcID in ActiveNPCs.
    /// </summary>
    private void ProcessServerInitiatedConversation(Dictionary<string, object> convoDict) {
        Conversation c = new Conversation();
        c.PopulateFromDict(convoDict);
        Debug.Log("Communicator->ProcessConversation:");
        Debug.Log("ID: " + c.id);
        Debug.Log("Script: " + c.script);
        Debug.Log("NPC ID: " + c.npcID);
        GameObject npc = ActiveNPCs.current.GetNPCFromID(c.npcID);
        UI.current.OpenConversation(npc, c);
    }

    /// <summary>
    /// Handles the server's answer to a zone transport. Key s tells whether the move is allowed, zi
    /// is the zone index and x, y the arrival point.
    /// </summary>
    private void ProcessZoneChange(Dictionary<string, object> updateDict) {
        if(updateDict == null) return;

        foreach(KeyValuePair<string, object> kvp in updateDict) {
            Debug.Log("Communicator.ProcessZoneChange: Key: " + kvp.Key);
        }


        // A missing s, zi, x or y key throws KeyNotFoundException out of Process, and x and y must
        // be JSON decimals because they are unboxed as double.
        if((bool)updateDict["s"]) {
            Debug.Log("Loading zone: " + updateDict["zi"] + " coordinates " + ((double) updateDict["x"]) + ", " + ((double) updateDict["y"]));
            Hero.current.selectedGameObject = null;
            // Arrival coordinates are stored in static fields on SceneLoader, which survive the
            // scene load.
            SceneLoader.sceneChangedX = (float) (double) updateDict["x"];
            SceneLoader.sceneChangedY = (float) (double) updateDict["y"];
            // Stops both queue drains, the secure reader loop and the hero's outgoing updates, so
            // nothing is applied to the new scene while it loads; the secure loop exits after its
            // current read returns.
            processUpdates = false;
            sslRun = false;
            // Marks the new zone's initial NPC list as not yet received.
            ActiveNPCs.initialNPCsLoaded = false;
            Hero.current.sendUpdates = false;
            // ZoneTypes maps the zone index to the scene to load; this instance survives the load
            // through DontDestroyOnLoad.
            SceneManager.LoadScene(ZoneTypes.GetZone((int) (long) updateDict["zi"]));
        }
        else {
            UI.current.Alert("You are not able to use this transport");
        }
    }

    /// <summary>
    /// Collects the cast fields from the payload, leaving an empty string, 0 or 0f for any key that
    /// is absent, and passes them to SpellCast; keys it does not know are ignored.
    /// </summary>
    void ProcessSpellCast(Dictionary<string,object> spell) {
        string sourceType = "";
        long sourceId = 0;
        long spellTypeId = 0;
        string targetType = "";
        long targetId = 0;
        float x = 0;
        float y = 0;
        float duration = 0;
        float actionRadius = 0f;
        long spellId = 0;

        foreach(KeyValuePair<string,object> kvp in spell) {
            switch(kvp.Key) {
                case "st":
                    sourceType = (string) kvp.Value;
                    break;
                case "sid":
                    sourceId = (long) kvp.Value;
                    break;
                case "spt":
                    spellTypeId = (long) kvp.Value;
                    break;
                case "tt":
                    targetType = (string) kvp.Value;
                    break;
                case "tid":
                    targetId = (long) kvp.Value;
                    break;
                case "x":
                    x = (float) (double) kvp.Value;
                    break;
                case "y":
                    y = (float) (double) kvp.Value;
                    break;
                case "d":
                    duration = (float) (double) kvp.Value;
                    break;
                case "ar":
                    actionRadius = (float) (double) kvp.Value;
                    break;
                case "spid":
                    spellId = (long) kvp.Value;
                    break;
            }
        }

        SpellCast(sourceType, sourceId, spellTypeId, targetType, targetId, x, y, duration, actionRadius, spellId);
    }

    /// <summary>
    /// Unlike ProcessSpellCast, all four keys are required: a missing key or a wrong type is caught
    /// and logged along with the fields read so far, and no hit is shown.
    /// </summary>
    void ProcessSpellHit(Dictionary<string, object> spell) {
        long spellTypeId = 0;
        string targetType = "";
        long targetId = 0;
        double amount = 0;

        //the type of spell called
        try {
            spellTypeId = (long)spell["spt"];
            //"p" for player, "n" for NPC (targets can't be items, only entities with HP);
            targetType = (string)spell["tt"];
            //the ID for the inhabitant targeted
            targetId = (long)spell["tid"];
            //amount of damage to apply (can be positive for damage, or negative for healing)
            amount = (double)spell["a"];
            SpellHit(spellTypeId, targetType, targetId, amount);
        }
        catch(Exception e) {
            Debug.Log("Communicator->ProcessSpellHit: Exception: " + e);
            Debug.Log("Communicator->ProcessSpellHit: spellTypeId: " + spellTypeId);
            Debug.Log("Communicator->ProcessSpellHit: targetType: " + targetType);
            Debug.Log("Communicator->ProcessSpellHit: targetId: " + targetId);
            Debug.Log("Communicator->ProcessSpellHit: amount: " + amount);
        }
    }

    /// <summary>
    /// Moves the hero one step toward an x, y point for a movement spell. spellMoving is true only
    /// while this method runs, because the finally block always clears it.
    /// </summary>
    private void ProcessSpellMoveXY(Dictionary<string, object> spellMove) {
        try {
            Hero.current.spellMoving = true;
            string moveCommand = (string)spellMove["mc"];
            float speed = (float)(double)spellMove["s"];
            float x = (float)(double)spellMove["x"];
            float y = (float)(double)spellMove["y"];

            // An endmove payload still has to carry s, x and y, since they are read before this
            // check.
            if(moveCommand == "endmove") {
                Hero.current.spellMoving = false;
                return;
            }

            if(Hero.current.selectedGameObject != null && Hero.current.selectedGameObject.GetComponent<Inhabitant>() != null) {
                Hero.current.FaceTarget(Hero.current.selectedGameObject);
            }

            // Vector3.MoveTowards moves at most Time.deltaTime * speed and never past the point;
            // called from FixedUpdate, deltaTime is the fixed step, so with a 0.02 step and speed
            // 5 each message moves the hero 0.1 units.
            Hero.current.transform.position = Vector3.MoveTowards(Hero.current.transform.position, new Vector3(x, y), Time.deltaTime * speed);
            Hero.current.spellMoving = false;
        }
        catch(Exception e) {
            Debug.Log("Communicator->ProcessSpellMoveXY: Exception: " + e);
        }
        finally {
            Hero.current.spellMoving = false;
        }


    }
    /// <summary>
    /// Moves the hero one step toward a player (p) or NPC (n), where a p target with the hero's own
    /// ID resolves to the hero itself. An unknown type or a target that is not found leaves the
    /// hero where it is.
    /// </summary>
    private void ProcessSpellMoveToTarget(Dictionary<string,object> spellMove) {
        try {
            Hero.current.spellMoving = true;
            string targetType = (string)spellMove["tt"];
            // The ID is narrowed to int for the player and NPC lookups.
            int targetId = (int)(long)spellMove["tid"];
            float speed = (float)(double)spellMove["s"];
            GameObject go = null;

            if(targetType == "p") {
                if(targetId == Hero.current.inhabitantID) go = Hero.current.gameObject;
                else {
                    go = activePlayers.GetPlayerFromID(targetId);
                }
            }
            else if(targetType == "n") {
                go = activeNPCs.GetNPCFromID(targetId);
            }
            if(go != null) {
                // The hero faces the target both before and after the step, so the facing matches
                // the new position.
                Hero.current.FaceTarget(go);
                Hero.current.transform.position = Vector3.MoveTowards(Hero.current.transform.position, go.transform.position, Time.deltaTime * speed);
                Hero.current.FaceTarget(go);
            }

            Hero.current.spellMoving = false;
        }
        catch(Exception e) {
            Debug.Log("Communicator->ProcessSpellMoveToTarget: Exception: " + e);
        }
        finally {
            Hero.current.spellMoving = false;
        }
    }

    /// <summary>
    /// f and t are the source and target slot numbers, and s says whether the swap involves the
    /// spell bar.
    /// </summary>
    void ProcessItemUpdate(Dictionary<string, object> itemDict) {
        int sourceSlot = (int)((long)itemDict["f"]);
        int targetSlot = (int)((long)itemDict["t"]);
        bool swappingSpellbar = (bool)itemDict["s"];

        Hero.current.ItemSlotSwap(sourceSlot, targetSlot, swappingSpellbar);
    }

    /// <summary>
    /// Builds the Item from the payload before adding it to the hero's inventory.
    /// </summary>
    void ProcessItemAdd(Dictionary<string,object> itemDict) {
        Item item = new Item();
        item.PopulateFromDictionary(itemDict);
        Hero.current.AddItem(item);
    }

    void ProcessItemQuantityUpdate(Dictionary<string, object> quantDict) {
        int slot = (int)(long)quantDict["slot"];
        int quantity = (int)(long)quantDict["quantity"];

        Hero.current.UpdateItemQuantity(slot, quantity);
    }

    /// <summary>
    /// Keys slot, id and method are all required integers; id is passed to the hero as the item's
    /// location and method as how it is removed.
    /// </summary>
    void ProcessDestroyItem(Dictionary<string, object> itemDict) {
        int sourceSlot = (int)((long)itemDict["slot"]);
        int sourceLocation = (int)((long)itemDict["id"]);
        int sourceMethod = (int)(long)itemDict["method"];

        Hero.current.Destroy(sourceSlot, sourceLocation, sourceMethod);
    }

    /// <summary>
    /// Stores the vendor's inventory on the store panel's script before switching to buy mode, so
    /// the view is built from the new data.
    /// </summary>
    void ProcessVendorInventory(Dictionary<string, object> vendorInv) {
        StoreUISCript store = UI.current.storePanel.GetComponent<StoreUISCript>();
        store.vendorInventory = vendorInv;
        store.EnterBuyMode();
    }

    /// <summary>
    /// Stores the buy-back list and redraws the store without changing its mode.
    /// </summary>
    void ProcessBuyBackInventory(Dictionary<string, object> bbInv) {
        StoreUISCript store = UI.current.storePanel.GetComponent<StoreUISCript>();
        store.buyBackInventory = bbInv;
        store.RefreshView();
    }

    /// <summary>
    /// Routes a chat or system message by type: 1 is a plain alert, 2 floats the text above the
    /// speaker, 3 slides in an alert; other types are dropped.
    /// </summary>
    void ProcessMessage(Dictionary<string, object> messageDict) {
        ClientMessage m = new ClientMessage(messageDict);
        if(m.type == 1) {
            UI.current.Alert(m.text);
        }
        else if(m.type == 2) {
            // Speaker type 1 is a player; the hero's own messages go straight to the hero, and
            // others are looked up in ActivePlayers and dropped if that player is not present.
            if(m.fromInhabitantType == 1 && m.fromInhabitantID == Hero.current.inhabitantID) {
                Hero.current.FlyAwayMessage(m);
            }
            else if(m.fromInhabitantType == 1) {
                GameObject player = ActivePlayers.current.GetPlayerFromID(m.fromInhabitantID);
                if(player != null) {
                    Player p = (Player)player.GetComponent<Inhabitant>();
                    if(p != null) {
                        p.FlyAwayMessage(m);
                    }
                }
            }
            else if(m.fromInhabitantType == 2 || m.fromInhabitantType == 3) {
                // Speaker types 2 and 3 are both looked up in ActiveNPCs and dropped if not found.
                GameObject npcObject = ActiveNPCs.current.GetNPCFromID(m.fromInhabitantID);
                if(npcObject != null) {
                    //FlyAwayMessage is in Inhabitant, but we need a NPC instance, as
                    //it's not a polymorphic function (Inhabitant is an abstract class)
                    NPC n = (NPC)npcObject.GetComponent<Inhabitant>();
                    if(n != null) {
                        n.FlyAwayMessage(m);
                    }
                }
            }
        }
        else if(m.type == 3) {
            UI.current.SlideInAlert(m);
        }
    }

    /// <summary>
    /// b is the spell bar slot and stid the spell type to put in it.
    /// </summary>
    void ProcessSpellSwap(Dictionary<string, object> messageDict) {
        int spellBarSlot = (int)((long)messageDict["b"]);
        int spellTypeID = (int)((long)messageDict["stid"]);
        Debug.Log("Communicator->ProcessSpellSwap: Server change spell button " + spellBarSlot + " Spell Type ID to " + spellTypeID);
        Hero.current.ChangeSpellbarSpell(spellBarSlot, spellTypeID);
    }

    /// <summary>
    /// Only the values are used here, each being a spell number whose cooldown is reset; the keys
    /// are ignored.
    /// </summary>
    void ProcessCooldownReset(Dictionary<string,object> entries) {
        //[<spellNumber1>,<spellNumber2>] = reset
        foreach(KeyValuePair<string,object > kvp in entries) {
            Debug.Log("Server telling client to reset cooldown for spell " + kvp.Value);
            Hero.current.ResetSpellCooldown((int)((long)kvp.Value));
        }
    }

    /// <summary>
    /// Here the key is the spell position as text and the value the cooldown left; for example
    /// {"2": 4.5} sets position 2's cooldown to 4.5.
    /// </summary>
    void ProcessCooldownAdjustment(Dictionary<string, object> entries) {
        //"spell number": <cooldown left>
        foreach(KeyValuePair<string, object> kvp in entries) {
            Debug.Log("Server telling client to set cooldown for spell " + kvp.Key + " to " + kvp.Value);
            // int.Parse throws FormatException on a non-numeric key, and that exception leaves
            // Process.
            int spellPos = int.Parse(kvp.Key);
            Hero.current.SetSpellCooldown(spellPos, (float)((double)kvp.Value));
        }
    }

    /// <summary>
    /// Like the reset, only values are read, each a spell number whose cooldown is started.
    /// </summary>
    void ProcessCooldownTrigger(Dictionary<string, object> entries) {
        //[<spellNumber1>,<spellNumber2>] = trigger
        foreach(KeyValuePair<string, object> kvp in entries) {
            Debug.Log("Server telling client to trigger cooldown for spell " + kvp.Value);
            Hero.current.TriggerSpellCooldown((int)((long)kvp.Value));
        }
    }

    /// <summary>
    /// Guards activeSpellEffects, which AddSpell, RemoveSpell, ProcessSpellEnd and
    /// ProcessPersistentSpell all touch.
    /// </summary>
    private readonly object _activeSpellEffectsLock = new object();
    /// <summary>
    /// Effects registered through AddSpell; ProcessSpellEnd searches them by spellID.
    /// </summary>
    public List<SpellEffect> activeSpellEffects = new List<SpellEffect>() ;

    public void RemoveSpell(SpellEffect spell) {
        lock(_activeSpellEffectsLock) {
            activeSpellEffects.Remove(spell);
        }
    }

    public void AddSpell(SpellEffect spell) {
        lock(_activeSpellEffectsLock) {
            activeSpellEffects.Add(spell);
        }
    }

    /// <summary>
    /// Ends the first registered effect whose spellID matches; an unknown ID does nothing, and null
    /// entries are skipped.
    /// </summary>
    void ProcessSpellEnd(long spellID) {
        Debug.LogWarning("Communicator.ProcessSpellEnd: Ending spell ID: " + spellID);
        lock(_activeSpellEffectsLock) {
            SpellEffect defunctSpell = null;
            //we cannot remove spells in the middle of looping
            foreach(SpellEffect se in activeSpellEffects) {
                if(se == null) continue;
                if(se.spellID == spellID) {
                    defunctSpell = se;
                    break;
                }
            }

            // EndAppear is called only after the effect has left the list, still under the lock.
            if(defunctSpell != null) {
                activeSpellEffects.Remove(defunctSpell);
                defunctSpell.EndAppear();
            }
        }
    }

    public void ProcessPersistentSpell(Dictionary<string,object> spells) {
        //List of spells that are moving / persisting in the zone because the player just came into the zone
        //spells have a time limit (i.e. they expire naturally)
        //the types of spells I'm thinking of are:
        //* arrow shots that are in mid-air
        //* Class Ally's that were cast before coming into the zone
        //Spell.cs Cast() has the basics of processing the spell, so we'll use the spell above Cast in the inheritance heirarchy
        //to bring this data into the spell, and bypass Cast for this import.


        //LOCK FOR ACCESS WITH SPELL ENDS:
        lock(_activeSpellEffectsLock) {
            // The whole import holds the lock, and C# locks are reentrant, so a call back into
            // AddSpell or RemoveSpell from CastOnClient on this thread would not block; long.Parse
            // below throws on a non-numeric key.
            foreach(KeyValuePair<string,object> kvp in spells) {
                //Each spell dictionary
                Dictionary<string,object> spellDict = (Dictionary<string,object>)kvp.Value;

                //dictionary "key" is transferred over to Spell.spellID
                long kvpSpellID = long.Parse(kvp.Key);

                //parsing spell dictionary data
                int spellTypeId = 0;
                float castToX = 0f;
                float castToY = 0f;
                float duration = 0f;
                GameObject target = null;
                string targetType = "";
                int targetID = 0;
                float aoeRange = 0f;
                int zoneID = 0;


                // Absent keys keep the defaults above; only st, zid, x, y, d, ar, tt and tid are
                // read.
                foreach(KeyValuePair<string,object> kvp2 in spellDict) {
                    if(kvp2.Key == "st") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): Spell Type ID is: " + kvp2.Value);
                        spellTypeId = (int)((long)kvp2.Value);
                    } else if(kvp2.Key == "zid") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): Zone ID is: " + kvp2.Value);
                        zoneID = (int)((long)kvp2.Value);
                    } else if(kvp2.Key == "x") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): X coord is: " + kvp2.Value);
                        castToX = (float)((double)kvp2.Value);
                    } else if(kvp2.Key == "y") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): Y coord is: " + kvp2.Value);
                        castToY = (float)((double)kvp2.Value);
                    } else if(kvp2.Key == "d") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): duration is: " + kvp2.Value);
                        duration = (float)((double)kvp2.Value);
                    } else if(kvp2.Key == "ar") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): AoE Range is: " + kvp2.Value);
                        aoeRange = (float)((double)kvp2.Value);
                    } else if(kvp2.Key == "tt") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): spell has target and target type is: " + kvp2.Value);
                        targetType = (string)((string)kvp2.Value);
                    } else if(kvp2.Key == "tid") {
                        Debug.Log("Communicator.ProcessPersistentSpell(): spell has target and target ID is: " + kvp2.Value);
                        targetID = (int)((long)kvp2.Value);
                    }
                }

                // A target is looked up only when both an ID above zero and a type are present.
                // The hero's own ID is checked before the type, so it matches the hero whatever
                // type was sent.
                if(targetID > 0 && targetType != "") {
                    if(targetID == Hero.current.inhabitantID) target = Hero.current.gameObject;
                    else if(targetType == "p") {
                        target = ActivePlayers.current.GetPlayerFromID(targetID);
                    }
                    else if(targetType == "n") {
                        target = ActiveNPCs.current.GetNPCFromID(targetID);
                    }

                }

                // If the hero is no longer in the spell's zone, this return ends the whole import,
                // so the remaining spells in the payload are not cast either; a spell without a
                // zid key counts as zone 0.
                if(Hero.current.zoneId != zoneID) {
                    Debug.Log("SpellEffect: Zone changed while processing persistent spell, ending processing");
                    return;
                }

                // Spell.Get gives the spell for this type ID, and the payload's position, ID,
                // duration and range are copied onto it before CastOnClient.
                Spell s = Spell.Get(spellTypeId);
                if(target != null)
                    s.target = target;
                s.castToX = castToX;
                s.castToY = castToY;
                s.spellID = kvpSpellID;
                s.spellDuration = duration;
                s.aoeRange = aoeRange;

                s.CastOnClient(false);
            }
        }
    }

    /// <summary>
    /// Resolves source and target to game objects and starts the spell on the client. A type of p
    /// or n whose object cannot be found drops the whole cast; any other type, such as an empty
    /// string, leaves that end null and the cast goes ahead, for example with only the x, y point.
    /// </summary>
    void SpellCast(string sourceType, long sourceID, long spellTypeID, string targetType, long targetID, float x, float y, float duration, float aoeRange, long spellID) {
        GameObject source = null;
        GameObject destination = null;

        // The hero's own ID is matched first because the hero is not looked up through
        // ActivePlayers.
        if(sourceType == "p") {
            if(sourceID == Hero.current.inhabitantID) {
                source = Hero.current.gameObject;
            }
            else {
                source = activePlayers.GetPlayerFromID(sourceID);
            }
            if(source == null) return;
        }
        else if(sourceType == "n") {
            source = activeNPCs.GetNPCFromID(sourceID);
            if(source == null) return;
        }

        if(targetType == "p") {
            if(targetID == Hero.current.inhabitantID) {
                destination = Hero.current.gameObject;
            } else {
                destination = activePlayers.GetPlayerFromID(targetID);
            }
            if(destination == null) return;
        }
        else if(targetType == "n") {
            destination = activeNPCs.GetNPCFromID(targetID);
            if(destination == null) return;
        }

        // The server's spell type ID is narrowed to int for the lookup.
        Spell s = Spell.Get((int)spellTypeID);
        if(s == null) {
            Debug.LogError("Communicator.SpellCast: Can't find spell by ID from server, something's wrong, ignoring spell");
            return;
        }

        // source and target can still be null here when their type was neither p nor n.
        s.source = source;
        s.target = destination;
        s.castToX = x;
        s.castToY = y;
        s.spellID = spellID;
        s.spellDuration = duration;
        s.aoeRange = aoeRange;
        s.CastOnClient(false);
    }

    /// <summary>
    /// Shows a floating "name: amount" label on the target; for example a spell whose effect object
    /// is named Fireball hitting for 12.5 shows "Fireball: 12.5". Targets that are not found are
    /// skipped and logged.
    /// </summary>
    void SpellHit(long spellTypeId, string targetType, long targetId, double amount) {
        GameObject target = null;

        if(targetType == "p") {
            if(targetId == Hero.current.inhabitantID) {
                target = Hero.current.gameObject;
            } else {
                target = activePlayers.GetPlayerFromID(targetId);
            }
        }
        else if(targetType == "n") {
            target = activeNPCs.GetNPCFromID(targetId);
        }

        if(target != null) {
            // The label uses the name of the spell type's effect object, read through its
            // SpellInfoScript component.
            SpellInfoScript si = SpellTypes.current.GetSpellEffect((int)spellTypeId).GetComponent<SpellInfoScript>();
            Inhabitant targetActor = target.GetComponent<Inhabitant>();
            ClientMessage cm = new ClientMessage();
            cm.text = si.name + ": " + amount;
            // Red is used for every amount, including negative ones.
            cm.color = Color.red;
            targetActor.FlyAwayMessage(cm);
        }
        else {
            Debug.Log("Spell Hit from server for enemy that's already dead, ignoring.");
        }
    }

    /// <summary>
    /// Sends {"command":"ping"} through CommandComm, the secure channel, rather than the update
    /// socket; a write failure is only logged.
    /// </summary>
    public void SendPingPongCommand() {
        Debug.Log("Sending ping/pong request to server");
        Dictionary<string, object> messageDict = new Dictionary<string, object>();
        messageDict.Add("command", "ping");
        string messageString = Json.Serialize(messageDict);
        Debug.Log("Sending ping command: " + messageString);

        try {
            CommandComm.WriteLine(messageString);
        }
        catch(Exception e) {
            Debug.Log("Communicator->SendPingPongCommand Exception: " + e);
        }
    }
}
