/*
 * Start loads the locally controlled hero's stats, spell bar, party, zone, items, quests and
 * treasure maps from the static playerData dictionary, and BeginSendingReceivingUpdates later
 * unlocks movement and the position feed. On each FixedUpdate, GlobalSpellTick counts cooldown and
 * buff timers down to zero by wall-clock time, and SendUpdate writes a changed position or facing,
 * or a keep-alive, to the update socket. Incoming changes arrive through methods such as
 * ProcessHero, Destroy, ItemSlotSwap and the quest and treasure updaters. These edit the shared
 * lists under one lock per list and refresh open panels. Request senders such as Equip or SendBuy
 * change no local item state.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Several members used here are declared outside this class: hp, facing, moving, movingDirection,
/// lastTick, globalCooldown, stuns, alive, stealthed, tacticalAdvantages and UpdateCommon. Other
/// code reaches this instance through the static current field, and several methods here use
/// Hero.current instead of this. That only works while a single Hero exists.
/// </summary>
public class Hero : Inhabitant
{
    /// <summary>
    /// There is one lock object per shared structure: inventory, zoneGoals, the field writes in
    /// UpdateHero, quests, treasureProgress, and the socket write in SendUpdate. A C# lock is
    /// reentrant on the same thread. That is why UpdateItemQuantity can call GetItemBySlot, which
    /// takes _inventoryLock again, while it already holds that lock.
    /// </summary>
    private readonly object _inventoryLock = new object();
    private readonly object _zoneGoalsLock = new object();
    private readonly object _updateLock = new object();
    private readonly object _questLock = new object();
    private readonly object _treasureLock = new object();
    private readonly object _updateWriteLock = new object();

    /// <summary>
    /// Must be filled before Start runs. LoadPlayer indexes it directly and unboxes with hard
    /// casts, so every key it names must be present and must hold the exact boxed type: long for
    /// integers, double for decimals, bool, string, or a nested dictionary. Otherwise
    /// KeyNotFoundException or InvalidCastException aborts the load partway through.
    /// </summary>
    public static Dictionary<string, object> playerData;
    /// <summary>
    /// Assigned in Awake. If more than one Hero is ever awake, the last one to run Awake is the one
    /// every Hero.current reference sees.
    /// </summary>
    public static Hero current;
    /// <summary>
    /// Upper value in seconds for treasureDigCooldown, which GlobalSpellTick counts down to zero
    /// like the spell timers.
    /// </summary>
    public const float _treasureDigCooldownMax = 2f;
    public const float _stealthSpeedModifer = 0.5f;
    /// <summary>
    /// Spell type ids of the long buffs that SpellBarAssignmentUIScript ends early when their spell
    /// leaves the spell bar.
    /// </summary>
    public const int _darkPurposeC = DarkPurpose._spellTypeID;
    public const int _revengeC = Revenge._spellTypeID;
    public const int _darkShieldC = ShieldOfLight._spellTypeID;
    public const int _lifeAfterDeathC = LifeAfterDeath._spellTypeID;

    /// <summary>
    /// While this is true, CanMove refuses movement regardless of every other condition.
    /// </summary>
    public bool inScriptedEvent = false;

    //Character Stats
    public int xp;
    /// <summary>
    /// Loaded from playerData at start and overwritten whenever an "inCombat" key reaches
    /// UpdateHero.
    /// </summary>
    public bool inCombat;
    public int raceId;
    bool newChar;
    public string sex;

    //Zone Stats
    public string zoneName = "";
    public string zoneDescription = "";
    /// <summary>
    /// Keyed by goal id. Each value is itself a dictionary: UpdateZoneGoals overwrites its "c"
    /// entry and reads its "n" entry for the completion alert text.
    /// </summary>
    public Dictionary<string, object> zoneGoals = new Dictionary<string, object>();
    /// <summary>
    /// Filled from playerData and handed unchanged to
    /// ZoneManager.TriggerPreviouslyTriggeredZoneTriggers at the end of LoadPlayer.
    /// </summary>
    public Dictionary<string, object> zoneTriggers = new Dictionary<string, object>();
    /// <summary>
    /// Every method in this class that walks or edits this list takes _questLock first. Nearly all
    /// of them follow a change with ActiveNPCs.CheckForQuestTurnIns.
    /// </summary>
    public List<Quest> quests = new List<Quest>();
    /// <summary>
    /// Raw "fullInventory" dictionary kept from load. Its keys are slot numbers written as strings,
    /// and LoadInitialInventory turns each entry into an Item.
    /// </summary>
    public Dictionary<string, object> initialInventory = new Dictionary<string, object>();

    //Cooldowns // in number of seconds
    public float swordSlashCooldown;
    /// <summary>
    /// Each ability has a pair of fields. The plain Cooldown field holds seconds still to wait:
    /// GlobalSpellTick decreases it, and GetSpellCooldown or SetSpellCooldown read and write it.
    /// The Max field holds the full length last applied, which GetCooldownMax returns and
    /// TriggerSpellCooldown overwrites on every cast.
    /// </summary>
    public float swordSlashCooldownMax;
    public float precisionStrikeCooldown;
    public float precisionStrikeCooldownMax;
    public float whirlCooldown;
    public float whirlCooldownMax;
    public float bloodRageCooldown;
    public float bloodRageCooldownMax;
    public float mockCooldown;
    public float mockCooldownMax;
    public float shieldSmashCooldown;
    public float shieldSmashCooldownMax;
    public float diveCooldown;
    public float diveCooldownMax;
    public float steelSkinnedCooldown;
    public float steelSkinnedCooldownMax;
    public float rushCooldown;
    public float rushCooldownMax;
    public float sliceCooldown;
    public float sliceCooldownMax;
    public float kneeCooldown;
    public float kneeCooldownMax;
    public float maneuverCooldown;
    public float maneuverCooldownMax;
    public float pressAdvantageCooldown;
    public float pressAdvantageCooldownMax;
    
    public float shootCooldown;
    public float shootCooldownMax;
    public float hobbleCooldown;
    public float hobbleCooldownMax;
    public float armorPiercingCooldown;
    public float armorPiercingCooldownMax;
    public float scatterShotCooldown;
    public float scatterShotCooldownMax;
    public float snipeCooldown;
    public float snipeCooldownMax;

    public float throwVialCooldown;
    public float throwVialCooldownMax;
    public float overdoseCooldown;
    public float overdoseCooldownMax;
    public float contagionCooldown;
    public float contagionCooldownMax;
    public float ganbeiCooldown;
    public float ganbeiCooldownMax;
    public float mutateCooldown;
    public float mutateCooldownMax;
    /// <summary>
    /// The claw, bite and pounce timers are keyed by cooldown ids 61, 62 and 63. LoadPlayer reads
    /// no playerData value for them, so they begin each session at zero.
    /// </summary>
    public float mutateClawCooldown;
    public float mutateClawCooldownMax;
    public float mutateBiteCooldown;
    public float mutateBiteCooldownMax;
    public float mutatePounceCooldown;
    public float mutatePounceCooldownMax;

    public float fireballCooldown;
    public float fireballCooldownMax;
    public float engulfCooldown;
    public float engulfCooldownMax;
    public float fireStormCooldown;
    public float fireStormCooldownMax;
    public float phoenixCooldown;
    public float phoenixCooldownMax;
    public float hotterThanHotCooldown;
    public float hotterThanHotCooldownMax;

    public float gushCooldown;
    public float gushCooldownMax;
    public float drenchCooldown;
    public float drenchCooldownMax;
    public float sirenOfTheSeaCooldown;
    public float sirenOfTheSeaCooldownMax;
    public float tsunamiCooldown;
    public float tsunamiCooldownMax;
    public float fogCooldown;
    public float fogCooldownMax;

    public float darkPurposeCooldown;
    public float darkPurposeCooldownMax;
    public float treacheryCooldown;
    public float treacheryCooldownMax;
    public float temptationCooldown;
    public float temptationCooldownMax;
    public float reclamationCooldown;
    public float reclamationCooldownMax;
    public float invasionCooldown;
    public float invasionCooldownMax;

    public float innerSurgeCooldown;
    public float innerSurgeCooldownMax;
    public float directInterventionCooldown;
    public float directInterventionCooldownMax;
    public float streamOfLifeCooldown;
    public float streamOfLifeCooldownMax;
    public float sacredGroundCooldown;
    public float sacredGroundCooldownMax;
    public float willOfTheGodsCooldown;
    public float willOfTheGodsCooldownMax;

    public float fireWhenReadyCooldown;
    public float fireWhenReadyCooldownMax;
    public float itsJustAScratchCooldown;
    public float itsJustAScratchCooldownMax;
    public float watchHowISoarCooldown;
    public float watchHowISoarCooldownMax;
    public float standTogetherCooldown;
    public float standTogetherCooldownMax;
    public float hailToTheKingBabyCooldown;
    public float hailToTheKingBabyCooldownMax;

    public float sneakCooldown;
    public float sneakCooldownMax;
    public float disappearCooldown;
    public float disappearCooldownMax;
    public float challengeCooldown;
    public float challengeCooldownMax;
    public float dualThreatCooldown;
    public float dualThreatCooldownMax;
    public float raidersShotCooldown;
    public float raidersShotCooldownMax;
    public float thrillingHeroicsCooldown;
    public float thrillingHeroicsCooldownMax;
    public float swiftRetributionCooldown;
    public float swiftRetributionCooldownMax;

    public float infectedShieldCooldown;
    public float infectedShieldCooldownMax;
    public float heatShieldCooldown;
    public float heatShieldCooldownMax;
    public float imInvincibleCooldown;
    public float imInvincibleCooldownMax;
    public float waterProofCooldown;
    public float waterProofCooldownMax;
    public float shieldOfLightCooldown;
    public float shieldOfLightCooldownMax;
    public float revengeCooldown;
    public float revengeCooldownMax;

    public float grapplingHookCooldown;
    public float grapplingHookCooldownMax;
    public float intravenousCooldown;
    public float intravenousCooldownMax;
    public float firePitCooldown;
    public float firePitCooldownMax;
    public float sinkholeCooldown;
    public float sinkholeCooldownMax;
    public float dodgeABulletCooldown;
    public float dodgeABulletCooldownMax;
    public float gangrenousCooldown;
    public float gangrenousCooldownMax;
    public float hitMeAlreadyCooldown;
    public float hitMeAlreadyCooldownMax;
    public float tranquilizerDartCooldown;
    public float tranquilizerDartCooldownMax;

    public float variablePayloadCooldown;
    public float variablePayloadCooldownMax;
    public float fireTonicCooldown;
    public float fireTonicCooldownMax;
    public float energyDrinkCooldown;
    public float energyDrinkCooldownMax;
    public float healingTonicCooldown;
    public float healingTonicCooldownMax;

    public float infectedMinionsCooldown;
    public float infectedMinionsCooldownMax;
    public float drinkItCooldown;
    public float drinkItCooldownMax;
    public float steamBlastCooldown;
    public float steamBlastCooldownMax;
    public float purgingFlamesCooldown;
    public float purgingFlamesCooldownMax;
    public float minionsAblazeCooldown;
    public float minionsAblazeCooldownMax;

    public float feelTheBurnCooldown;
    public float feelTheBurnCooldownMax;
    public float springOfLifeCooldown;
    public float springOfLifeCooldownMax;

    public float darkWaterCooldown;
    public float darkWaterCooldownMax;

    public float allWashedUpCooldown;
    public float allWashedUpCooldownMax;

    public float lifeAfterDeathCooldown;
    public float lifeAfterDeathCooldownMax;

    public float theDrIsInCooldown;
    public float theDrIsInCooldownMax;
    public float badToTheBoneCooldown;
    public float badToTheBoneCooldownMax;

    //Buffs
    public float hotterThanHotRemaining;
    /// <summary>
    /// Paired buff timers. Where GlobalSpellTick lists a Remaining field, it counts that field down
    /// to zero, and GetBuffCooldown returns it by spell type id. None of these fields is read from
    /// playerData, so every buff timer starts at zero when the hero loads.
    /// </summary>
    public float hotterThanHotDuration;
    public float maneuverRemaining;
    public float maneuverDuration;
    public float steelSkinnedRemaining;
    public float steelSkinnedDuration;
    public float armorPiercingRemaining;
    public float armorPiercingDuration;
    public float pressAdvantageRemaining;
    public float pressAdvantageDuration;
    public float contagionRemaining;
    public float contagionDuration;
    public float ganbeiRemaining;
    public float ganbeiDuration;
    public float mutateRemaining;
    public float mutateDuration;
    public float fireWhenReadyRemaining;
    public float fireWhenReadyDuration;
    public float darkPurposeRemaining;
    public float darkPurposeDuration;
    public float shieldOfLightRemaining;
    public float shieldOfLightDuration;
    public float revengeRemaining;
    public float revengeDuration;
    public float lifeAfterDeathRemaining;
    public float lifeAfterDeathDuration;
    public float itsJustAScratchRemaining;
    public float itsJustAScratchDuration;
    public float watchHowISoarRemaining;
    public float watchHowISoarDuration;
    public float standTogetherRemaining;
    public float standTogetherDuration;
    public float thrillingHeroicsRemaining;
    public float thrillingHeroicsDuration;
    public float swiftRetributionRemaining;
    public float swiftRetributionDuration;
    public float infectedShieldRemaining;
    public float infectedShieldDuration;
    public float heatShieldRemaining;
    public float heatShieldDuration;
    public float imInvincibleRemaining;
    public float imInvincibleDuration;
    public float drinkItRemaining;
    public float drinkItDuration;
    public float feelTheBurnRemaining;
    public float feelTheBurnDuration;
    public float theDrIsInRemaining;
    public float theDrIsInDuration;
    public float badToTheBoneRemaining;
    public float badToTheBoneDuration;
    public float waterProofRemaining;
    public float waterProofDuration;
    public float dodgeABulletRemaining;
    public float dodgeABulletDuration;
    public float hitMeAlreadyRemaining;
    public float hitMeAlreadyDuration;
    public float calledShotRemaining;
    public float calledShotDuration;
    public float fireTonicRemaining;
    public float fireTonicDuration;
    public float energyDrinkRemaining;
    public float energyDrinkDuration;
    public float infectedMinionsRemaining;
    public float infectedMinionsDuration;

    /// <summary>
    /// Counted down to zero in GlobalSpellTick with the same clamp as the spell timers. LoadPlayer
    /// does not read it from playerData.
    /// </summary>
    public float treasureDigCooldown;

    //Skill Points
    public int spSword;
    /// <summary>
    /// Points per school, loaded from playerData. UpdateHero replaces them one key at a time and
    /// raises spReset whenever any of these keys arrives.
    /// </summary>
    public int spShield;
    public int spCloseCombat;
    public int spMarksmanship;
    public int spAlchemy;
    public int spFire;
    public int spWater;
    public int spHealing;
    public int spLightning;
    public int spDarkMagic;
    public int spFortitude;
    public int spEndurance;
    public int spStealth;
    public int spCharisma;

    /// <summary>
    /// Counter behind GetNextSpellId. It starts at 0, so the first id handed out in a session is 1,
    /// and it is never reset in this class.
    /// </summary>
    long currentSpellId;
    public const float _scalingFactor = 0.4f;

    /// <summary>
    /// Only MeleeStart and MeleeEnd change this flag in this class.
    /// </summary>
    public bool melee;

    /// <summary>
    /// Spell type ids bound to bar buttons 1 to 6. LoadPlayer fills them, ChangeSpellbarSpell
    /// rewrites them, and CastFromButton reads them. A value of 0 or below makes the button show a
    /// "No spell mapped" alert instead of casting.
    /// </summary>
    public int sb1SpellId;
    public int sb2SpellId;
    public int sb3SpellId;
    public int sb4SpellId;
    public int sb5SpellId;
    public int sb6SpellId;

    /// <summary>
    /// False from the start of LoadPlayer until BeginSendingReceivingUpdates sets it. CanMove
    /// rejects all movement while it is false.
    /// </summary>
    public bool playerLoaded;

    //Tap to target variables
    public GameObject waypointIndicator;
    /// <summary>
    /// Replaced by SetwaypointForNewQuestGoal, which also stores the quest id and goal id the
    /// waypoint belongs to.
    /// </summary>
    public Waypoint waypoint;
    public GameObject tapToTargetArea;
    /// <summary>
    /// Five markers; UpdateTAIndicators shows the first N of them for a tacticalAdvantages count N
    /// from 1 to 5.
    /// </summary>
    public GameObject taIndicator1;
    public GameObject taIndicator2;
    public GameObject taIndicator3;
    public GameObject taIndicator4;
    public GameObject taIndicator5;

    /// <summary>
    /// Guarded by _treasureLock in the lookup and update methods. GetTreasure returns a new list
    /// holding the same Treasure objects, so callers can enumerate it freely, but any field change
    /// on a Treasure is shared with this list.
    /// </summary>
    List<Treasure> treasureProgress = new List<Treasure>();

    /// <summary>
    /// Raised by UpdateHero whenever a skill-point key arrives. Nothing in this class lowers it
    /// again.
    /// </summary>
    public bool spReset = false;

    /// <summary>
    /// Time of the last successful socket write in SendUpdate. BeginSendingReceivingUpdates stamps
    /// it at startup, and the keep-alive check measures from it.
    /// </summary>
    DateTime lastUpdate;

    //UI Variables
    public static string touchPosition;
    /// <summary>
    /// Facing value last sent by SendUpdate. A difference from facing is what adds the "f" key to
    /// an update.
    /// </summary>
    public int lastFacing;
    /// <summary>
    /// Current target. CastFromButton passes it as the spell target, and Animate pushes the facing
    /// direction to the animators only while it is not null.
    /// </summary>
    public GameObject selectedGameObject;
    public int skinToneID;
    public int eyeColorID;
    public int hairStyleID;
    public int hairColorID;

    /// <summary>
    /// Layered sprite animators. Animate and UpdateGearAnimator set the same Moving, Direction and
    /// Backwards parameters on each, so hair, eyes, gear and weapons stay on the same frame
    /// direction as the body animator.
    /// </summary>
    public Animator eyesAnimator;
    public Animator hairFrontAnimator;
    public Animator hairBackAnimator;

    public Animator headAnimator;
    public Animator chestAnimator;
    public Animator handsAnimator;
    public Animator legsAnimator;
    public Animator feetAnimator;
    public Animator primaryWeaponAnimator;
    public Animator secondaryWeaponAnimator;

    //Inventory
    List<Item> inventory;
    /// <summary>
    /// These counts come from playerData and from UpdateHero. They are never recomputed from the
    /// inventory list, so they can differ from its Count.
    /// </summary>
    public int inventorySlots;
    public int inventoryUsed;
    public int gold;
    public float sandDollars;
    public int bankSlots;
    public int bankUsed;

    /// <summary>
    /// Equipped items per gear slot, filled by AssignItem: 1 helm, 2 chestPiece, 3 gloves, 4 pants,
    /// 5 shoes, 6 primaryWeapon, 7 secondaryWeapon. Null means the slot is empty; LoadGearAnimator
    /// then uses model id 0, or a default chosen by sex for the chest and legs.
    /// </summary>
    public Item helm;
    public Item chestPiece;
    public Item gloves;
    public Item pants;
    public Item shoes;
    public Item primaryWeapon;
    public Item secondaryWeapon;

    /// <summary>
    /// LoadPlayer reads only canDualBroadswords from playerData. UpdateHero can set all four when
    /// their keys arrive.
    /// </summary>
    public bool canDualSwords;
    public bool canDualBroadswords;
    public bool canDualDaggers;
    public bool canDualPistols;

    //Faction Levels
    public int righteous;
    /// <summary>
    /// Influence totals. UpdateHero shows the gain as the new value minus the stored one before
    /// replacing the stored value.
    /// </summary>
    public int nefarious;
    public int action;
    public int order;
    public int adari;
    public int gib;
    public int jemani;
    public int federal;
    public int thomani;
    public int lii;

    /// <summary>
    /// Turned on only by BeginSendingReceivingUpdates. Until then, FixedUpdate ticks timers but
    /// never calls SendUpdate.
    /// </summary>
    public bool sendUpdates = false;

    /// <summary>
    /// Unity runs Awake before any Start, so Hero.current is already set when LoadPlayer and other
    /// components' Start methods reach for it.
    /// </summary>
    void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The hero starts with no target selected, and all other state is then built by
        // LoadPlayer.
        selectedGameObject = null;

        LoadPlayer();
    }

    /// <summary>
    /// Builds the hero from playerData in an order the later steps depend on. Position and camera
    /// come first; spell bar ids come before SetupSpellBars; zoneId comes before the party and
    /// treasure steps that use it. The inventory, and with it the gear fields and sex, must be set
    /// before the gear animators load. Saved cooldowns come before the communicator starts
    /// processing updates. Any missing key or mistyped value throws and stops the load at that
    /// point, with playerLoaded still false.
    /// </summary>
    void LoadPlayer()
    {
        
        UnityEngine.Debug.Log("Hero->LoadPlayer loading player...");
        playerLoaded = false;
        // Reset here so the first GlobalSpellTick measures from the load rather than from any
        // earlier lastTick value. A large gap would clamp every cooldown loaded below straight to
        // zero.
        lastTick = DateTime.UtcNow;

        // Marks this inhabitant as the hero for code that branches on these shared flags.
        isHero = true;
        isEnemy = false;
        isPlayer = false;

        inhabitantName = (string)playerData["inhabitantName"];
        inhabitantName = (string)playerData["inhabitantName"];
        // The casts follow MiniJSON's parser, which yields integers as long and decimals as
        // double. Ints are therefore unboxed as long and then narrowed, and floats as double and
        // then narrowed. Unboxing a boxed long as double, for example, throws
        // InvalidCastException, so a decimal field sent without a fraction part breaks the load.
        inhabitantID = (long)playerData["inhabitantID"];
        maxHp = (double)playerData["maxHp"];
        hp = (double)playerData["hp"];
        cooldownReduction = (double)playerData["cooldownReduction"];
        level = (int)(long)playerData["level"];
        xp = (int)(long)playerData["xp"];
        raceId = (int)(long)playerData["raceId"];
        newChar = (bool)playerData["newChar"];
        sex = (string) playerData["sex"];
        inCombat = (bool)playerData["inCombat"];
        zoneId = (int)(long)playerData["zoneId"];
        x = (float)(double)playerData["x"];
        y = (float)(double)playerData["y"];
        skinToneID = (int)(long)playerData["skinToneID"];
        eyeColorID = (int)(long)playerData["eyeColorID"];
        hairStyleID = (int)(long)playerData["hairStyleID"];
        hairColorID = (int)(long)playerData["hairColorID"];

        // The hero is placed at the saved coordinates. The camera is moved to the same point
        // before it is told to follow this transform, so it starts on the hero.
        transform.position = new Vector2(x, y);
        Vector2 position = transform.position;
        CameraScript.current.transform.position = position;
        CameraScript.current.target = transform;

        //Spells 
        spSword = (int)(long)playerData["spSword"];
        spShield = (int)(long)playerData["spShield"];
        spCloseCombat = (int)(long)playerData["spCloseCombat"];
        spMarksmanship = (int)(long)playerData["spMarksmanship"];
        spAlchemy = (int)(long)playerData["spAlchemy"];
        spFire = (int)(long)playerData["spFire"];
        spWater = (int)(long)playerData["spWater"];
        spHealing = (int)(long)playerData["spHealing"];
        spLightning = (int)(long)playerData["spLightning"];
        spDarkMagic = (int)(long)playerData["spDarkMagic"];
        spFortitude = (int)(long)playerData["spFortitude"];
        spEndurance = (int)(long)playerData["spEndurance"];
        spStealth = (int)(long)playerData["spStealth"];
        spCharisma = (int)(long)playerData["spCharisma"];

        hpIncrease = (double)playerData["hpIncrease"];
        rallyingCryIncrease = (double)playerData["rallyingCryIncrease"];
        physDmgIncrease = (double)playerData["physDmgIncrease"];
        magicDmgIncrease = (double)playerData["magicDmgIncrease"];
        blockChance = (float)(double)playerData["blockChance"];
        dodgeChance =(float)(double)playerData["dodgeChance"];
        damageReduction = (float)(double)playerData["damageReduction"];
        canDualBroadswords = (bool)playerData["canDualBroadswords"];

        righteous = (int)(long)playerData["righteous"];
        nefarious = (int)(long)playerData["nefarious"];
        action = (int)(long)playerData["action"];
        order = (int)(long)playerData["order"];
        adari = (int)(long)playerData["adari"];
        gib = (int)(long)playerData["gib"];
        jemani = (int)(long)playerData["jemani"];
        federal = (int)(long)playerData["federal"];
        thomani = (int)(long)playerData["thomani"];

        sb1SpellId = (int)(long)playerData["sb1SpellId"];
        sb2SpellId = (int)(long)playerData["sb2SpellId"];
        sb3SpellId = (int)(long)playerData["sb3SpellId"];
        sb4SpellId = (int)(long)playerData["sb4SpellId"];
        sb5SpellId = (int)(long)playerData["sb5SpellId"];
        sb6SpellId = (int)(long)playerData["sb6SpellId"];

        UnityEngine.Debug.Log("Hero.LoadPlayer: Spells:");
        UnityEngine.Debug.Log("Hero.LoadPlayer: 1:" + sb1SpellId);
        UnityEngine.Debug.Log("Hero.LoadPlayer: 2:" + sb2SpellId);
        UnityEngine.Debug.Log("Hero.LoadPlayer: 3:" + sb3SpellId);
        UnityEngine.Debug.Log("Hero.LoadPlayer: 4:" + sb4SpellId);
        UnityEngine.Debug.Log("Hero.LoadPlayer: 5:" + sb5SpellId);
        UnityEngine.Debug.Log("Hero.LoadPlayer: 6:" + sb6SpellId);

        // Called after all six bar ids above are assigned.
        UI.current.SetupSpellBars();

        UnityEngine.Debug.Log("Hero.SetupPlayer: attemping to load players from GetCharacterResponse");


        // partyDict goes to ActivePlayers along with the zone id set earlier in this method. The
        // leader and four member ids follow, each unboxed as long and stored in Party.
        ActivePlayers.current.ProcessPlayers((Dictionary<string, object>)playerData["partyDict"], current.zoneId);

        long leaderID = (long)playerData["partyLeader"];
        Party.current.SetLeader(leaderID);
        UnityEngine.Debug.Log("Party Leader ID: " + leaderID);

        long member0ID = (long)playerData["partyMember0"];
        Party.current.UpdateMember(0, member0ID);
        UnityEngine.Debug.Log("Party Member 0 ID: " + member0ID);

        long member1ID = (long)playerData["partyMember1"];
        Party.current.UpdateMember(1, member1ID);
        UnityEngine.Debug.Log("Party Member 1 ID: " + member1ID);

        long member2ID = (long)playerData["partyMember2"];
        Party.current.UpdateMember(2, member2ID);
        UnityEngine.Debug.Log("Party Member 2 ID: " + member2ID);

        long member3ID = (long)playerData["partyMember3"];
        Party.current.UpdateMember(3, member3ID);
        UnityEngine.Debug.Log("Party Member 3 ID: " + member3ID);

        zoneName = (string)playerData["zoneName"];
        zoneDescription = (string)playerData["zoneDescription"];
        zoneGoals = (Dictionary<string, object>)playerData["zoneGoals"];
        zoneTriggers = (Dictionary<string, object>)playerData["zoneTriggers"];
        // The inventory must be loaded before the LoadGearAnimator calls below, because AssignItem
        // is what fills helm, chestPiece and the other gear fields those calls read.
        initialInventory = (Dictionary<string,object>)playerData["fullInventory"];
        LoadInitialInventory(initialInventory);
        // These counts come from playerData rather than from the list just built.
        inventoryUsed = (int)(long)playerData["inventoryUsed"];
        inventorySlots = (int)(long)playerData["inventorySlots"];
        bankUsed = (int)(long)playerData["bankUsed"];
        bankSlots = (int)(long)playerData["bankSlots"];
        gold = (int)(long)playerData["gold"];

        // Quests load before treasure. Both loaders fire ZoneManager triggers at the end, and the
        // treasure triggers compare each map's zone with the zoneId set earlier.
        Dictionary<string, object> questsDictionary = (Dictionary<string, object>)playerData["quests"];
        LoadInitialQuests(questsDictionary);

        Dictionary<string, object> treasureDictionary = (Dictionary<string, object>)playerData["treasure"];
        LoadInitialTreasure(treasureDictionary);

        // Facing 4 is the starting direction. It is pushed to the body, hair and eye animators
        // here, and LoadGearAnimator passes it to each gear animator because the hero is not
        // moving yet.
        facing = 4;
        LoadGearAnimator(1);
        LoadGearAnimator(2);
        LoadGearAnimator(3);
        LoadGearAnimator(4);
        LoadGearAnimator(5);
        LoadGearAnimator(6);
        LoadGearAnimator(7);
        GetComponent<Animator>().SetInteger("Direction", facing);
        hairFrontAnimator.SetInteger("Direction", facing);
        hairBackAnimator.SetInteger("Direction", facing);
        eyesAnimator.SetInteger("Direction", facing);
        UI.current.UpdateCharacterPreviews();

       UnityEngine.Debug.Log("Loading spell cooldowns..");
       // Remaining cooldowns are restored from playerData, so an ability that was still cooling
       // down stays unavailable after loading. The three mutate form timers have no key here and
       // start at zero.
       swordSlashCooldown =(float)(double)playerData["swordSlashCooldown"];
       precisionStrikeCooldown = (float)(double)playerData["precisionStrikeCooldown"];
       whirlCooldown = (float)(double)playerData["whirlCooldown"];
       bloodRageCooldown = (float)(double)playerData["bloodRageCooldown"];
       mockCooldown = (float)(double)playerData["mockCooldown"];
       shieldSmashCooldown = (float)(double)playerData["shieldSmashCooldown"];
       diveCooldown = (float)(double)playerData["diveCooldown"];
       steelSkinnedCooldown = (float)(double)playerData["steelSkinnedCooldown"];
       rushCooldown = (float)(double)playerData["rushCooldown"];
       sliceCooldown = (float)(double)playerData["sliceCooldown"];
       kneeCooldown = (float)(double)playerData["kneeCooldown"];
       maneuverCooldown = (float)(double)playerData["maneuverCooldown"];
       pressAdvantageCooldown = (float)(double)playerData["pressAdvantageCooldown"];

       shootCooldown = (float)(double)playerData["shootCooldown"];
       hobbleCooldown = (float)(double)playerData["hobbleCooldown"];
       armorPiercingCooldown = (float)(double)playerData["armorPiercingCooldown"];
       scatterShotCooldown = (float)(double)playerData["scatterShotCooldown"];
       snipeCooldown = (float)(double)playerData["snipeCooldown"];

       throwVialCooldown = (float)(double)playerData["throwVialCooldown"];
       overdoseCooldown = (float)(double)playerData["overdoseCooldown"];
       contagionCooldown = (float)(double)playerData["contagionCooldown"];
       ganbeiCooldown = (float)(double)playerData["ganbeiCooldown"];
       mutateCooldown = (float)(double)playerData["mutateCooldown"];

       fireballCooldown = (float)(double)playerData["fireballCooldown"];
       engulfCooldown = (float)(double)playerData["engulfCooldown"];
       fireStormCooldown = (float)(double)playerData["fireStormCooldown"];
       phoenixCooldown = (float)(double)playerData["phoenixCooldown"];
       hotterThanHotCooldown = (float)(double)playerData["hotterThanHotCooldown"];

       gushCooldown = (float)(double)playerData["gushCooldown"];
       drenchCooldown = (float)(double)playerData["drenchCooldown"];
       sirenOfTheSeaCooldown = (float)(double)playerData["sirenOfTheSeaCooldown"];
       tsunamiCooldown = (float)(double)playerData["tsunamiCooldown"];
       fogCooldown = (float)(double)playerData["fogCooldown"];

       darkPurposeCooldown = (float)(double)playerData["darkPurposeCooldown"];
       treacheryCooldown = (float)(double)playerData["treacheryCooldown"];
       temptationCooldown = (float)(double)playerData["temptationCooldown"];
       reclamationCooldown = (float)(double)playerData["reclamationCooldown"];
       invasionCooldown = (float)(double)playerData["invasionCooldown"];

       innerSurgeCooldown = (float)(double)playerData["innerSurgeCooldown"];
       directInterventionCooldown = (float)(double)playerData["directInterventionCooldown"];
       streamOfLifeCooldown = (float)(double)playerData["streamOfLifeCooldown"];
       sacredGroundCooldown = (float)(double)playerData["sacredGroundCooldown"];
       willOfTheGodsCooldown = (float)(double)playerData["willOfTheGodsCooldown"];

       fireWhenReadyCooldown = (float)(double)playerData["fireWhenReadyCooldown"];
       itsJustAScratchCooldown = (float)(double)playerData["itsJustAScratchCooldown"];
       watchHowISoarCooldown = (float)(double)playerData["watchHowISoarCooldown"];
       standTogetherCooldown = (float)(double)playerData["standTogetherCooldown"];
       hailToTheKingBabyCooldown = (float)(double)playerData["hailToTheKingBabyCooldown"];

       sneakCooldown = (float)(double)playerData["sneakCooldown"];
       disappearCooldown = (float)(double)playerData["disappearCooldown"];
       challengeCooldown = (float)(double)playerData["challengeCooldown"];
       dualThreatCooldown = (float)(double)playerData["dualThreatCooldown"];
       raidersShotCooldown = (float)(double)playerData["raidersShotCooldown"];
       thrillingHeroicsCooldown = (float)(double)playerData["thrillingHeroicsCooldown"];
       swiftRetributionCooldown = (float)(double)playerData["swiftRetributionCooldown"];

       infectedShieldCooldown = (float)(double)playerData["infectedShieldCooldown"];
       heatShieldCooldown = (float)(double)playerData["heatShieldCooldown"];
       waterProofCooldown = (float)(double)playerData["waterProofCooldown"];
       imInvincibleCooldown = (float)(double)playerData["imInvincibleCooldown"];
       shieldOfLightCooldown = (float)(double)playerData["shieldOfLightCooldown"];
       revengeCooldown = (float)(double)playerData["revengeCooldown"];

       grapplingHookCooldown = (float)(double)playerData["grapplingHookCooldown"];
       intravenousCooldown = (float)(double)playerData["intravenousCooldown"];
       firePitCooldown = (float)(double)playerData["firePitCooldown"];
       sinkholeCooldown = (float)(double)playerData["sinkholeCooldown"];
       dodgeABulletCooldown = (float)(double)playerData["dodgeABulletCooldown"];
       gangrenousCooldown = (float)(double)playerData["gangrenousCooldown"];
       hitMeAlreadyCooldown = (float)(double)playerData["hitMeAlreadyCooldown"];
       tranquilizerDartCooldown = (float)(double)playerData["tranquilizerDartCooldown"];

       variablePayloadCooldown = (float)(double)playerData["variablePayloadCooldown"];
       fireTonicCooldown = (float)(double)playerData["fireTonicCooldown"];
       energyDrinkCooldown = (float)(double)playerData["energyDrinkCooldown"];
       healingTonicCooldown = (float)(double)playerData["healingTonicCooldown"];

       infectedMinionsCooldown = (float)(double)playerData["infectedMinionsCooldown"];
       drinkItCooldown = (float)(double)playerData["drinkItCooldown"];
       steamBlastCooldown = (float)(double)playerData["steamBlastCooldown"];
       purgingFlamesCooldown = (float)(double)playerData["purgingFlamesCooldown"];
       minionsAblazeCooldown = (float)(double)playerData["minionsAblazeCooldown"];

       feelTheBurnCooldown = (float)(double)playerData["feelTheBurnCooldown"];
       springOfLifeCooldown = (float)(double)playerData["springOfLifeCooldown"];

       darkWaterCooldown = (float)(double)playerData["darkWaterCooldown"];

       allWashedUpCooldown = (float)(double)playerData["allWashedUpCooldown"];

       lifeAfterDeathCooldown= (float)(double)playerData["lifeAfterDeathCooldown"];

       theDrIsInCooldown = (float)(double)playerData["theDrIsInCooldown"];
       badToTheBoneCooldown = (float)(double)playerData["badToTheBoneCooldown"];


        UnityEngine.Debug.Log("Loading spell cooldown max..");
        // Each Max comes from a fresh spell instance's GetMaxCooldown and is only a starting
        // value. TriggerSpellCooldown replaces it with the value computed at each cast.
        swordSlashCooldownMax = new SwordSlash().GetMaxCooldown();
        precisionStrikeCooldownMax = new PrecisionStrike().GetMaxCooldown();
        whirlCooldownMax = new Whirl().GetMaxCooldown();
        bloodRageCooldownMax = new BloodRage().GetMaxCooldown();
        mockCooldownMax = new Mock().GetMaxCooldown();
        shieldSmashCooldownMax = new ShieldSmash().GetMaxCooldown();
        diveCooldownMax = new Dive().GetMaxCooldown();
        steelSkinnedCooldownMax = new SteelSkinned().GetMaxCooldown();
        rushCooldownMax = new Rush().GetMaxCooldown();

        shootCooldownMax = new Shoot().GetMaxCooldown();
        hobbleCooldownMax = new Hobble().GetMaxCooldown();
        armorPiercingCooldownMax = new ArmorPiercing().GetMaxCooldown();
        scatterShotCooldownMax = new ScatterShot().GetMaxCooldown();
        snipeCooldownMax = new Snipe().GetMaxCooldown();

        throwVialCooldownMax = new ThrowVial().GetMaxCooldown();
        overdoseCooldownMax = new Overdose().GetMaxCooldown();
        contagionCooldownMax = new Contagion().GetMaxCooldown();
        ganbeiCooldownMax = new Ganbei().GetMaxCooldown();
        mutateCooldownMax = new Mutate().GetMaxCooldown();

        fireballCooldownMax = new Fireball().GetMaxCooldown();
        engulfCooldownMax = new Engulf().GetMaxCooldown();
        fireStormCooldownMax = new FireStorm().GetMaxCooldown();
        phoenixCooldownMax = new Phoenix().GetMaxCooldown();
        hotterThanHotCooldownMax = new HotterThanHot().GetMaxCooldown();

        gushCooldownMax = new Gush().GetMaxCooldown();
        drenchCooldownMax = new Drench().GetMaxCooldown();
        sirenOfTheSeaCooldownMax = new SirenOfTheSea().GetMaxCooldown();
        tsunamiCooldownMax = new Tsunami().GetMaxCooldown();
        fogCooldownMax = new Fog().GetMaxCooldown();

        darkPurposeCooldownMax = new DarkPurpose().GetMaxCooldown();
        treacheryCooldownMax = new Treachery().GetMaxCooldown();
        temptationCooldownMax = new Temptation().GetMaxCooldown();
        reclamationCooldownMax = new Reclamation().GetMaxCooldown();
        invasionCooldownMax = new Invasion().GetMaxCooldown();

        innerSurgeCooldownMax = new InnerSurge().GetMaxCooldown();
        directInterventionCooldownMax = new DirectIntervention().GetMaxCooldown();
        streamOfLifeCooldownMax = new StreamOfLife().GetMaxCooldown();
        sacredGroundCooldownMax = new SacredGround().GetMaxCooldown();
        willOfTheGodsCooldownMax = new WillOfTheGods().GetMaxCooldown();

        fireWhenReadyCooldownMax = new FireWhenReady().GetMaxCooldown();
        itsJustAScratchCooldownMax = new ItsJustAScratch().GetMaxCooldown();
        watchHowISoarCooldownMax = new WatchHowISoar().GetMaxCooldown();
        standTogetherCooldownMax = new StandTogether().GetMaxCooldown();
        hailToTheKingBabyCooldownMax = new HailToTheKingBaby().GetMaxCooldown();

        sneakCooldownMax = new Sneak().GetMaxCooldown();
        disappearCooldownMax = new Disappear().GetMaxCooldown();
        challengeCooldownMax = new Challenge().GetMaxCooldown();
        dualThreatCooldownMax = new DualThreat().GetMaxCooldown();
        raidersShotCooldownMax = new RaidersShot().GetMaxCooldown();
        thrillingHeroicsCooldownMax = new ThrillingHeroics().GetMaxCooldown();
        swiftRetributionCooldownMax = new SwiftRetribution().GetMaxCooldown();

        infectedShieldCooldownMax = new InfectedShield().GetMaxCooldown();
        heatShieldCooldownMax = new HeatShield().GetMaxCooldown();
        waterProofCooldownMax = new WaterProof().GetMaxCooldown();
        imInvincibleCooldownMax = new ImInvincible().GetMaxCooldown();
        shieldOfLightCooldownMax = new ShieldOfLight().GetMaxCooldown();
        revengeCooldownMax = new Revenge().GetMaxCooldown();

        grapplingHookCooldownMax = new GrapplingHook().GetMaxCooldown();
        intravenousCooldownMax = new Intravenous().GetMaxCooldown();
        firePitCooldownMax = new FirePit().GetMaxCooldown();
        sinkholeCooldownMax = new Sinkhole().GetMaxCooldown();
        dodgeABulletCooldownMax = new DodgeABullet().GetMaxCooldown();
        gangrenousCooldownMax = new Gangrenous().GetMaxCooldown();
        hitMeAlreadyCooldownMax = new HitMeAlready().GetMaxCooldown();
        tranquilizerDartCooldownMax = new TranquilizerDart().GetMaxCooldown();

        variablePayloadCooldownMax = new VariablePayload().GetMaxCooldown();
        fireTonicCooldownMax = new FireTonic().GetMaxCooldown();
        energyDrinkCooldownMax = new EnergyDrink().GetMaxCooldown();
        healingTonicCooldownMax = new HealingTonic().GetMaxCooldown();

        infectedMinionsCooldownMax = new InfectedMinions().GetMaxCooldown();
        drinkItCooldownMax = new DrinkIt().GetMaxCooldown();
        steamBlastCooldownMax = new SteamBlast().GetMaxCooldown();
        purgingFlamesCooldownMax = new PurgingFlames().GetMaxCooldown();
        minionsAblazeCooldownMax = new MinionsAblaze().GetMaxCooldown();

        feelTheBurnCooldownMax = new FeelTheBurn().GetMaxCooldown();
        springOfLifeCooldownMax = new SpringOfLife().GetMaxCooldown();

        darkWaterCooldownMax = new DarkWater().GetMaxCooldown();

        allWashedUpCooldownMax = new AllWashedUp().GetMaxCooldown();

        lifeAfterDeathCooldownMax = new LifeAfterDeath().GetMaxCooldown();

        theDrIsInCooldownMax = new TheDrIsIn().GetMaxCooldown();
        badToTheBoneCooldownMax = new BadToTheBone().GetMaxCooldown();

        // Queues are emptied and update processing is switched on only at the end of the load,
        // after every field above is set.
        Communicator.current.ClearQueues();
        Communicator.current.processUpdates = true;

        UnityEngine.Debug.Log("Hero.LoadPlayer: Hero requesting full list of NPCs");
        // The NPC request does not start position traffic. BeginSendingReceivingUpdates does that,
        // and its log text places it after the initial NPCs are processed.
        new GetInitialNPCsCommand();

        //Check for any zone triggers
        ZoneManager.current.TriggerPreviouslyTriggeredZoneTriggers(zoneTriggers);

        // Runs last, after the quests, triggers and NPC request, to refresh quest turn-in state.
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Second half of startup. It sends StartUpdatesCommand, sets playerLoaded so CanMove can
    /// succeed, stamps lastUpdate so the keep-alive measures from now, and sets sendUpdates so
    /// FixedUpdate starts calling SendUpdate.
    /// </summary>
    public void BeginSendingReceivingUpdates()
    {
        UnityEngine.Debug.Log("Processed initial NPCs, begin sending / receiving updates");
        new StartUpdatesCommand();

        playerLoaded = true;
        lastUpdate = DateTime.UtcNow;
        sendUpdates = true;
    }

    /// <summary>
    /// Movement needs every guard to pass: the hero is loaded and alive, has no stuns, and no spell
    /// is moving it. Neither the conversation panel nor the intro panel may be active, and no
    /// scripted event may be running. Each failing check returns false on its own, so their order
    /// does not change the result.
    /// </summary>
    public bool CanMove()
    {
        if (!playerLoaded)
        {
            return false;
        }

        if (!alive)
        {
            return false;
        }

        if (stuns > 0)
        {
            return false;
        }

        if (spellMoving)
        {
            return false;
        }

        // Open UI panels also block movement. The same test via activeInHierarchy is used
        // throughout this class for "panel is showing".
        if (UI.current.conversationPanel.activeInHierarchy)
        {
            return false;
        }

        if (UI.current.introScreenPanel.activeInHierarchy)
        {
            return false;
        }

        if (inScriptedEvent)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each value in questsDict is one quest's dictionary; the keys are ignored. Quests are
    /// appended, so loading the same dictionary twice gives two copies of each quest.
    /// </summary>
    void LoadInitialQuests(Dictionary<string, object> questsDict)
    {
        lock (_questLock)
        {
            foreach (KeyValuePair<string, object> entry in questsDict)
            {
                Dictionary<string, object> d = (Dictionary<string, object>)entry.Value;

                Quest q = new Quest();
                q.PopulateFromDict(d);
                quests.Add(q);
            }
        }
        // Runs after the lock is released and after every quest has been added.
        ZoneManager.current.TriggerPreviouslyCompletedQuestTriggers();
    }

    /// <summary>
    /// Each value is one treasure map's dictionary, and the keys are ignored. Maps are appended to
    /// treasureProgress without taking _treasureLock.
    /// </summary>
    void LoadInitialTreasure(Dictionary<string, object> treasureDict)
    {
        foreach (KeyValuePair<string, object> entry in treasureDict)
        {
            Dictionary<string, object> d = (Dictionary<string, object>)entry.Value;
            Treasure t = new Treasure();
            t.PopulateFromDict(d);
            treasureProgress.Add(t);
        }

        //Trigger any triggered treasure map events
        TriggerCompleteUnclaimedTreasure();
    }

    /// <summary>
    /// Builds a "u" command with only what changed since the last call. Nothing is sent when
    /// nothing changed and the keep-alive check is not yet due. The stored x, y and lastFacing are
    /// updated as each change is found, so the next call compares against what this call sent.
    /// </summary>
    void SendUpdate()
    {
        // With position and facing unchanged, the method returns early unless the Seconds part of
        // the time since lastUpdate has reached 10, so an idle hero only sends occasional
        // keep-alives.
        if((x == transform.position.x) && (y == transform.position.y) && (facing == lastFacing))
        {
            if((DateTime.UtcNow - lastUpdate).Seconds < 10)
            {
                return;
            }
        }

        int updatesCount = 0;
        Dictionary<string, object> command = new Dictionary<string, object>();
        command.Add("command", "u");

        // Each changed value is copied into the stored field and added under a one-letter key. For
        // example, moving from x 10 to 10.5 with y and facing unchanged produces
        // {"command":"u","x":10.5,"z":zone}.
        if (x != transform.position.x)
        {
            x = transform.position.x;
            command.Add("x", x);
            updatesCount++;
        }
        
        if (y != transform.position.y)
        {
            y = transform.position.y;
            command.Add("y", y);
            updatesCount++;
        }

        if(facing != lastFacing)
        {
            lastFacing = facing;
            command.Add("f", facing);
            updatesCount++;
        }

        // The "k" keep-alive is added only when no position or facing change is in the message and
        // the same Seconds test has reached 10.
        if (((DateTime.UtcNow - lastUpdate).Seconds >= 10) && (updatesCount < 1))
        {
            command.Add("k", 1);
            updatesCount++;
        }

        // "z", the current zone id, goes only into messages that carry a change or a keep-alive.
        if (updatesCount > 0)
        {
            command.Add("z", current.zoneId);
            string serial = Json.Serialize(command);
            try
            {
                // The lock keeps socket writes from this method from overlapping.
                lock (_updateWriteLock)
                {
                    Communicator.current.SendToUpdateSocket(serial);
                }
                // lastUpdate moves only after a successful write, so the keep-alive timing is
                // measured from the last message that actually went out.
                lastUpdate = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                // A failed write is logged with the serialized text and not retried. The stored x,
                // y and lastFacing already hold the new values, so only later changes will trigger
                // another send.
                UnityEngine.Debug.Log("UpdateCommand.Send Exception: " + e);
                UnityEngine.Debug.Log("UpdateCommand.Send Attempted to send: " + serial);
            }
        }
    }

    /// <summary>
    /// Called every FixedUpdate. It subtracts the real time since lastTick from each running timer
    /// and clamps at zero. Because it uses DateTime.UtcNow rather than the physics step, a stall or
    /// long frame removes the full wall-clock gap from every timer at once.
    /// </summary>
    public void GlobalSpellTick()
    {
        // For example, if the previous tick ran 0.02 s ago, every running timer loses 0.02 s on
        // this call.
        float elapsedSeconds = (float)(DateTime.UtcNow - lastTick).TotalSeconds;

        if (globalCooldown > 0f)
        {
            // With globalCooldown at 0.3 and 0.5 s elapsed, 0.3 < 0.5, so it becomes 0 rather than
            // -0.2. With 5 and 0.02 elapsed it becomes 4.98. A timer already at or below zero is
            // not touched.
            if (globalCooldown < elapsedSeconds)
            {
                globalCooldown = 0f;
            }
            else
            {
                globalCooldown -= elapsedSeconds;
            }
        }

        // The same clamp repeats below for each ability timer. A new ability needs its own block
        // here, or this method will never count its cooldown down.
        if (swordSlashCooldown > 0f)
        {
            if (swordSlashCooldown < elapsedSeconds)
            {
                swordSlashCooldown = 0f;
            }
            else
            {
                swordSlashCooldown -= elapsedSeconds;
            }
        }

        if (precisionStrikeCooldown > 0f)
        {
            if (precisionStrikeCooldown < elapsedSeconds)
            {
                precisionStrikeCooldown = 0f;
            }
            else
            {
                precisionStrikeCooldown -= elapsedSeconds;
            }
        }

        if (whirlCooldown > 0f)
        {
            if (whirlCooldown < elapsedSeconds)
            {
                whirlCooldown = 0f;
            }
            else
            {
                whirlCooldown -= elapsedSeconds;
            }
        }

        if (bloodRageCooldown > 0f)
        {
            if (bloodRageCooldown < elapsedSeconds)
            {
                bloodRageCooldown = 0f;
            }
            else
            {
                bloodRageCooldown -= elapsedSeconds;
            }
        }

        if (mockCooldown > 0f)
        {
            if (mockCooldown < elapsedSeconds)
            {
                mockCooldown = 0f;
            }
            else
            {
                mockCooldown -= elapsedSeconds;
            }
        }

        if (shieldSmashCooldown > 0f)
        {
            if (shieldSmashCooldown < elapsedSeconds)
            {
                shieldSmashCooldown = 0f;
            }
            else
            {
                shieldSmashCooldown -= elapsedSeconds;
            }
        }

        if (diveCooldown > 0f)
        {
            if (diveCooldown < elapsedSeconds)
            {
                diveCooldown = 0f;
            }
            else
            {
                diveCooldown -= elapsedSeconds;
            }
        }

        if (steelSkinnedCooldown > 0f)
        {
            if (steelSkinnedCooldown < elapsedSeconds)
            {
                steelSkinnedCooldown = 0f;
            }
            else
            {
                steelSkinnedCooldown -= elapsedSeconds;
            }
        }

        if (rushCooldown > 0f)
        {
            if (rushCooldown < elapsedSeconds)
            {
                rushCooldown = 0f;
            }
            else
            {
                rushCooldown -= elapsedSeconds;
            }
        }

        if (sliceCooldown > 0f)
        {
            if (sliceCooldown < elapsedSeconds)
            {
                sliceCooldown = 0f;
            }
            else
            {
                sliceCooldown -= elapsedSeconds;
            }
        }

        if (kneeCooldown > 0f)
        {
            if (kneeCooldown < elapsedSeconds)
            {
                kneeCooldown = 0f;
            }
            else
            {
                kneeCooldown -= elapsedSeconds;
            }
        }

        if (maneuverCooldown > 0f)
        {
            if (maneuverCooldown < elapsedSeconds)
            {
                maneuverCooldown = 0f;
            }
            else
            {
                maneuverCooldown -= elapsedSeconds;
            }
        }

        if (pressAdvantageCooldown > 0f)
        {
            if (pressAdvantageCooldown < elapsedSeconds)
            {
                pressAdvantageCooldown = 0f;
            }
            else
            {
                pressAdvantageCooldown -= elapsedSeconds;
            }
        }

        if (shootCooldown > 0f)
        {
            if (shootCooldown < elapsedSeconds)
            {
                shootCooldown = 0f;
            }
            else
            {
                shootCooldown -= elapsedSeconds;
            }
        }

        if (hobbleCooldown > 0f)
        {
            if (hobbleCooldown < elapsedSeconds)
            {
                hobbleCooldown = 0f;
            }
            else
            {
                hobbleCooldown -= elapsedSeconds;
            }
        }

        if (armorPiercingCooldown > 0f)
        {
            if (armorPiercingCooldown < elapsedSeconds)
            {
                armorPiercingCooldown = 0f;
            }
            else
            {
                armorPiercingCooldown -= elapsedSeconds;
            }
        }

        if (scatterShotCooldown > 0f)
        {
            if (scatterShotCooldown < elapsedSeconds)
            {
                scatterShotCooldown = 0f;
            }
            else
            {
                scatterShotCooldown -= elapsedSeconds;
            }
        }

        if (snipeCooldown > 0f)
        {
            if (snipeCooldown < elapsedSeconds)
            {
                snipeCooldown = 0f;
            }
            else
            {
                snipeCooldown -= elapsedSeconds;
            }
        }

        if (throwVialCooldown > 0f)
        {
            if (throwVialCooldown < elapsedSeconds)
            {
                throwVialCooldown = 0f;
            }
            else
            {
                throwVialCooldown -= elapsedSeconds;
            }
        }

        if (overdoseCooldown > 0f)
        {
            if (overdoseCooldown < elapsedSeconds)
            {
                overdoseCooldown = 0f;
            }
            else
            {
                overdoseCooldown -= elapsedSeconds;
            }
        }

        if (contagionCooldown > 0f)
        {
            if (contagionCooldown < elapsedSeconds)
            {
                contagionCooldown = 0f;
            }
            else
            {
                contagionCooldown -= elapsedSeconds;
            }
        }

        if (ganbeiCooldown > 0f)
        {
            if (ganbeiCooldown < elapsedSeconds)
            {
                ganbeiCooldown = 0f;
            }
            else
            {
                ganbeiCooldown -= elapsedSeconds;
            }
        }

        if (mutateCooldown > 0f)
        {
            if (mutateCooldown < elapsedSeconds)
            {
                mutateCooldown = 0f;
            }
            else
            {
                mutateCooldown -= elapsedSeconds;
            }
        }

        // The mutate claw, bite and pounce timers are counted down even though LoadPlayer reads no
        // saved value for them.
        if (mutateClawCooldown > 0f)
        {
            if (mutateClawCooldown < elapsedSeconds)
            {
                mutateClawCooldown = 0f;
            }
            else
            {
                mutateClawCooldown -= elapsedSeconds;
            }
        }

        if (mutateBiteCooldown > 0f)
        {
            if (mutateBiteCooldown < elapsedSeconds)
            {
                mutateBiteCooldown = 0f;
            }
            else
            {
                mutateBiteCooldown -= elapsedSeconds;
            }
        }

        if (mutatePounceCooldown > 0f)
        {
            if (mutatePounceCooldown < elapsedSeconds)
            {
                mutatePounceCooldown = 0f;
            }
            else
            {
                mutatePounceCooldown -= elapsedSeconds;
            }
        }

        if (fireballCooldown > 0f)
        {
            if (fireballCooldown < elapsedSeconds)
            {
                fireballCooldown = 0f;
            }
            else
            {
                fireballCooldown -= elapsedSeconds;
            }
        }

        if (engulfCooldown > 0f)
        {
            if (engulfCooldown < elapsedSeconds)
            {
                engulfCooldown = 0f;
            }
            else
            {
                engulfCooldown -= elapsedSeconds;
            }
        }

        if (fireStormCooldown > 0f)
        {
            if (fireStormCooldown < elapsedSeconds)
            {
                fireStormCooldown = 0f;
            }
            else
            {
                fireStormCooldown -= elapsedSeconds;
            }
        }

        if (phoenixCooldown > 0f)
        {
            if (phoenixCooldown < elapsedSeconds)
            {
                phoenixCooldown = 0f;
            }
            else
            {
                phoenixCooldown -= elapsedSeconds;
            }
        }

        if (hotterThanHotCooldown > 0f)
        {
            if (hotterThanHotCooldown < elapsedSeconds)
            {
                hotterThanHotCooldown = 0f;
            }
            else
            {
                hotterThanHotCooldown -= elapsedSeconds;
            }
        }

        if (gushCooldown > 0f)
        {
            if (gushCooldown < elapsedSeconds)
            {
                gushCooldown = 0f;
            }
            else
            {
                gushCooldown -= elapsedSeconds;
            }
        }

        if (drenchCooldown > 0f)
        {
            if (drenchCooldown < elapsedSeconds)
            {
                drenchCooldown = 0f;
            }
            else
            {
                drenchCooldown -= elapsedSeconds;
            }
        }

        if (sirenOfTheSeaCooldown > 0f)
        {
            if (sirenOfTheSeaCooldown < elapsedSeconds)
            {
                sirenOfTheSeaCooldown = 0f;
            }
            else
            {
                sirenOfTheSeaCooldown -= elapsedSeconds;
            }
        }

        if (tsunamiCooldown > 0f)
        {
            if (tsunamiCooldown < elapsedSeconds)
            {
                tsunamiCooldown = 0f;
            }
            else
            {
                tsunamiCooldown -= elapsedSeconds;
            }
        }

        if (fogCooldown > 0f)
        {
            if (fogCooldown < elapsedSeconds)
            {
                fogCooldown = 0f;
            }
            else
            {
                fogCooldown -= elapsedSeconds;
            }
        }

        if (darkPurposeCooldown > 0f)
        {
            if (darkPurposeCooldown < elapsedSeconds)
            {
                darkPurposeCooldown = 0f;
            }
            else
            {
                darkPurposeCooldown -= elapsedSeconds;
            }
        }

        if (treacheryCooldown > 0f)
        {
            if (treacheryCooldown < elapsedSeconds)
            {
                treacheryCooldown = 0f;
            }
            else
            {
                treacheryCooldown -= elapsedSeconds;
            }
        }

        if (temptationCooldown > 0f)
        {
            if (temptationCooldown < elapsedSeconds)
            {
                temptationCooldown = 0f;
            }
            else
            {
                temptationCooldown -= elapsedSeconds;
            }
        }

        if (reclamationCooldown > 0f)
        {
            if (reclamationCooldown < elapsedSeconds)
            {
                reclamationCooldown = 0f;
            }
            else
            {
                reclamationCooldown -= elapsedSeconds;
            }
        }

        if (invasionCooldown > 0f)
        {
            if (invasionCooldown < elapsedSeconds)
            {
                invasionCooldown = 0f;
            }
            else
            {
                invasionCooldown -= elapsedSeconds;
            }
        }

        if (innerSurgeCooldown > 0f)
        {
            if (innerSurgeCooldown < elapsedSeconds)
            {
                innerSurgeCooldown = 0f;
            }
            else
            {
                innerSurgeCooldown -= elapsedSeconds;
            }
        }

        if (directInterventionCooldown > 0f)
        {
            if (directInterventionCooldown < elapsedSeconds)
            {
                directInterventionCooldown = 0f;
            }
            else
            {
                directInterventionCooldown -= elapsedSeconds;
            }
        }

        if (streamOfLifeCooldown > 0f)
        {
            if (streamOfLifeCooldown < elapsedSeconds)
            {
                streamOfLifeCooldown = 0f;
            }
            else
            {
                streamOfLifeCooldown -= elapsedSeconds;
            }
        }

        if (sacredGroundCooldown > 0f)
        {
            if (sacredGroundCooldown < elapsedSeconds)
            {
                sacredGroundCooldown = 0f;
            }
            else
            {
                sacredGroundCooldown -= elapsedSeconds;
            }
        }

        if (willOfTheGodsCooldown > 0f)
        {
            if (willOfTheGodsCooldown < elapsedSeconds)
            {
                willOfTheGodsCooldown = 0f;
            }
            else
            {
                willOfTheGodsCooldown -= elapsedSeconds;
            }
        }

        if (fireWhenReadyCooldown > 0f)
        {
            if (fireWhenReadyCooldown < elapsedSeconds)
            {
                fireWhenReadyCooldown = 0f;
            }
            else
            {
                fireWhenReadyCooldown -= elapsedSeconds;
            }
        }

        if (itsJustAScratchCooldown > 0f)
        {
            if (itsJustAScratchCooldown < elapsedSeconds)
            {
                itsJustAScratchCooldown = 0f;
            }
            else
            {
                itsJustAScratchCooldown -= elapsedSeconds;
            }
        }

        if (watchHowISoarCooldown > 0f)
        {
            if (watchHowISoarCooldown < elapsedSeconds)
            {
                watchHowISoarCooldown = 0f;
            }
            else
            {
                watchHowISoarCooldown -= elapsedSeconds;
            }
        }

        if (standTogetherCooldown > 0f)
        {
            if (standTogetherCooldown < elapsedSeconds)
            {
                standTogetherCooldown = 0f;
            }
            else
            {
                standTogetherCooldown -= elapsedSeconds;
            }
        }

        if (hailToTheKingBabyCooldown > 0f)
        {
            if (hailToTheKingBabyCooldown < elapsedSeconds)
            {
                hailToTheKingBabyCooldown = 0f;
            }
            else
            {
                hailToTheKingBabyCooldown -= elapsedSeconds;
            }
        }

        if (sneakCooldown > 0f)
        {
            if (sneakCooldown < elapsedSeconds)
            {
                sneakCooldown = 0f;
            }
            else
            {
                sneakCooldown -= elapsedSeconds;
            }
        }

        if (disappearCooldown > 0f)
        {
            if (disappearCooldown < elapsedSeconds)
            {
                disappearCooldown = 0f;
            }
            else
            {
                disappearCooldown -= elapsedSeconds;
            }
        }

        if (challengeCooldown > 0f)
        {
            if (challengeCooldown < elapsedSeconds)
            {
                challengeCooldown = 0f;
            }
            else
            {
                challengeCooldown -= elapsedSeconds;
            }
        }

        if (dualThreatCooldown > 0f)
        {
            if (dualThreatCooldown < elapsedSeconds)
            {
                dualThreatCooldown = 0f;
            }
            else
            {
                dualThreatCooldown -= elapsedSeconds;
            }
        }

        if (raidersShotCooldown > 0f)
        {
            if (raidersShotCooldown < elapsedSeconds)
            {
                raidersShotCooldown = 0f;
            }
            else
            {
                raidersShotCooldown -= elapsedSeconds;
            }
        }

        if (thrillingHeroicsCooldown > 0f)
        {
            if (thrillingHeroicsCooldown < elapsedSeconds)
            {
                thrillingHeroicsCooldown = 0f;
            }
            else
            {
                thrillingHeroicsCooldown -= elapsedSeconds;
            }
        }

        if (swiftRetributionCooldown > 0f)
        {
            if (swiftRetributionCooldown < elapsedSeconds)
            {
                swiftRetributionCooldown = 0f;
            }
            else
            {
                swiftRetributionCooldown -= elapsedSeconds;
            }
        }

        if (infectedShieldCooldown > 0f)
        {
            if (infectedShieldCooldown < elapsedSeconds)
            {
                infectedShieldCooldown = 0f;
            }
            else
            {
                infectedShieldCooldown -= elapsedSeconds;
            }
        }

        if (heatShieldCooldown > 0f)
        {
            if (heatShieldCooldown < elapsedSeconds)
            {
                heatShieldCooldown = 0f;
            }
            else
            {
                heatShieldCooldown -= elapsedSeconds;
            }
        }

        if (waterProofCooldown > 0f)
        {
            if (waterProofCooldown < elapsedSeconds)
            {
                waterProofCooldown = 0f;
            }
            else
            {
                waterProofCooldown -= elapsedSeconds;
            }
        }

        if (imInvincibleCooldown > 0f)
        {
            if (imInvincibleCooldown < elapsedSeconds)
            {
                imInvincibleCooldown = 0f;
            }
            else
            {
                imInvincibleCooldown -= elapsedSeconds;
            }
        }

        if (shieldOfLightCooldown > 0f)
        {
            if (shieldOfLightCooldown < elapsedSeconds)
            {
                shieldOfLightCooldown = 0f;
            }
            else
            {
                shieldOfLightCooldown -= elapsedSeconds;
            }
        }

        if (revengeCooldown > 0f)
        {
            if (revengeCooldown < elapsedSeconds)
            {
                revengeCooldown = 0f;
            }
            else
            {
                revengeCooldown -= elapsedSeconds;
            }
        }

        if (grapplingHookCooldown > 0f)
        {
            if (grapplingHookCooldown < elapsedSeconds)
            {
                grapplingHookCooldown = 0f;
            }
            else
            {
                grapplingHookCooldown -= elapsedSeconds;
            }
        }

        if (intravenousCooldown > 0f)
        {
            if (intravenousCooldown < elapsedSeconds)
            {
                intravenousCooldown = 0f;
            }
            else
            {
                intravenousCooldown -= elapsedSeconds;
            }
        }

        if (firePitCooldown > 0f)
        {
            if (firePitCooldown < elapsedSeconds)
            {
                firePitCooldown = 0f;
            }
            else
            {
                firePitCooldown -= elapsedSeconds;
            }
        }

        if (sinkholeCooldown > 0f)
        {
            if (sinkholeCooldown < elapsedSeconds)
            {
                sinkholeCooldown = 0f;
            }
            else
            {
                sinkholeCooldown -= elapsedSeconds;
            }
        }

        if (dodgeABulletCooldown > 0f)
        {
            if (dodgeABulletCooldown < elapsedSeconds)
            {
                dodgeABulletCooldown = 0f;
            }
            else
            {
                dodgeABulletCooldown -= elapsedSeconds;
            }
        }

        if (gangrenousCooldown > 0f)
        {
            if (gangrenousCooldown < elapsedSeconds)
            {
                gangrenousCooldown = 0f;
            }
            else
            {
                gangrenousCooldown -= elapsedSeconds;
            }
        }

        if (hitMeAlreadyCooldown > 0f)
        {
            if (hitMeAlreadyCooldown < elapsedSeconds)
            {
                hitMeAlreadyCooldown = 0f;
            }
            else
            {
                hitMeAlreadyCooldown -= elapsedSeconds;
            }
        }

        if (tranquilizerDartCooldown > 0f)
        {
            if (tranquilizerDartCooldown < elapsedSeconds)
            {
                tranquilizerDartCooldown = 0f;
            }
            else
            {
                tranquilizerDartCooldown -= elapsedSeconds;
            }
        }

        if (variablePayloadCooldown > 0f)
        {
            if (variablePayloadCooldown < elapsedSeconds)
            {
                variablePayloadCooldown = 0f;
            }
            else
            {
                variablePayloadCooldown -= elapsedSeconds;
            }
        }

        if (fireTonicCooldown > 0f)
        {
            if (fireTonicCooldown < elapsedSeconds)
            {
                fireTonicCooldown = 0f;
            }
            else
            {
                fireTonicCooldown -= elapsedSeconds;
            }
        }

        if (energyDrinkCooldown > 0f)
        {
            if (energyDrinkCooldown < elapsedSeconds)
            {
                energyDrinkCooldown = 0f;
            }
            else
            {
                energyDrinkCooldown -= elapsedSeconds;
            }
        }

        if (healingTonicCooldown > 0f)
        {
            if (healingTonicCooldown < elapsedSeconds)
            {
                healingTonicCooldown = 0f;
            }
            else
            {
                healingTonicCooldown -= elapsedSeconds;
            }
        }

        if (infectedMinionsCooldown > 0f)
        {
            if (infectedMinionsCooldown < elapsedSeconds)
            {
                infectedMinionsCooldown = 0f;
            }
            else
            {
                infectedMinionsCooldown -= elapsedSeconds;
            }
        }

        if (drinkItCooldown > 0f)
        {
            if (drinkItCooldown < elapsedSeconds)
            {
                drinkItCooldown = 0f;
            }
            else
            {
                drinkItCooldown -= elapsedSeconds;
            }
        }

        if (steamBlastCooldown > 0f)
        {
            if (steamBlastCooldown < elapsedSeconds)
            {
                steamBlastCooldown = 0f;
            }
            else
            {
                steamBlastCooldown -= elapsedSeconds;
            }
        }

        if (purgingFlamesCooldown > 0f)
        {
            if (purgingFlamesCooldown < elapsedSeconds)
            {
                purgingFlamesCooldown = 0f;
            }
            else
            {
                purgingFlamesCooldown -= elapsedSeconds;
            }
        }

        if (minionsAblazeCooldown > 0f)
        {
            if (minionsAblazeCooldown < elapsedSeconds)
            {
                minionsAblazeCooldown = 0f;
            }
            else
            {
                minionsAblazeCooldown -= elapsedSeconds;
            }
        }

        if (feelTheBurnCooldown > 0f)
        {
            if (feelTheBurnCooldown < elapsedSeconds)
            {
                feelTheBurnCooldown = 0f;
            }
            else
            {
                feelTheBurnCooldown -= elapsedSeconds;
            }
        }

        if (springOfLifeCooldown > 0f)
        {
            if (springOfLifeCooldown < elapsedSeconds)
            {
                springOfLifeCooldown = 0f;
            }
            else
            {
                springOfLifeCooldown -= elapsedSeconds;
            }
        }

        if (darkWaterCooldown > 0f)
        {
            if (darkWaterCooldown < elapsedSeconds)
            {
                darkWaterCooldown = 0f;
            }
            else
            {
                darkWaterCooldown -= elapsedSeconds;
            }
        }

        if (allWashedUpCooldown > 0f)
        {
            if (allWashedUpCooldown < elapsedSeconds)
            {
                allWashedUpCooldown = 0f;
            }
            else
            {
                allWashedUpCooldown -= elapsedSeconds;
            }
        }

        if (lifeAfterDeathCooldown > 0f)
        {
            if (lifeAfterDeathCooldown < elapsedSeconds)
            {
                lifeAfterDeathCooldown = 0f;
            }
            else
            {
                lifeAfterDeathCooldown -= elapsedSeconds;
            }
        }

        if (theDrIsInCooldown > 0f)
        {
            if (theDrIsInCooldown < elapsedSeconds)
            {
                theDrIsInCooldown = 0f;
            }
            else
            {
                theDrIsInCooldown -= elapsedSeconds;
            }
        }

        if (badToTheBoneCooldown > 0f)
        {
            if (badToTheBoneCooldown < elapsedSeconds)
            {
                badToTheBoneCooldown = 0f;
            }
            else
            {
                badToTheBoneCooldown -= elapsedSeconds;
            }
        }

        // From here the method counts down the buff Remaining fields with the same clamp, which is
        // what makes GetBuffCooldown fall to zero. A Remaining field not listed below keeps
        // whatever value it was given.
        if (contagionRemaining > 0f)
        {
            if (contagionRemaining < elapsedSeconds)
            {
                contagionRemaining = 0f;
            }
            else
            {
                contagionRemaining -= elapsedSeconds;
            }
        }

        if (mutateRemaining > 0f)
        {
            if (mutateRemaining < elapsedSeconds)
            {
                mutateRemaining = 0f;
            }
            else
            {
                mutateRemaining -= elapsedSeconds;
            }
        }

        if (steelSkinnedRemaining > 0f)
        {
            if (steelSkinnedRemaining < elapsedSeconds)
            {
                steelSkinnedRemaining = 0f;
            }
            else
            {
                steelSkinnedRemaining -= elapsedSeconds;
            }
        }

        if (pressAdvantageRemaining > 0f)
        {
            if (pressAdvantageRemaining < elapsedSeconds)
            {
                pressAdvantageRemaining = 0f;
            }
            else
            {
                pressAdvantageRemaining -= elapsedSeconds;
            }
        }

        if (armorPiercingRemaining > 0f)
        {
            if (armorPiercingRemaining < elapsedSeconds)
            {
                armorPiercingRemaining = 0f;
            }
            else
            {
                armorPiercingRemaining -= elapsedSeconds;
            }
        }

        if (fireWhenReadyRemaining > 0f)
        {
            if (fireWhenReadyRemaining < elapsedSeconds)
            {
                fireWhenReadyRemaining = 0f;
            }
            else
            {
                fireWhenReadyRemaining -= elapsedSeconds;
            }
        }

        if (darkPurposeRemaining > 0f)
        {
            if (darkPurposeRemaining < elapsedSeconds)
            {
                darkPurposeRemaining = 0f;
            }
            else
            {
                darkPurposeRemaining -= elapsedSeconds;
            }
        }

        if (revengeRemaining > 0f)
        {
            if (revengeRemaining < elapsedSeconds)
            {
                revengeRemaining = 0f;
            }
            else
            {
                revengeRemaining -= elapsedSeconds;
            }
        }

        if (shieldOfLightRemaining > 0f)
        {
            if (shieldOfLightRemaining < elapsedSeconds)
            {
                shieldOfLightRemaining = 0f;
            }
            else
            {
                shieldOfLightRemaining -= elapsedSeconds;
            }
        }

        if (itsJustAScratchRemaining > 0f)
        {
            if (itsJustAScratchRemaining < elapsedSeconds)
            {
                itsJustAScratchRemaining = 0f;
            }
            else
            {
                itsJustAScratchRemaining -= elapsedSeconds;
            }
        }

        if (watchHowISoarRemaining > 0f)
        {
            if (watchHowISoarRemaining < elapsedSeconds)
            {
                watchHowISoarRemaining = 0f;
            }
            else
            {
                watchHowISoarRemaining -= elapsedSeconds;
            }
        }

        if (standTogetherRemaining > 0f)
        {
            if (standTogetherRemaining < elapsedSeconds)
            {
                standTogetherRemaining = 0f;
            }
            else
            {
                standTogetherRemaining -= elapsedSeconds;
            }
        }

        if (thrillingHeroicsRemaining > 0f)
        {
            if (thrillingHeroicsRemaining < elapsedSeconds)
            {
                thrillingHeroicsRemaining = 0f;
            }
            else
            {
                thrillingHeroicsRemaining -= elapsedSeconds;
            }
        }

        if (swiftRetributionRemaining > 0f)
        {
            if (swiftRetributionRemaining < elapsedSeconds)
            {
                swiftRetributionRemaining = 0f;
            }
            else
            {
                swiftRetributionRemaining -= elapsedSeconds;
            }
        }

        if (infectedShieldRemaining > 0f)
        {
            if (infectedShieldRemaining < elapsedSeconds)
            {
                infectedShieldRemaining = 0f;
            }
            else
            {
                infectedShieldRemaining -= elapsedSeconds;
            }
        }

        if (heatShieldRemaining > 0f)
        {
            if (heatShieldRemaining < elapsedSeconds)
            {
                heatShieldRemaining = 0f;
            }
            else
            {
                heatShieldRemaining -= elapsedSeconds;
            }
        }

        if (waterProofRemaining > 0f)
        {
            if (waterProofRemaining < elapsedSeconds)
            {
                waterProofRemaining = 0f;
            }
            else
            {
                waterProofRemaining -= elapsedSeconds;
            }
        }

        if (imInvincibleRemaining > 0f)
        {
            if (imInvincibleRemaining < elapsedSeconds)
            {
                imInvincibleRemaining = 0f;
            }
            else
            {
                imInvincibleRemaining -= elapsedSeconds;
            }
        }

        if (dodgeABulletRemaining > 0f)
        {
            if (dodgeABulletRemaining < elapsedSeconds)
            {
                dodgeABulletRemaining = 0f;
            }
            else
            {
                dodgeABulletRemaining -= elapsedSeconds;
            }
        }

        if (hitMeAlreadyRemaining > 0f)
        {
            if (hitMeAlreadyRemaining < elapsedSeconds)
            {
                hitMeAlreadyRemaining = 0f;
            }
            else
            {
                hitMeAlreadyRemaining -= elapsedSeconds;
            }
        }

        if (fireTonicRemaining > 0f)
        {
            if (fireTonicRemaining < elapsedSeconds)
            {
                fireTonicRemaining = 0f;
            }
            else
            {
                fireTonicRemaining -= elapsedSeconds;
            }
        }

        if (energyDrinkRemaining > 0f)
        {
            if (energyDrinkRemaining < elapsedSeconds)
            {
                energyDrinkRemaining = 0f;
            }
            else
            {
                energyDrinkRemaining -= elapsedSeconds;
            }
        }

        if (infectedMinionsRemaining > 0f)
        {
            if (infectedMinionsRemaining < elapsedSeconds)
            {
                infectedMinionsRemaining = 0f;
            }
            else
            {
                infectedMinionsRemaining -= elapsedSeconds;
            }
        }

        if (drinkItRemaining > 0f)
        {
            if (drinkItRemaining < elapsedSeconds)
            {
                drinkItRemaining = 0f;
            }
            else
            {
                drinkItRemaining -= elapsedSeconds;
            }
        }

        if (feelTheBurnRemaining > 0f)
        {
            if (feelTheBurnRemaining < elapsedSeconds)
            {
                feelTheBurnRemaining = 0f;
            }
            else
            {
                feelTheBurnRemaining -= elapsedSeconds;
            }
        }

        if (lifeAfterDeathRemaining > 0f)
        {
            if (lifeAfterDeathRemaining < elapsedSeconds)
            {
                lifeAfterDeathRemaining = 0f;
            }
            else
            {
                lifeAfterDeathRemaining -= elapsedSeconds;
            }
        }

        if (theDrIsInRemaining > 0f)
        {
            if (theDrIsInRemaining < elapsedSeconds)
            {
                theDrIsInRemaining = 0f;
            }
            else
            {
                theDrIsInRemaining -= elapsedSeconds;
            }
        }

        if (badToTheBoneRemaining > 0f)
        {
            if (badToTheBoneRemaining < elapsedSeconds)
            {
                badToTheBoneRemaining = 0f;
            }
            else
            {
                badToTheBoneRemaining -= elapsedSeconds;
            }
        }

        // The treasure dig delay follows the same rule, so a dig is available again once this
        // reaches zero.
        if (treasureDigCooldown > 0f)
        {
            if (treasureDigCooldown < elapsedSeconds)
            {
                treasureDigCooldown = 0f;
            }
            else
            {
                treasureDigCooldown -= elapsedSeconds;
            }
        }

        // lastTick is stamped after all the timers. Time spent inside this method is therefore
        // counted in the next call's elapsed value, not lost.
        lastTick = DateTime.UtcNow;
    }

    /// <summary>
    /// Looks up the spell by type id, marks the hero as its source, and hands it to the overload
    /// below. There is no null check, so a null result from Spell.Get would throw at the source
    /// assignment.
    /// </summary>
    public void TriggerSpellCooldown(int spellTypeID)
    {
        Spell s = Spell.Get(spellTypeID);
        s.source = Hero.current.gameObject;
        TriggerSpellCooldown(s);
    }

    /// <summary>
    /// Starts an ability's cooldown from a Spell instance. The switch is on the spell's cooldownID,
    /// not its type id, so spells reporting the same cooldownID share one timer. A cooldownID with
    /// no case leaves every timer unchanged.
    /// </summary>
    public void TriggerSpellCooldown(Spell s)
    {
        // The value is computed once and written to both the running timer and its Max. A caller
        // dividing GetSpellCooldown by GetCooldownMax gets exactly 1 right after the cast, falling
        // to 0 as GlobalSpellTick runs.
        float maxSpellCooldown = s.GetMaxCooldown();

       switch (s.cooldownID)
       {
          case 1: swordSlashCooldown = maxSpellCooldown; swordSlashCooldownMax = maxSpellCooldown; break;
          case 2: precisionStrikeCooldown = maxSpellCooldown; precisionStrikeCooldownMax = maxSpellCooldown; break;
          case 3: whirlCooldown = maxSpellCooldown; whirlCooldownMax = maxSpellCooldown; break;
          case 5: bloodRageCooldown = maxSpellCooldown; bloodRageCooldownMax = maxSpellCooldown; break;
          case 7: mockCooldown = maxSpellCooldown; mockCooldownMax = maxSpellCooldown; break;
         case 8: shieldSmashCooldown = maxSpellCooldown; shieldSmashCooldownMax = maxSpellCooldown; break;
         case 9: diveCooldown = maxSpellCooldown; diveCooldownMax = maxSpellCooldown; break;
         case 10: steelSkinnedCooldown = maxSpellCooldown; steelSkinnedCooldownMax = maxSpellCooldown; break;
         case 11: rushCooldown = maxSpellCooldown; rushCooldownMax = maxSpellCooldown; break;
         case 12: sliceCooldown = maxSpellCooldown; sliceCooldownMax = maxSpellCooldown; break;
         case 13: kneeCooldown = maxSpellCooldown; kneeCooldownMax = maxSpellCooldown; break;
         case 14: maneuverCooldown = maxSpellCooldown; maneuverCooldownMax = maxSpellCooldown; break;
         case 15: pressAdvantageCooldown = maxSpellCooldown; pressAdvantageCooldownMax = maxSpellCooldown; break;

          case 16: shootCooldown = maxSpellCooldown; shootCooldownMax = maxSpellCooldown; break;
          case 17: hobbleCooldown = maxSpellCooldown; hobbleCooldownMax = maxSpellCooldown; break;
          case 18: armorPiercingCooldown = maxSpellCooldown; armorPiercingCooldownMax = maxSpellCooldown; break;
          case 19: scatterShotCooldown = maxSpellCooldown; scatterShotCooldownMax = maxSpellCooldown; break;
          case 20: snipeCooldown = maxSpellCooldown; snipeCooldownMax = maxSpellCooldown; break;

          case 21: throwVialCooldown = maxSpellCooldown; throwVialCooldownMax = maxSpellCooldown; break;
          case 22: overdoseCooldown = maxSpellCooldown; overdoseCooldownMax = maxSpellCooldown; break;
          case 23: contagionCooldown = maxSpellCooldown; contagionCooldownMax = maxSpellCooldown; break;
          case 24: ganbeiCooldown = maxSpellCooldown; ganbeiCooldownMax = maxSpellCooldown; break;
          case 25: mutateCooldown = maxSpellCooldown; mutateCooldownMax = maxSpellCooldown; break;
          // Ids 61 to 63 sit among the alchemy cases. Case order in a switch has no effect on
          // which case matches.
          case 61: mutateClawCooldown = maxSpellCooldown; mutateClawCooldownMax = maxSpellCooldown; break;
          case 62: mutateBiteCooldown = maxSpellCooldown; mutateBiteCooldownMax = maxSpellCooldown; break;
          case 63: mutatePounceCooldown = maxSpellCooldown; mutatePounceCooldownMax = maxSpellCooldown; break;

          case 26: fireballCooldown = maxSpellCooldown; fireballCooldownMax = maxSpellCooldown; break;
          case 27: engulfCooldown = maxSpellCooldown; engulfCooldownMax = maxSpellCooldown; break;
          case 28: fireStormCooldown = maxSpellCooldown; fireStormCooldownMax = maxSpellCooldown; break;
          case 29: phoenixCooldown = maxSpellCooldown; phoenixCooldownMax = maxSpellCooldown; break;
          case 30: hotterThanHotCooldown = maxSpellCooldown; hotterThanHotCooldownMax = maxSpellCooldown; break;

          case 31: gushCooldown = maxSpellCooldown; gushCooldownMax = maxSpellCooldown; break;
          case 32: drenchCooldown = maxSpellCooldown; drenchCooldownMax = maxSpellCooldown; break;
          case 33: sirenOfTheSeaCooldown = maxSpellCooldown; sirenOfTheSeaCooldownMax = maxSpellCooldown; break;
          case 34: tsunamiCooldown = maxSpellCooldown; tsunamiCooldownMax = maxSpellCooldown; break;
          case 35: fogCooldown = maxSpellCooldown; fogCooldownMax = maxSpellCooldown; break;

          case 51: darkPurposeCooldown = maxSpellCooldown; darkPurposeCooldownMax = maxSpellCooldown; break;
          case 52: treacheryCooldown = maxSpellCooldown; treacheryCooldownMax = maxSpellCooldown; break;
          case 53: temptationCooldown = maxSpellCooldown; temptationCooldownMax = maxSpellCooldown; break;
          case 54: reclamationCooldown = maxSpellCooldown; reclamationCooldownMax = maxSpellCooldown; break;
          case 55: invasionCooldown = maxSpellCooldown; invasionCooldownMax = maxSpellCooldown; break;

          case 41: innerSurgeCooldown = maxSpellCooldown; innerSurgeCooldownMax = maxSpellCooldown; break;
          case 42: directInterventionCooldown = maxSpellCooldown; directInterventionCooldownMax = maxSpellCooldown; break;
          case 43: streamOfLifeCooldown = maxSpellCooldown; streamOfLifeCooldownMax = maxSpellCooldown; break;
          case 44: sacredGroundCooldown = maxSpellCooldown; sacredGroundCooldownMax = maxSpellCooldown; break;
          case 45: willOfTheGodsCooldown = maxSpellCooldown; willOfTheGodsCooldownMax = maxSpellCooldown; break;

          case 46: fireWhenReadyCooldown = maxSpellCooldown; fireWhenReadyCooldownMax = maxSpellCooldown; break;
          case 47: itsJustAScratchCooldown = maxSpellCooldown; itsJustAScratchCooldownMax = maxSpellCooldown; break;
          case 48: watchHowISoarCooldown = maxSpellCooldown; watchHowISoarCooldownMax = maxSpellCooldown; break;
          case 49: standTogetherCooldown = maxSpellCooldown; standTogetherCooldownMax = maxSpellCooldown; break;
          case 50: hailToTheKingBabyCooldown = maxSpellCooldown; hailToTheKingBabyCooldownMax = maxSpellCooldown; break;

          case 56: sneakCooldown = maxSpellCooldown; sneakCooldownMax = maxSpellCooldown; break;
          case 57: disappearCooldown = maxSpellCooldown; disappearCooldownMax = maxSpellCooldown; break;
          // From 200 upward the ids are not contiguous. 203 to 207 and 210 have no case here, so a
          // spell reporting one of those cooldown ids starts no timer through this method.
          case 200: challengeCooldown = maxSpellCooldown; challengeCooldownMax = maxSpellCooldown; break;
          case 201: dualThreatCooldown = maxSpellCooldown; dualThreatCooldownMax = maxSpellCooldown; break;
          case 202: raidersShotCooldown = maxSpellCooldown; raidersShotCooldownMax = maxSpellCooldown; break;
          case 208: thrillingHeroicsCooldown = maxSpellCooldown; thrillingHeroicsCooldownMax = maxSpellCooldown; break;
          case 209: swiftRetributionCooldown = maxSpellCooldown; swiftRetributionCooldownMax = maxSpellCooldown; break;

          case 211: infectedShieldCooldown = maxSpellCooldown; infectedShieldCooldownMax = maxSpellCooldown; break;
          case 212: heatShieldCooldown = maxSpellCooldown; heatShieldCooldownMax = maxSpellCooldown; break;
          case 213: waterProofCooldown = maxSpellCooldown; waterProofCooldownMax = maxSpellCooldown; break;
          case 216: imInvincibleCooldown = maxSpellCooldown; imInvincibleCooldownMax = maxSpellCooldown; break;
          case 214: shieldOfLightCooldown = maxSpellCooldown; shieldOfLightCooldownMax = maxSpellCooldown; break;
          case 215: revengeCooldown = maxSpellCooldown; revengeCooldownMax = maxSpellCooldown; break;

          case 217: grapplingHookCooldown = maxSpellCooldown; grapplingHookCooldownMax = maxSpellCooldown; break;
          case 218: intravenousCooldown = maxSpellCooldown; intravenousCooldownMax = maxSpellCooldown; break;
          case 219: firePitCooldown = maxSpellCooldown; firePitCooldownMax = maxSpellCooldown; break;
          case 220: sinkholeCooldown = maxSpellCooldown; sinkholeCooldownMax = maxSpellCooldown; break;
          case 221: dodgeABulletCooldown = maxSpellCooldown; dodgeABulletCooldownMax = maxSpellCooldown; break;
          case 222: gangrenousCooldown = maxSpellCooldown; gangrenousCooldownMax = maxSpellCooldown; break;
          case 223: hitMeAlreadyCooldown = maxSpellCooldown; hitMeAlreadyCooldownMax = maxSpellCooldown; break;
          case 224: tranquilizerDartCooldown = maxSpellCooldown; tranquilizerDartCooldownMax = maxSpellCooldown; break;

          case 227: variablePayloadCooldown = maxSpellCooldown; variablePayloadCooldownMax = maxSpellCooldown; break;
          case 230: fireTonicCooldown = maxSpellCooldown; fireTonicCooldownMax = maxSpellCooldown; break;
          case 231: energyDrinkCooldown = maxSpellCooldown; energyDrinkCooldownMax = maxSpellCooldown; break;
          case 232: healingTonicCooldown = maxSpellCooldown; healingTonicCooldownMax = maxSpellCooldown; break;

          case 233: infectedMinionsCooldown = maxSpellCooldown; infectedMinionsCooldownMax = maxSpellCooldown; break;
          case 234: drinkItCooldown = maxSpellCooldown; drinkItCooldownMax = maxSpellCooldown; break;
          case 235: steamBlastCooldown = maxSpellCooldown; steamBlastCooldownMax = maxSpellCooldown; break;
          case 236: purgingFlamesCooldown = maxSpellCooldown; purgingFlamesCooldownMax = maxSpellCooldown; break;
          case 237: minionsAblazeCooldown = maxSpellCooldown; minionsAblazeCooldownMax = maxSpellCooldown; break;

          case 238: feelTheBurnCooldown = maxSpellCooldown; feelTheBurnCooldownMax = maxSpellCooldown; break;
          case 239: springOfLifeCooldown = maxSpellCooldown; springOfLifeCooldownMax = maxSpellCooldown; break;
          case 240: darkWaterCooldown = maxSpellCooldown; darkWaterCooldownMax = maxSpellCooldown; break;
          case 241: allWashedUpCooldown = maxSpellCooldown; allWashedUpCooldownMax = maxSpellCooldown; break;
          case 242: lifeAfterDeathCooldown = maxSpellCooldown; lifeAfterDeathCooldownMax = maxSpellCooldown; break;
          case 243: theDrIsInCooldown = maxSpellCooldown; theDrIsInCooldownMax = maxSpellCooldown; break;
          case 244: badToTheBoneCooldown = maxSpellCooldown; badToTheBoneCooldownMax = maxSpellCooldown; break;
        }
    }

   /// <summary>
   /// Zeroes only the running timer for a spell type id and keeps its Max. Type ids 206 and 207
   /// share the sword slash timer with id 1. The ids in the last case are accepted and change
   /// nothing, as does any id not listed.
   /// </summary>
   public void ResetSpellCooldown(int spellTypeID)
   {
       switch (spellTypeID)
       {
          case 1: case 206: case 207: swordSlashCooldown = 0f; break;
          case 2: precisionStrikeCooldown = 0f; break;
          case 3: whirlCooldown = 0f; break;
          case 5: bloodRageCooldown = 0f; break;
         case 7: mockCooldown = 0f; break;
         case 8: shieldSmashCooldown = 0f; break;
         case 9: diveCooldown = 0f; break;
         case 10: steelSkinnedCooldown = 0f; break;
         case 11: rushCooldown = 0f; break;
         case 12: sliceCooldown = 0f; break;
         case 13: kneeCooldown = 0f; break;
         case 14: maneuverCooldown = 0f; break;
         case 15: pressAdvantageCooldown = 0f; break;

         case 16: shootCooldown = 0f; break;
         case 17: hobbleCooldown = 0f; break;
         case 18: armorPiercingCooldown = 0f; break;
         case 19: scatterShotCooldown = 0f; break;
         case 20: snipeCooldown = 0f; break;

         case 21: throwVialCooldown = 0f; break;
         case 22: overdoseCooldown = 0f; break;
         case 23: contagionCooldown = 0f; break;
         case 24: ganbeiCooldown = 0f; break;
         case 25: mutateCooldown = 0f; break;
         case 61: mutateClawCooldown = 0f; break;
         case 62: mutateBiteCooldown = 0f; break;
         case 63: mutatePounceCooldown = 0f; break;

         case 26: fireballCooldown = 0f; break;
         case 27: engulfCooldown = 0f; break;
         case 28: fireStormCooldown = 0f; break;
         case 29: phoenixCooldown = 0f; break;
         case 30: hotterThanHotCooldown = 0f; break;

         case 31: gushCooldown = 0f; break;
         case 32: drenchCooldown = 0f; break;
         case 33: sirenOfTheSeaCooldown = 0f; break;
         case 34: tsunamiCooldown = 0f; break;
         case 35: fogCooldown = 0f; break;

         case 51: darkPurposeCooldown = 0f; break;
         case 52: treacheryCooldown = 0f; break;
         case 53: temptationCooldown = 0f; break;
         case 54: reclamationCooldown = 0f; break;
         case 55: invasionCooldown = 0f; break;

         case 41: innerSurgeCooldown = 0f; break;
         case 42: directInterventionCooldown = 0f; break;
         case 43: streamOfLifeCooldown = 0f; break;
         case 44: sacredGroundCooldown = 0f; break;
         case 45: willOfTheGodsCooldown = 0f; break;

         case 46: fireWhenReadyCooldown = 0f; break;
         case 47: itsJustAScratchCooldown = 0f; break;
         case 48: watchHowISoarCooldown = 0f; break;
         case 49: standTogetherCooldown = 0f; break;
         case 50: hailToTheKingBabyCooldown = 0f; break;

         case 56: sneakCooldown = 0f; break;
         case 57: disappearCooldown = 0f; break;
         case 200: challengeCooldown = 0f; break;
         case 201: dualThreatCooldown = 0f; break;
         case 202: raidersShotCooldown = 0f; break;
         case 208: thrillingHeroicsCooldown = 0f; break;
         case 209: swiftRetributionCooldown = 0f; break;
         
         case 211: infectedShieldCooldown = 0f; break;
         case 212: heatShieldCooldown = 0f; break;
         case 213: waterProofCooldown = 0f; break;
         case 216: imInvincibleCooldown = 0f; break;
         case 214: shieldOfLightCooldown = 0f; break;
         case 215: revengeCooldown = 0f; break;

         case 217: grapplingHookCooldown = 0f; break;
         case 218: intravenousCooldown = 0f; break;
         case 219: firePitCooldown = 0f; break;
         case 220: sinkholeCooldown = 0f; break;
         case 221: dodgeABulletCooldown = 0f; break;
         case 222: gangrenousCooldown = 0f; break;
         case 223: hitMeAlreadyCooldown = 0f; break;
         case 224: tranquilizerDartCooldown = 0f; break;

         case 227: variablePayloadCooldown = 0f; break;
         case 230: fireTonicCooldown = 0f; break;
         case 231: energyDrinkCooldown = 0f; break;

         case 233: infectedMinionsCooldown = 0f; break;
         case 234: drinkItCooldown = 0f; break;
         case 235: steamBlastCooldown = 0f; break;
         case 236: purgingFlamesCooldown = 0f; break;
         case 237: minionsAblazeCooldown = 0f; break;

         case 238: feelTheBurnCooldown = 0f; break;
         case 239: springOfLifeCooldown = 0f; break;
         case 240: darkWaterCooldown = 0f; break;
         case 241: allWashedUpCooldown = 0f; break;
         case 242: lifeAfterDeathCooldown = 0f; break;
         case 243: theDrIsInCooldown = 0f; break;
         case 244: badToTheBoneCooldown = 0f; break;
         case 4: case 6: case 36: case 37: case 38: case 39: case 40: case 58: case 59: case 60: case 203: case 204: case 205: case 210: case 225: case 226: case 228: case 229: case 232: break;
       }
   }

   /// <summary>
   /// Returns the seconds left for an id. 206 and 207 read the sword slash timer, and any unlisted
   /// id returns 0, so it reads as ready to use.
   /// </summary>
   public float GetSpellCooldown(int cooldownID)
   {
       switch (cooldownID)
       {
         case 1: case 206: case 207: return swordSlashCooldown;
          case 2: return precisionStrikeCooldown;
          case 3: return whirlCooldown;
          case 5: return bloodRageCooldown;
          case 7: return mockCooldown;
         case 8: return shieldSmashCooldown;
         case 9: return diveCooldown;
         case 10: return steelSkinnedCooldown;
         case 11: return rushCooldown;
         case 12: return sliceCooldown;
         case 13: return kneeCooldown;
         case 14: return maneuverCooldown;
         case 15: return pressAdvantageCooldown;

          case 16: return shootCooldown;
          case 17: return hobbleCooldown;
          case 18: return armorPiercingCooldown;
          case 19: return scatterShotCooldown;
          case 20: return snipeCooldown;

          case 21: return throwVialCooldown;
          case 22: return overdoseCooldown;
          case 23: return contagionCooldown;
          case 24: return ganbeiCooldown;
          case 25: return mutateCooldown;
          case 61: return mutateClawCooldown;
          case 62: return mutateBiteCooldown;
          case 63: return mutatePounceCooldown;

          case 26: return fireballCooldown;
          case 27: return engulfCooldown;
          case 28: return fireStormCooldown;
          case 29: return phoenixCooldown;
          case 30: return hotterThanHotCooldown;

          case 31: return gushCooldown;
          case 32: return drenchCooldown;
          case 33: return sirenOfTheSeaCooldown;
          case 34: return tsunamiCooldown;
          case 35: return fogCooldown;

          case 51: return darkPurposeCooldown;
          case 52: return treacheryCooldown;
          case 53: return temptationCooldown;
          case 54: return reclamationCooldown;
          case 55: return invasionCooldown;

          case 41: return innerSurgeCooldown;
          case 42: return directInterventionCooldown;
          case 43: return streamOfLifeCooldown;
          case 44: return sacredGroundCooldown;
          case 45: return willOfTheGodsCooldown;

          case 46: return fireWhenReadyCooldown;
          case 47: return itsJustAScratchCooldown;
          case 48: return watchHowISoarCooldown;
          case 49: return standTogetherCooldown;
          case 50: return hailToTheKingBabyCooldown;
        
          case 56: return sneakCooldown;
          case 57: return disappearCooldown;
          case 200: return challengeCooldown;
          case 201: return dualThreatCooldown;
          case 202: return raidersShotCooldown;
          case 208: return thrillingHeroicsCooldown;
          case 209: return swiftRetributionCooldown;
         
          case 211: return infectedShieldCooldown;
          case 212: return heatShieldCooldown;
          case 213: return waterProofCooldown;
          case 216: return imInvincibleCooldown;
          case 214: return shieldOfLightCooldown;
          case 215: return revengeCooldown;

          case 217: return grapplingHookCooldown;
          case 218: return intravenousCooldown;
          case 219: return firePitCooldown;
          case 220: return sinkholeCooldown;
          case 221: return dodgeABulletCooldown;
          case 222: return gangrenousCooldown;
          case 223: return hitMeAlreadyCooldown;
          case 224: return tranquilizerDartCooldown;

          case 227: return variablePayloadCooldown;
          case 230: return fireTonicCooldown;
          case 231: return energyDrinkCooldown;
          case 232: return healingTonicCooldown;

          case 233: return infectedMinionsCooldown;
          case 234: return drinkItCooldown;
          case 235: return steamBlastCooldown;
          case 236: return purgingFlamesCooldown;
          case 237: return minionsAblazeCooldown;

          case 238: return feelTheBurnCooldown;
          case 239: return springOfLifeCooldown;
          case 240: return darkWaterCooldown;
          case 241: return allWashedUpCooldown;
          case 242: return lifeAfterDeathCooldown;
          case 243: return theDrIsInCooldown;
          case 244: return badToTheBoneCooldown;
          default: return 0f;
       }
   }
   /// <summary>
   /// Returns the full length last applied for an id, or 0 for unlisted ids. A caller dividing a
   /// remaining time by this 0 gets infinity or NaN rather than an exception, since this is float
   /// division.
   /// </summary>
   public float GetCooldownMax(int cooldownID)
   {
       switch (cooldownID)
       {
          case 1: return swordSlashCooldownMax;
          case 2: return precisionStrikeCooldownMax;
          case 3: return whirlCooldownMax;
          case 5: return bloodRageCooldownMax;
          case 7: return mockCooldownMax;
         case 8: return shieldSmashCooldownMax;
         case 9: return diveCooldownMax;
         case 10: return steelSkinnedCooldownMax;
         case 11: return rushCooldownMax;
         case 12: return sliceCooldownMax;
         case 13: return kneeCooldownMax;
         case 14: return maneuverCooldownMax;
         case 15: return pressAdvantageCooldownMax;

          case 16: return shootCooldownMax;
          case 17: return hobbleCooldownMax;
          case 18: return armorPiercingCooldownMax;
          case 19: return scatterShotCooldownMax;
          case 20: return snipeCooldownMax;

          case 21: return throwVialCooldownMax;
          case 22: return overdoseCooldownMax;
          case 23: return contagionCooldownMax;
          case 24: return ganbeiCooldownMax;
          case 25: return mutateCooldownMax;
          case 61: return mutateClawCooldownMax;
          case 62: return mutateBiteCooldownMax;
          case 63: return mutatePounceCooldownMax;

          case 26: return fireballCooldownMax;
          case 27: return engulfCooldownMax;
          case 28: return fireStormCooldownMax;
          case 29: return phoenixCooldownMax;
          case 30: return hotterThanHotCooldownMax;

          case 31: return gushCooldownMax;
          case 32: return drenchCooldownMax;
          case 33: return sirenOfTheSeaCooldownMax;
          case 34: return tsunamiCooldownMax;
          case 35: return fogCooldownMax;

          case 51: return darkPurposeCooldownMax;
          case 52: return treacheryCooldownMax;
          case 53: return temptationCooldownMax;
          case 54: return reclamationCooldownMax;
          case 55: return invasionCooldownMax;

          case 41: return innerSurgeCooldownMax;
          case 42: return directInterventionCooldownMax;
          case 43: return streamOfLifeCooldownMax;
          case 44: return sacredGroundCooldownMax;
          case 45: return willOfTheGodsCooldownMax;

          case 46: return fireWhenReadyCooldownMax;
          case 47: return itsJustAScratchCooldownMax;
          case 48: return watchHowISoarCooldownMax;
          case 49: return standTogetherCooldownMax;
          case 50: return hailToTheKingBabyCooldownMax;
        
          case 56: return sneakCooldownMax;
          case 57: return disappearCooldownMax;
          case 200: return challengeCooldownMax;
          case 201: return dualThreatCooldownMax;
          case 202: return raidersShotCooldownMax;

          case 208: return thrillingHeroicsCooldownMax;
          case 209: return swiftRetributionCooldownMax;
          case 211: return infectedShieldCooldownMax;
          case 212: return heatShieldCooldownMax;
          case 213: return waterProofCooldownMax;
          case 216: return imInvincibleCooldownMax;
          case 214: return shieldOfLightCooldownMax;
          case 215: return revengeCooldownMax;

          case 217: return grapplingHookCooldownMax;
          case 218: return intravenousCooldownMax;
          case 219: return firePitCooldownMax;
          case 220: return sinkholeCooldownMax;
          case 221: return dodgeABulletCooldownMax;
          case 222: return gangrenousCooldownMax;
          case 223: return hitMeAlreadyCooldownMax;
          case 224: return tranquilizerDartCooldownMax;

          case 227: return variablePayloadCooldownMax;
          case 231: return energyDrinkCooldownMax;
          case 230: return fireTonicCooldownMax;
          case 232:  return healingTonicCooldownMax;
          case 233: return infectedMinionsCooldownMax;
          case 234: return drinkItCooldownMax;
          case 235: return steamBlastCooldownMax;
          case 236: return purgingFlamesCooldownMax;
          case 237: return minionsAblazeCooldownMax;

          case 238: return feelTheBurnCooldownMax;
          case 239: return springOfLifeCooldownMax;

          case 240: return darkWaterCooldownMax;

          case 241: return allWashedUpCooldownMax;

          case 242: return lifeAfterDeathCooldownMax;

          case 243: return theDrIsInCooldownMax;
          case 244: return badToTheBoneCooldownMax;

         default: return 0f;
       }
   }

   /// <summary>
   /// Overwrites only the running timer for a cooldown id and leaves its Max alone. Ids without a
   /// case are ignored. For example, SetSpellCooldown(26, 3.5f) sets fireballCooldown to 3.5, which
   /// GlobalSpellTick then counts down.
   /// </summary>
   public void SetSpellCooldown(int cooldownID, float cooldown)
   {
    switch (cooldownID)
    {
         case 1: swordSlashCooldown = cooldown; break;
         case 2: precisionStrikeCooldown = cooldown; break;
         case 3: whirlCooldown = cooldown; break;
         case 5: bloodRageCooldown = cooldown; break;
        case 7: mockCooldown = cooldown; break;
        case 8: shieldSmashCooldown = cooldown; break;
        case 9: diveCooldown = cooldown; break;
        case 10: steelSkinnedCooldown = cooldown; break;
        case 11: rushCooldown = cooldown; break;
        case 12: sliceCooldown = cooldown; break;
        case 13: kneeCooldown = cooldown; break;
        case 14: maneuverCooldown = cooldown; break;
        case 15: pressAdvantageCooldown = cooldown; break;

         case 16: shootCooldown = cooldown; break;
         case 17: hobbleCooldown = cooldown; break;
         case 18: armorPiercingCooldown = cooldown; break;
         case 19: scatterShotCooldown = cooldown; break;
         case 20: snipeCooldown = cooldown; break;

         case 21: throwVialCooldown = cooldown; break;
         case 22: overdoseCooldown = cooldown; break;
         case 23: contagionCooldown = cooldown; break;
         case 24: ganbeiCooldown = cooldown; break;
         case 25: mutateCooldown = cooldown; break;
         case 61: mutateClawCooldown = cooldown; break;
         case 62: mutateBiteCooldown = cooldown; break;
         case 63: mutatePounceCooldown = cooldown; break;

         case 26: fireballCooldown = cooldown; break;
         case 27: engulfCooldown = cooldown; break;
         case 28: fireStormCooldown = cooldown; break;
         case 29: phoenixCooldown = cooldown; break;
         case 30: hotterThanHotCooldown = cooldown; break;

         case 31: gushCooldown = cooldown; break;
         case 32: drenchCooldown = cooldown; break;
         case 33: sirenOfTheSeaCooldown = cooldown; break;
         case 34: tsunamiCooldown = cooldown; break;
         case 35: fogCooldown = cooldown; break;

         case 51: darkPurposeCooldown = cooldown; break;
         case 52: treacheryCooldown = cooldown; break;
         case 53: temptationCooldown = cooldown; break;
         case 54: reclamationCooldown = cooldown; break;
         case 55: invasionCooldown = cooldown; break;

         case 41: innerSurgeCooldown = cooldown; break;
         case 42: directInterventionCooldown = cooldown; break;
         case 43: streamOfLifeCooldown = cooldown; break;
         case 44: sacredGroundCooldown = cooldown; break;
         case 45: willOfTheGodsCooldown = cooldown; break;

         case 46: fireWhenReadyCooldown = cooldown; break;
         case 47: itsJustAScratchCooldown = cooldown; break;
         case 48: watchHowISoarCooldown = cooldown; break;
         case 49: standTogetherCooldown = cooldown; break;
         case 50: hailToTheKingBabyCooldown = cooldown; break;
        
         case 56: sneakCooldown = cooldown; break;
         case 57: disappearCooldown = cooldown; break;
         case 200: challengeCooldown = cooldown; break;
         case 201: dualThreatCooldown = cooldown; break;
        case 209: swiftRetributionCooldown = cooldown; break;
         case 202: raidersShotCooldown = cooldown; break;
         
         case 208: thrillingHeroicsCooldown = cooldown; break;
         case 211: infectedShieldCooldown = cooldown; break;
         case 212: heatShieldCooldown = cooldown; break;
         case 213: waterProofCooldown = cooldown; break;
         case 216: imInvincibleCooldown = cooldown; break;
         case 214: shieldOfLightCooldown = cooldown; break;
         case 215: revengeCooldown = cooldown; break;

         case 217: grapplingHookCooldown = cooldown; break;
         case 218: intravenousCooldown = cooldown; break;
         case 219: firePitCooldown = cooldown; break;
         case 220: sinkholeCooldown = cooldown; break;
         case 221: dodgeABulletCooldown = cooldown; break;
         case 222: gangrenousCooldown = cooldown; break;
         case 223: hitMeAlreadyCooldown = cooldown; break;
         case 224: tranquilizerDartCooldown = cooldown; break;

         case 227: variablePayloadCooldown = cooldown; break;
         case 230: fireTonicCooldown = cooldown; break;
         case 231: energyDrinkCooldown = cooldown; break;
         case 232: healingTonicCooldown = cooldown; break;

         case 233: infectedMinionsCooldown = cooldown; break;
         case 234: drinkItCooldown = cooldown; break;
         case 235: steamBlastCooldown = cooldown; break;
         case 236: purgingFlamesCooldown = cooldown; break;
         case 237: minionsAblazeCooldown = cooldown; break;

         case 238: feelTheBurnCooldown = cooldown; break;
         case 239: springOfLifeCooldown = cooldown; break;

         case 240: darkWaterCooldown = cooldown; break;

         case 241: allWashedUpCooldown = cooldown; break;
          
         case 242: lifeAfterDeathCooldown = cooldown; break;

         case 243: theDrIsInCooldown = cooldown; break;
         case 244: badToTheBoneCooldown = cooldown; break;
       }
   }

     /// <summary>
     /// Keyed by spell type id. Returns the remaining seconds of that spell's buff, or 0 for any id
     /// without a case, so "no buff" and "buff expired" look the same. Case 23 returns
     /// contagionRemaining.
     /// </summary>
     public float GetBuffCooldown(int spellTypeID)
    {
        switch(spellTypeID)
        {
            //Power Surge
            case 30:
            return hotterThanHotRemaining;
            //Steel Skinned
            case 10:
            return steelSkinnedRemaining;
            //Armor Piercing
            case 18:
            return armorPiercingRemaining;
            //Throw Vial
            case 23:
            return contagionRemaining;
            //Ganbei
            case 24:
            return ganbeiRemaining;
            //Mutate
            case 25:
            return mutateRemaining;
            //Fire When Ready
            case 46:
            return fireWhenReadyRemaining;
            //It's Just a Scratch
            case 47:
            return itsJustAScratchRemaining;
            //Watch How I Soar
            case 48:
            return watchHowISoarRemaining;
            //Stand Together
            case 49:
            return standTogetherRemaining;
            //Thrilling Heroics
            case 208:
            return thrillingHeroicsRemaining;
            //Swift Retribution
            case 209:
            return swiftRetributionRemaining;
            //Infected / Healing Shield
            case 211:
            return infectedShieldRemaining;
            //Heat Shield
            case 212:
            return heatShieldRemaining;
            //Waterproof
            case 213:
            return waterProofRemaining;
            //I'm A Tank
            case 216:
            return imInvincibleRemaining;
            //Dark Purpose
            case 51:
            return darkPurposeRemaining;
            //Shield Of Light
            case 214:
            return shieldOfLightRemaining;
            //Revenge
            case 215:
            return revengeRemaining;
            //Rogue Trader
            case 221:
            return dodgeABulletRemaining;
            //Hit Me Already
            case 223:
            return hitMeAlreadyRemaining;
            //Fire Tonic
            case 230:
            return fireTonicRemaining;
            //Energy Drink
            case 231:
            return energyDrinkRemaining;
            //Infected Minions
            case 233:
            return infectedMinionsRemaining;
            //Drink It!
            case 234:
            return drinkItRemaining;
            //Feel the Burn
            case 238:
            return feelTheBurnRemaining;
            //Life After Death
            case 242:
            return lifeAfterDeathRemaining;
            //The Dr. Is In
            case 243:
            return theDrIsInRemaining;
            case 244:
            return badToTheBoneRemaining;
            default:
            return 0f;
        }
    }

    /// <summary>
    /// Turns the hero toward a target by choosing one of eight directions and passing it to
    /// SetFacing. A null target leaves the rotation unchanged.
    /// </summary>
    public void FaceTarget(GameObject target)
    {
        if (target != null)
        {
            Transform ownTransform = this.transform;
            Transform targetTransform = target.transform;
            // The centres of both objects' Renderer bounds are compared, not their transform
            // positions, so both objects must carry a Renderer. The deltas run from target to
            // hero.
            float deltaX = ownTransform.GetComponent<Renderer>().bounds.center.x - targetTransform.GetComponent<Renderer>().bounds.center.x;
            float deltaY = ownTransform.GetComponent<Renderer>().bounds.center.y - targetTransform.GetComponent<Renderer>().bounds.center.y;
            float opposite = deltaY;
            float adjacent = deltaX;
            // If deltaX is 0 the ratio is infinite and Atan gives ±90 degrees. If both deltas are
            // 0 the ratio is NaN, none of the sector tests below match, and the rotation stays as
            // it was.
            float angle = Mathf.Atan(opposite / adjacent);
            // 57.29578 is 180 / π, converting radians to degrees.
            angle *= 57.29578f;
            // Atan only spans -90 to 90 degrees, so these branches shift the result into 0 to 360
            // by quadrant. For example, deltaX -3 and deltaY 3 gives atan(-1) = -45, plus 180 =
            // 135.
            if (deltaY >= 0f && deltaX < 0f)
            {
                angle += 180f;
            }
            else if (deltaY < 0f && deltaX < 0f)
            {
                angle += 180f;
            }
            else if (deltaY < 0f && deltaX >= 0f)
            {
                angle += 360f;
            }
            // Eight 45-degree sectors centred on multiples of 45 pick the direction index. For
            // example, a target directly to the hero's right gives deltaX < 0 and deltaY 0, so the
            // angle is 180 and the index is 2.
            if (angle < 22.5 || angle >= 337.5)
            {
                SetFacing(6);
                return;
            }
            if (angle >= 22.5 && angle < 67.5)
            {
                SetFacing(5);
                return;
            }
            if (angle >= 67.5 && angle < 112.5)
            {
                SetFacing(4);
                return;
            }
            if (angle >= 112.5 && angle < 157.5)
            {
                SetFacing(3);
                return;
            }
            if (angle >= 157.5 && angle < 202.5)
            {
                SetFacing(2);
                return;
            }
            if (angle >= 202.5 && angle < 247.5)
            {
                SetFacing(1);
                return;
            }
            if (angle >= 247.5 && angle < 292.5)
            {
                SetFacing(0);
                return;
            }
            if (angle >= 292.5 && angle < 337.5)
            {
                SetFacing(7);
            }
        }
    }

   /// <summary>
   /// Sets the transform's z rotation only; it does not assign the facing field or change any
   /// animator. Combined with FaceTarget, the z angle equals the computed angle plus 90, wrapped
   /// into 0 to 360. For example, angle 180 gives index 2, which gives 270 here. Values outside 0
   /// to 7 rotate to 0.
   /// </summary>
   public void SetFacing(int direction)
   {
      float zeulerAngle = 0;
      switch(direction)
      {
         case 0:
            zeulerAngle = 0;
            break;
         case 1:
            zeulerAngle = 315;
            break;
         case 2:
            zeulerAngle = 270;
            break;
         case 3:
            zeulerAngle = 225;
            break;
         case 4:
            zeulerAngle = 180;
            break;
         case 5:
            zeulerAngle = 135;
            break;
         case 6:
            zeulerAngle = 90;
            break;
         case 7:
            zeulerAngle = 45;
            break;
      }
      transform.rotation = Quaternion.Euler(0, 0, zeulerAngle);
   }

    /// <summary>
    /// Copies Moving to all eleven animators every call. While moving, it also copies
    /// movingDirection and the backwards flag. While idle, it pushes facing only when a target is
    /// selected; otherwise each animator keeps its last Direction.
    /// </summary>
    public override void Animate()
    {
        anim.SetBool("Moving", moving);
        eyesAnimator.SetBool("Moving", moving);
        hairFrontAnimator.SetBool("Moving", moving);
        hairBackAnimator.SetBool("Moving", moving);
        headAnimator.SetBool("Moving", moving);
        chestAnimator.SetBool("Moving", moving);
        handsAnimator.SetBool("Moving", moving);
        legsAnimator.SetBool("Moving", moving);
        feetAnimator.SetBool("Moving", moving);
        primaryWeaponAnimator.SetBool("Moving", moving);
        secondaryWeaponAnimator.SetBool("Moving", moving);

        if (moving)
        { 
            anim.SetInteger("Direction", movingDirection);
            eyesAnimator.SetInteger("Direction", movingDirection);
            hairFrontAnimator.SetInteger("Direction", movingDirection);
            hairBackAnimator.SetInteger("Direction", movingDirection);
            headAnimator.SetInteger("Direction", movingDirection);
            chestAnimator.SetInteger("Direction", movingDirection);
            handsAnimator.SetInteger("Direction", movingDirection);
            legsAnimator.SetInteger("Direction", movingDirection);
            feetAnimator.SetInteger("Direction", movingDirection);
            primaryWeaponAnimator.SetInteger("Direction", movingDirection);
            secondaryWeaponAnimator.SetInteger("Direction", movingDirection);

            // IsWalkingBackwards is evaluated once and shared, so every layer switches to the
            // backwards animation on the same frame.
            bool backstep = IsWalkingBackwards();
            anim.SetBool("Backwards", backstep);
            eyesAnimator.SetBool("Backwards", backstep);
            hairFrontAnimator.SetBool("Backwards", backstep);
            hairBackAnimator.SetBool("Backwards", backstep);
            headAnimator.SetBool("Backwards", backstep);
            chestAnimator.SetBool("Backwards", backstep);
            handsAnimator.SetBool("Backwards", backstep);
            legsAnimator.SetBool("Backwards", backstep);
            feetAnimator.SetBool("Backwards", backstep);
            primaryWeaponAnimator.SetBool("Backwards", backstep);
            secondaryWeaponAnimator.SetBool("Backwards", backstep);
        }
        else
        {
            if (selectedGameObject != null)
            {
                anim.SetInteger("Direction", facing);
                eyesAnimator.SetInteger("Direction", facing);
                hairFrontAnimator.SetInteger("Direction", facing);
                hairBackAnimator.SetInteger("Direction", facing);
                headAnimator.SetInteger("Direction", facing);
                chestAnimator.SetInteger("Direction", facing);
                handsAnimator.SetInteger("Direction", facing);
                legsAnimator.SetInteger("Direction", facing);
                feetAnimator.SetInteger("Direction", facing);
                primaryWeaponAnimator.SetInteger("Direction", facing);
                secondaryWeaponAnimator.SetInteger("Direction", facing);
            }
        }
    }

   /// <summary>
   /// Returns the first map with a matching id, or null. It logs every comparison it makes, so
   /// large lists produce many log lines per lookup.
   /// </summary>
   public Treasure GetTreasureByID(int treasureID)
   {
     lock (_treasureLock)
      {
        foreach (Treasure t in treasureProgress)
         {
             UnityEngine.Debug.Log("Hero.GetTreasureByID: Checking if treasure: " + t.id + " matchines treasureID: " + treasureID);
           if (t.id == treasureID)
            {
               return t;
            }
         }
      }
      return null;
   }

   /// <summary>
   /// Fires the zone trigger of every map that is complete, not yet claimed, and belongs to the
   /// hero's current zone. Maps from other zones are skipped even if they are complete.
   /// </summary>
   public void TriggerCompleteUnclaimedTreasure()
   {
      lock (_treasureLock)
      {
         foreach (Treasure t in treasureProgress)
         {
            if (t.mapComplete && !t.treasureClaimed && (t.zoneID == zoneId))
            {
               ZoneManager.current.ZoneSpecificTrigger(t.completeMapZoneTriggerID);
            }
         }
      }
   }

   /// <summary>
   /// Marks every map with this id as claimed, shows an alert naming it, refreshes the treasure
   /// list if it is open, and closes the dig panel if it is open. The loop does not stop at the
   /// first match, so duplicate ids each get their own alert.
   /// </summary>
   public void UpdateClaimedTreasure(int treasureID)
   {
        lock (_treasureLock)
        {
            foreach (Treasure t in treasureProgress)
            {
                if (t.id == treasureID)
                {
                    t.treasureClaimed = true;

                    ClientMessage alert = new ClientMessage();
                    alert.type = 3;
                    alert.title = "Treasure Claimed!";
                    alert.text = "You've claimed the " + t.name;
                    UI.current.SlideInAlert(alert);

                    if (UI.current.treasurePanel.activeInHierarchy)
                    {
                        TreasureUIScript.current.Reset();
                    }

                    if (UI.current.treasureDigPanel.activeInHierarchy)
                    {
                        TreasureDigUIScript.current.Close();
                    }
                }
            }
        }
   }

    /// <summary>
    /// Completes every goal with this id in every quest; goal ids are not assumed unique across
    /// quests. Turn-in state is rechecked after the lock is released.
    /// </summary>
    public void UpdateCompletedQuestGoal(int questGoalID)
    {
        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                foreach (QuestGoal goal in q.questGoals)
                {
                    if (goal.id == questGoalID)
                    {
                        goal.Complete();
                    } 
                }
            }
        }
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Applies a server progress count to a quest goal and shows an alert such as "&lt;goal
    /// name&gt;: Completed 3/10" when numberCompleted is 3 and amount is 10.
    /// </summary>
    public void UpdateQuestGoalProgress(Dictionary<string, object> progressDict)
    {
        int goalID = 0;
        int progress = 0;

        // The dictionary is expected to hold one goal id and count pair. With several pairs only
        // the last one enumerated is applied, and an empty dictionary leaves goal id 0 and
        // progress 0. The key must parse as an int and the value must be a boxed long.
        foreach (KeyValuePair<string, object> entry in progressDict)
        {
            goalID = int.Parse(entry.Key);
            progress = (int)(long)entry.Value;
        }

        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                foreach (QuestGoal goal in q.questGoals)
                {
                    if (goal.id == goalID)
                    {
                        goal.numberCompleted = progress;
                        UI.current.SlideInAlert(20, "Quest Goal Progress", goal.name + ": Completed " + goal.numberCompleted + "/" + goal.amount);
                    }
                }
            }
        }
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Builds the goal from its dictionary and attaches it to every quest whose id matches its
    /// questID. The open quest panel is reset, and an alert is shown for each match.
    /// </summary>
    public void AddQuestGoal(Dictionary<string, object> goalDict)
    {
        QuestGoal goal = new QuestGoal();
        goal.PopulateFromDict(goalDict);

        lock(_questLock)
        {
            foreach(Quest q in quests)
            {
                if(q.id == goal.questID)
                {
                    q.questGoals.Add(goal);
                    if(UI.current.questPanel.activeInHierarchy)
                    {
                        QuestUIScript.current.Reset();
                    }
                    UI.current.SlideInAlert(3, "Quest Goal Added", q.name + ": " + goal.name);
                }
            }
        }

        // Runs even when no quest matched the goal's questID, so a waypoint can be set for a goal
        // that was not attached anywhere.
        SetwaypointForNewQuestGoal(goal);
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Points the hero's waypoint and the UI beacon at a goal and announces it. The new waypoint
    /// replaces any earlier one.
    /// </summary>
    void SetwaypointForNewQuestGoal(QuestGoal goal)
    {
        // A zero in either coordinate means "no waypoint", so a goal placed at x 0, y 25 is
        // skipped as well.
        if (goal.waypointX == 0 || goal.waypointY == 0) { return; }

        Hero.current.waypoint = new Waypoint(goal.waypointX, goal.waypointY);
        Hero.current.waypoint.questID = goal.questID;
        Hero.current.waypoint.goalID = goal.id;
        Hero.current.waypointIndicator.SetActive(true);
        UI.current.SetWaypointBeacon(goal.waypointX, goal.waypointY);
        ClientMessage c = new ClientMessage();
        c.type = 3;
        c.title = "New Waypoint Set";
        c.text = goal.name;

        UI.current.SlideInAlert(c);
    }

    /// <summary>
    /// Completes the first quest with this id and stops searching. If no quest matches, only the
    /// turn-in recheck runs.
    /// </summary>
    public void UpdateCompletedQuest(int questID)
    {
        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                if (q.id == questID)
                {
                    q.Complete();
                    break;
                }
            }
        }
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Applies a description sent as a single quest id and text pair. As in
    /// UpdateQuestGoalProgress, only the last pair of a larger dictionary is used, and the key must
    /// parse as an int.
    /// </summary>
    public void UpdateQuestDescription(Dictionary<string, object> descDict)
    {
        int questID = 0;
        string desc = "";

        foreach (KeyValuePair<string, object> entry in descDict)
        {
            questID = Int32.Parse(entry.Key);
            desc = (string)entry.Value;
        }

        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                if (q.id == questID)
                {
                    q.description = desc;
                    q.loaded = true;
                    // Marks the quest as loaded and shows it through QuestUIScript.current without
                    // checking whether the quest panel is open.
                    QuestUIScript.current.ShowQuest(q);
                    break;
                }
            }
        }
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Finds the last quest with this id, since the loop does not break, then empties its goal list
    /// before removing it. Anything else still holding that Quest object sees it with no goals.
    /// </summary>
    public void DropQuest(int questID)
    {
        Quest droppedQuest = null;

        lock(_questLock)
        {
            foreach(Quest q in quests)
            {
                if(q.id == questID)
                {
                    droppedQuest = q;
                }
            }

            if(droppedQuest != null)
            {
                droppedQuest.questGoals.Clear();
                quests.Remove(droppedQuest);
                if(UI.current.questPanel.activeInHierarchy)
                {
                    QuestUIScript.current.Reset();
                }
            }
        }
        ActiveNPCs.current.CheckForQuestTurnIns();
    }

    /// <summary>
    /// Builds a map from its dictionary, appends it, and announces it. All of this happens under
    /// _treasureLock, including the UI refresh.
    /// </summary>
    public void AddTreasure(Dictionary<string, object> treasureDict)
    {
        lock (_treasureLock)
        {
            Treasure t = new Treasure();
            t.PopulateFromDict(treasureDict);
            treasureProgress.Add(t);
            UI.current.SlideInAlert(11, "New Treasure Map", t.name);

            if (UI.current.treasurePanel.activeInHierarchy)
            {
                TreasureUIScript.current.Reset();
            }
        }
    }

    /// <summary>
    /// Adds one piece to the first map with this id and refreshes the treasure list if it is open.
    /// An unknown id does nothing.
    /// </summary>
    public void AddTreasureMapPiece(int treasureID)
    {
        lock (_treasureLock)
        {
            foreach (Treasure t in treasureProgress) 
            {
                if (t.id == treasureID)
                {
                    t.AddPiece();
                    if (UI.current.treasurePanel.activeInHierarchy)
                    {
                        TreasureUIScript.current.Reset();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Applies a dug depth sent as a single treasure id and depth pair. With several pairs the last
    /// one wins, and an empty dictionary uses id 0 and depth 0. The dig UI is told to redraw for
    /// every matching map.
    /// </summary>
    public void UpdateTreasureDugDepth(Dictionary<string, object> treasureDict)
    {
        int treasureID = 0;
        int depth = 0;

        foreach (KeyValuePair<string, object> entry in treasureDict)
        {
            treasureID = Int32.Parse(entry.Key);
            depth = (int)(long)entry.Value;
        }

        lock (_treasureLock)
        {
            foreach (Treasure t in treasureProgress)
            {
                if (t.id == treasureID)
                {
                    t.depthDug = depth;
                    TreasureDigUIScript.current.UpdateDepth();
                }
            }
        }

    }

    /// <summary>
    /// Returns a snapshot list taken under the lock. Adding to or removing from it does not affect
    /// treasureProgress, but the Treasure objects inside are the same ones.
    /// </summary>
    public List<Treasure> GetTreasure()
    {
        lock (_treasureLock)
        {
            return new List<Treasure>(treasureProgress);
        }
    }

    /// <summary>
    /// Sends a "zt" command with the zone and trigger ids through CommandComm. A write failure is
    /// only logged; nothing is retried or reported to the caller.
    /// </summary>
    public void SendZoneTrigger(int zoneID, int triggerID)
    {
        UnityEngine.Debug.Log("Sending Zone " + zoneID + " trigger ID " + triggerID);
        Dictionary<string, object> command = new Dictionary<string, object>();
        command.Add("command", "zt");
        command.Add("zoneID", zoneID);
        command.Add("triggerID", triggerID);
        string serial = Json.Serialize(command);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendZoneTrigger Exception: " + e);
        }
    }

    /// <summary>
    /// Sends a bare "zl" command. As with the other senders, an exception from
    /// CommandComm.WriteLine is logged and swallowed.
    /// </summary>
    public void SendZoneLoaded()
    {
        UnityEngine.Debug.Log("Sending Zone Loaded");
        Dictionary<string, object> command = new Dictionary<string, object>();
        command.Add("command", "zl");
        string serial = Json.Serialize(command);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendZoneLoaded Exception: " + e);
        }
    }

    /// <summary>
    /// Replaces the inventory list with items built from the load dictionary and assigns each to
    /// its gear field. Every listed key must exist on every item, and the int, float and bool
    /// fields follow the same long, double and bool unboxing rule as LoadPlayer.
    /// </summary>
    void LoadInitialInventory(Dictionary<string, object> iDict)
    {
        inventory = new List<Item>();

        foreach (KeyValuePair<string, object> entry in iDict)
        {
            Item item = new Item();

            Dictionary<string, object> d = (Dictionary<string, object>)entry.Value;
            // The dictionary key is the item's slot, so a key that is not a whole number throws
            // FormatException and stops the load.
            item.slot = int.Parse(entry.Key);
            item.itemID = (int)(long)d["itemID"];
            item.itemTypeID= (int)(long)d["itemTypeID"];
            item.itemSubtypeID = (int)(long)d["itemSubtypeID"];
            item.name = (string)d["name"];
            item.description = (string)d["description"];
            item.level = (int)(long)d["level"];
            item.damage = (int)(long)d["damage"];
            item.damageReduction = (float)(double)d["damageReduction"];
            item.modelID = (int)(long)d["modelID"];
            item.magicDamage = (float)(double)d["magicDamage"];
            item.physicalDamage = (float)(double)d["physicalDamage"];
            item.hp = (float)(double)d["hp"];
            item.cooldownReduction = (float)(double)d["cooldownReduction"];
            item.dodge = (float)(double)d["dodge"];
            item.rallyingCry = (float)(double)d["rallyingCry"];
            item.block = (float)(double)d["block"];
            item.equipable = (bool)d["equipable"];
            item.rarityID = (int)(long)d["rarityID"];
            item.stackable = (bool)d["stackable"];
            item.stackSize = (int)(long)d["stackSize"];
            item.characterBinds = (bool)d["characterBinds"];
            item.accountBinds = (bool)d["accountBinds"];
            item.characterBound = (bool)d["characterBound"];
            item.accountBound = (bool)d["accountBound"];
            item.value = (int)(long)d["value"];
            item.weightID = (int)(long)d["weightID"];
            item.quantity = (int)(long)d["quantity"];
            item.cooldown = (float)(double)d["cooldown"];
            item.digDepth = (int)(long)d["digDepth"];

            item.unique = (bool)d["unique"];

            // Speed is derived as 60 divided by the cooldown. For example, a cooldown of 1.5 gives
            // speed 40 and a cooldown of 2 gives 30. A cooldown of 0 or less gives 0 instead of an
            // infinite value.
            if (item.cooldown > 0)
            {
                item.speed = 60f / item.cooldown;
            }
            else
            {
                item.speed = 0;
            }

            inventory.Add(item);
            // Items in slots 1 to 7 become equipped gear. Any other slot only sits in the
            // inventory list.
            AssignItem(item, item.slot);
        }
    }

    /// <summary>
    /// Stores an item in the gear field for its slot. For a non-null item, the item's own slot
    /// field decides and the slot argument is ignored. For a null item, the argument decides and
    /// that gear field is cleared. Slots outside 1 to 7 change nothing.
    /// </summary>
    void AssignItem(Item item, int slot)
    {
        if(item != null)
        {
            switch (item.slot)
            {
                case 1:
                    helm = item;
                    break;
                case 2:
                    chestPiece = item;
                    break;
                case 3:
                    gloves = item;
                    break;
                case 4:
                    pants = item;
                    break;
                case 5:
                    shoes = item;
                    break;
                case 6:
                    primaryWeapon = item;
                    break;
                case 7:
                    secondaryWeapon = item;
                    break;
            }
        }
        else
        {
            switch (slot)
            {
                case 1:
                    helm = item;
                    break;
                case 2:
                    chestPiece = item;
                    break;
                case 3:
                    gloves = item;
                    break;
                case 4:
                    pants = item;
                    break;
                case 5:
                    shoes = item;
                    break;
                case 6:
                    primaryWeapon = item;
                    break;
                case 7:
                    secondaryWeapon = item;
                    break;
            }
        }
    }


    /// <summary>
    /// Runs the shared per-update work first. It then shows the death panel when the hero is dead
    /// and the panel is hidden, or hides it when the hero is alive and it is showing, then
    /// refreshes indicators, buffs, advantage markers and stealth tint.
    /// </summary>
    protected override void UpdateFunctions()
    {
        base.UpdateFunctions();
        if(!alive && !UI.current.deathPanel.activeInHierarchy)
        {
            UI.current.ShowDeathPanel();
        }
        else if(alive && UI.current.deathPanel.activeInHierarchy)
        {
            UI.current.HideDeathPanel();
        }

        UpdateIndicators();
        ShowBuffs();
        UpdateTAIndicators();
        IndicateStealth();
    }

    /// <summary>
    /// Sets every SpriteRenderer on the hero and its children to white at half alpha while
    /// stealthed, or full alpha otherwise. This runs on every call, so any other tint on those
    /// renderers is overwritten each update.
    /// </summary>
    void IndicateStealth()
    {
        if(stealthed)
        {
            SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
        else
        {
            SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Shows as many markers as the hero has tactical advantages, from 0 to 5. A count outside that
    /// range leaves the markers as they were.
    /// </summary>
    void UpdateTAIndicators()
    {
        switch(tacticalAdvantages)
        {
            case 0:
                taIndicator1.SetActive(false);
                taIndicator2.SetActive(false);
                taIndicator3.SetActive(false);
                taIndicator4.SetActive(false);
                taIndicator5.SetActive(false);
                break;
            case 1:
                taIndicator1.SetActive(true);
                taIndicator2.SetActive(false);
                taIndicator3.SetActive(false);
                taIndicator4.SetActive(false);
                taIndicator5.SetActive(false);
                break;
            case 2:
                taIndicator1.SetActive(true);
                taIndicator2.SetActive(true);
                taIndicator3.SetActive(false);
                taIndicator4.SetActive(false);
                taIndicator5.SetActive(false);
                break;
            case 3:
                taIndicator1.SetActive(true);
                taIndicator2.SetActive(true);
                taIndicator3.SetActive(true);
                taIndicator4.SetActive(false);
                taIndicator5.SetActive(false);
                break;
            case 4:
                taIndicator1.SetActive(true);
                taIndicator2.SetActive(true);
                taIndicator3.SetActive(true);
                taIndicator4.SetActive(true);
                taIndicator5.SetActive(false);
                break;
            case 5:
                taIndicator1.SetActive(true);
                taIndicator2.SetActive(true);
                taIndicator3.SetActive(true);
                taIndicator4.SetActive(true);
                taIndicator5.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Timers tick on every physics step from the start. SendUpdate is added only after
    /// BeginSendingReceivingUpdates, and IndicateDead runs last.
    /// </summary>
    void FixedUpdate()
    {


        GlobalSpellTick();

        if (sendUpdates)
        {
            SendUpdate();
        }
        
        IndicateDead();
    }
    
    /// <summary>
    /// Adds the quest, announces it, rechecks turn-ins, and points the waypoint at the quest's
    /// first goal. A quest with no goals makes First() throw InvalidOperationException after the
    /// quest has already been added and announced.
    /// </summary>
    public void StartQuest(Quest q)
    {
        lock(_questLock)
        {
            quests.Add(q);
        }

        UI.current.SlideInAlert(3, "Quest Accepted", q.name);

        ActiveNPCs.current.CheckForQuestTurnIns();

        SetwaypointForNewQuestGoal(q.questGoals.First());
    }

    /// <summary>
    /// Marks the first quest with this id completed, completes all its goals, and announces it.
    /// CheckForQuestTurnIns runs while _questLock is still held; the lock is reentrant, so calls
    /// back into quest methods on the same thread proceed.
    /// </summary>
    public void CompleteQuest(int questID)
    {
        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                if (q.id == questID)
                {
                    q.completed = true;
                    q.CompleteAllGoals();
                    ActiveNPCs.current.CheckForQuestTurnIns();
                    UI.current.SlideInAlert(3, "Quest Completed!", "Completed " + q.name);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false for enemies. For each unfinished quest, it returns true when this NPC is the
    /// objective of a goal not yet done, or the turn-in NPC of a goal already done. Completed
    /// quests are never considered.
    /// </summary>
    public bool HasQuestTurnInForNPC(NPC npc)
    {
        if (npc.isEnemy)
        {
            return false;
        }

        lock (_questLock)
        {
            foreach (Quest q in quests)
            {
                if (!q.completed)
                {
                    foreach (QuestGoal goal in q.questGoals)
                    {
                        if (goal.objectiveNPCID == npc.npcID && !goal.completed)
                        {
                            return true;
                        }
                        else if(goal.turnInNPCID == npc.npcID && goal.completed)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike GetItemBySlot, this ignores the item's active flag and returns the first item in the
    /// slot, whether active or not.
    /// </summary>
    public Item GetItemFromSlot(int slot)
    {
        lock (_inventoryLock)
        {
            foreach (Item item in inventory)
            {
                if (item.slot == slot)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when either weapon slot holds a sword or a broadsword; null slots are skipped.
    /// </summary>
    public bool IsSwordEquipped()
    {
        Item primary = primaryWeapon;
        Item secondary = secondaryWeapon;

        if (primary != null)
        {
            if (primary.IsSword() || primary.IsBroadSword())
            {
                return true;
            }
        }
        if (secondary != null)
        {
            if (secondary.IsSword() || secondary.IsBroadSword())
            {
                return true;
            }
        }  
        return false;
    }

    public bool IsDaggerEquipped()
    {
        Item primary = primaryWeapon;
        Item secondary = secondaryWeapon;

        if (primary != null)
        {
            if (primary.IsDagger())
            {
                return true;
            }
        }
        if (secondary != null)
        {
            if (secondary.IsDagger())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same pattern as the sword and dagger checks: either hand holding a bow or gun counts.
    /// </summary>
    public bool IsBowGunEquipped()
    {
        Item primary = primaryWeapon;
        Item secondary = secondaryWeapon;

        if (primary != null)
        {
            if (primary.IsBowOrGun())
            {
                return true;
            }
        }
        if (secondary != null)
        {
            if (secondary.IsBowOrGun())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the secondary slot is checked, so a shield in the primary slot reports false.
    /// </summary>
    public bool IsShieldEquipped()
    {
        Item secondary = secondaryWeapon;

        if (secondary != null)
        {
            if (secondary.IsShield())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the shared global cooldown to its full value; GlobalSpellTick then counts it down with
    /// the other timers.
    /// </summary>
    public void StartGlobalCooldown()
    {
        globalCooldown = _globalCooldownMax;
    }

    /// <summary>
    /// Pre-increments, so ids run 1, 2, 3 and so on per session. The counter is not locked, so it
    /// is meant for a single calling thread.
    /// </summary>
    public long GetNextSpellId()
    {
        currentSpellId++;
        return currentSpellId;
    }

    /// <summary>
    /// Skill points allowed at the hero's level: 6 at level 1 plus 2 per level after that. For
    /// example, level 10 gives 6 + 9 × 2 = 24.
    /// </summary>
    public int MaxAvailableSkillPoints()
    {
        return 6 + ((level - 1) * 2);
    }

    /// <summary>
    /// MeleeStart and MeleeEnd only flip the melee flag; pairing them is left to the caller.
    /// </summary>
    public void MeleeStart()
    {
        melee = true;
    }

    public void MeleeEnd()
    {
        melee = false;
    }

    /// <summary>
    /// Asks the server to move an item from its current slot to toSlot. Local slots are not changed
    /// here; they change only when ItemSlotSwap runs. A move to the slot the item already occupies
    /// is dropped before anything is sent.
    /// </summary>
    public void Equip(Item i, int toSlot)
    {
        if (i.slot == toSlot)
        {
            UnityEngine.Debug.Log("Hero->Equip: Nothing to do, swapping item to slot it is already in");
            return;
        }
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "equip");
        commandDict.Add("fromSlot", i.slot);
        commandDict.Add("toSlot", toSlot);
        string serial = Json.Serialize(commandDict);

        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->Equip Exception: " + e);
        }
    }

    /// <summary>
    /// Looks the item up through GetItemBySlot, which only returns active items. An empty slot or
    /// an inactive item is logged and nothing is sent.
    /// </summary>
    public void MoveToInventory(int slot)
    {
        Item item = GetItemBySlot(slot);
        if (item != null)
        {
            MoveToInventory(item);
        }
        else
        {
            UnityEngine.Debug.Log("Error: Trying to move null item to inventory");
        }
    }

    /// <summary>
    /// Sends an "mti" command with the item's current slot. The server side picks the destination,
    /// since no target slot is sent.
    /// </summary>
    public void MoveToInventory(Item i)
    {
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "mti");
        commandDict.Add("fromSlot", i.slot);

        string serial = Json.Serialize(commandDict);

        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->MoveToInventory Exception: " + e);
        }
    }

    /// <summary>
    /// Picks a target slot from the item's EquipsIn list and sends an equip request. A single
    /// option is used directly. With several options, the first free one wins; if none is free, the
    /// first option is replaced. For example, with {6, 7} where 6 is taken and 7 is free, the
    /// target is 7. An empty list reaches equipsIn[0] in the fallback and throws.
    /// </summary>
    public void Equip(Item item)
    {
        UnityEngine.Debug.Log("Player->Equip(item): Equipping " + item.name);
        int targetSlot = 0;
        int[] equipsIn = item.EquipsIn();
        bool foundFreeEquipResponse = false;

        //One potential equip simply equip there
        if (equipsIn.Length == 1)
        {
            targetSlot = equipsIn[0];
        }
        //LOGIC FOR DUAL
        else
        {
            //Check for open slots - equip in first open
            for (int i = 0; i < equipsIn.Length; i++)
            {
                if (SlotFree(equipsIn[i]))
                {
                    targetSlot = equipsIn[i];
                    foundFreeEquipResponse = true;
                    break;
                }
            }

            //All slots used - replace first slot
            if (!foundFreeEquipResponse)
            {
                targetSlot = equipsIn[0];
            }
        }

        UI.current.Alert("Equipping " + item.name);
        Equip(item, targetSlot);
    }

    /// <summary>
    /// A slot counts as taken if any item, active or not, reports that slot number.
    /// </summary>
    public bool SlotFree(int slot)
    {
        lock (_inventoryLock)
        {
            foreach (Item item in inventory)
            {
                if (item.slot == slot)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Applies a slot move or swap locally. The moved item gets toSlot; with swap true, the item in
    /// toSlot gets fromSlot. Both are then re-assigned to gear fields, both gear animators reload,
    /// and open panels refresh. With swap true both slots must hold active items, and fromSlot must
    /// always hold one, or the logging line throws NullReferenceException.
    /// </summary>
    public void ItemSlotSwap(int fromSlot, int toSlot, bool swap)
    {
        Item firstSlot = GetItemBySlot(fromSlot);
        Item secondSlot = null;

        if (swap)
        {
            secondSlot = GetItemBySlot(toSlot);
        }

        lock (_inventoryLock)
        {
            if (swap)
            {
                UnityEngine.Debug.Log("Player->ItemSlotSwap: Swapping " + firstSlot.name + " to slot " + toSlot + " and " + secondSlot.name + " to slot " + fromSlot); 
                firstSlot.slot = toSlot;
                secondSlot.slot = fromSlot;
            }
            else
            {
                UnityEngine.Debug.Log("Player->ItemSlotSwap: Moving " + firstSlot.name + " from slot " + fromSlot + " to slot " + toSlot);
                firstSlot.slot = toSlot;
            }
            
            // When not swapping, secondSlot is null, so the second call clears the gear field for
            // fromSlot. When swapping, the item's own slot, now fromSlot, decides its field.
            AssignItem(firstSlot, toSlot);
            AssignItem(secondSlot, fromSlot);
        }
        // Both animators reload; for bag slots outside 1 to 7 this only refreshes the character
        // previews.
        LoadGearAnimator(toSlot);
        LoadGearAnimator(fromSlot);
        UpdateItemLocations();

        // global:: names the top-level Zone type, and its FreeAssets coroutine is run by this
        // hero's MonoBehaviour.
        StartCoroutine(global::Zone.FreeAssets());
    }

    /// <summary>
    /// Swaps the controller on one layer, then restores the hero's current motion on it. Rebind
    /// resets the animator's state, so Moving, Direction and Backwards must be set again afterwards
    /// or the layer would start in its default pose.
    /// </summary>
    void UpdateGearAnimator(Animator animator, int modelID, bool weapon)
    {
        if (weapon)
        {
            // The controller path is built from the model id. For example, weapon model 12 loads
            // "Sprites/Weapons/12/12Controller" and gear model 12 loads
            // "Sprites/Gear/12/12Controller". Resources.Load returns null when no asset exists at
            // the path, which leaves the animator without a controller.
            animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + modelID + "/" + modelID + "Controller");
        }
        else
        {
            animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID + "/" + modelID + "Controller");
        }

        //Fixes Quick Grapple Glitch
        animator.Rebind();

        animator.SetBool("Moving", moving);
        if (moving)
        {
            UnityEngine.Debug.Log("UpdateGearAnimator->Moving->Setting animation direction to: " + movingDirection);
            animator.SetInteger("Direction", movingDirection);
            bool backstep = IsWalkingBackwards();
            animator.SetBool("Backwards", backstep);
        }
        else
        {
            animator.SetInteger("Direction", facing);
            UnityEngine.Debug.Log("UpdateGearAnimator->NOT Moving->Setting animation direction to: " + facing);
        }
    }

    /// <summary>
    /// Works out the model id for one gear slot and reloads that layer's animator. An empty slot
    /// uses 0. Slots outside 1 to 7 skip the switch but still refresh the previews.
    /// </summary>
    void LoadGearAnimator(int slot)
    {
        int modelID = 0;
        switch (slot)
        {
            case 1:
                if(helm != null)
                {
                    modelID = helm.modelID;
                }
                UpdateGearAnimator(headAnimator, modelID, false);
                break;
            case 2:
                if (chestPiece != null)
                {
                    modelID = chestPiece.modelID;
                }
                // An empty chest slot uses model 2 for sex "f". An empty pants slot uses model 1
                // for "m" and 3 for "f". Any other sex value keeps model 0.
                if(modelID == 0 && sex == "f")
                {
                    modelID = 2;
                }
                UpdateGearAnimator(chestAnimator, modelID, false);
                break;
            case 3:
                if (gloves != null)
                {
                    modelID = gloves.modelID;
                }
                UpdateGearAnimator(handsAnimator, modelID, false);
                break;
            case 4:
                if (pants != null)
                {
                    modelID = pants.modelID;
                }
                if(modelID == 0 && sex == "m")
                {
                    modelID = 1;
                } 
                else if (modelID == 0 && sex == "f")
                {
                    modelID = 3;
                }
                UpdateGearAnimator(legsAnimator, modelID, false);
                break;
            case 5:
                if (shoes != null)
                {
                    modelID = shoes.modelID;
                }
                UpdateGearAnimator(feetAnimator, modelID, false);
                break;
            case 6:
                if(primaryWeapon != null)
                {
                    modelID = primaryWeapon.modelID;
                }
                UpdateGearAnimator(primaryWeaponAnimator, modelID, true);
                break;
            case 7:
                if(secondaryWeapon != null)
                {
                    modelID = secondaryWeapon.modelID;
                }
                UpdateGearAnimator(secondaryWeaponAnimator, modelID, true);
                break;
        }
        // The previews refresh on every call, so the seven calls in LoadPlayer refresh them seven
        // times before the explicit refresh that follows.
        UI.current.UpdateCharacterPreviews();
    }

    /// <summary>
    /// Any value other than "m", including null, reports "Female".
    /// </summary>
    public string GetSexFull()
    {
        if (sex == "m")
        {
            return "Male";
        }
        else
        {
            return "Female";
        }
    }

    /// <summary>
    /// Appends the item without checking its slot against existing items, then refreshes open
    /// panels and shows an alert that passes the item itself.
    /// </summary>
    public void AddItem(Item i)
    {
        lock (_inventoryLock)
        {
            inventory.Add(i);
        }

        UpdateItemLocations();
        UI.current.SlideInAlert(19, "<placeholder>", i.name, i);
    }

    /// <summary>
    /// Only active items are found, through GetItemBySlot. An empty slot changes nothing, but open
    /// panels are still refreshed.
    /// </summary>
    public void UpdateItemQuantity(int slot, int quantity)
    {

        lock (_inventoryLock)
        {
            Item item = GetItemBySlot(slot);
            if (item != null)
            {
                item.quantity = quantity;
            }
        }
        UpdateItemLocations();
    }

    /// <summary>
    /// Sends "bi" with the item id, vendor id and item name. The local inventory and gold are
    /// untouched until later updates arrive, and write failures are only logged.
    /// </summary>
    public void SendBuy(Item item, int vendorID)
    {
        UnityEngine.Debug.Log("Sending request to server to buy item ID: " + item.itemID);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "bi");
        commandDict.Add("itemID", item.itemID);
        commandDict.Add("vendorID", vendorID);
        commandDict.Add("name", item.name);

        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendBuy Exception: " + e);
        }
    }

    /// <summary>
    /// Sends "boi". Unlike SendBuy, it includes the item's slot and not its name.
    /// </summary>
    public void SendBuyOverflow(Item item, int vendorID)
    {
        UnityEngine.Debug.Log("Sending request to server to buy overflow item ID: " + item.itemID + " in slot " + item.slot);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "boi");
        commandDict.Add("itemID", item.itemID);
        commandDict.Add("vendorID", vendorID);
        commandDict.Add("slot", item.slot);

        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendOverflowBuy Exception: " + e);
        }
    }

    /// <summary>
    /// Sends "bbi", identified by the item's transactionID and the vendor rather than by item id.
    /// </summary>
    public void SendBuyBack(Item item, int vendorID)
    {
        UnityEngine.Debug.Log("Sending request to server to buy back transaction ID: " + item.transactionID + " item ID: " + item.itemID);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "bbi");
        commandDict.Add("vendorID", vendorID);
        commandDict.Add("transactionID", item.transactionID);

        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendBuyBack Exception: " + e);
        }

    }

    /// <summary>
    /// Sends "si" with the item's slot and the vendor id. The item stays in the local list until
    /// Destroy removes it.
    /// </summary>
    public void SendSell(Item item, int vendorID)
    {
        UnityEngine.Debug.Log("Sending request to server to sell item ID: " + item.itemID);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "si");
        commandDict.Add("slot", item.slot);
        commandDict.Add("vendorID", vendorID);

        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendSell Exception: " + e);
        }
    }

    /// <summary>
    /// Sends "di" with both slot and item id, matching the pair that Destroy checks before removing
    /// an item locally.
    /// </summary>
    public void SendDestroy(Item item)
    {
        UnityEngine.Debug.Log("Sending request to server to destroy item ID: " + item.itemID + " in slot " + item.slot);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "di");
        commandDict.Add("slot", item.slot);
        commandDict.Add("itemID", item.itemID);
        
        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->Senddestroy Exception: " + e);
        }
    }

    /// <summary>
    /// Sends "ci" with slot and item id. Any local effect of consuming arrives through other
    /// methods.
    /// </summary>
    public void Consume(Item item)
    {
        UnityEngine.Debug.Log("Sending request to server to consume " + item.name + " in slot " + item.slot);
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "ci");
        commandDict.Add("slot", item.slot);
        commandDict.Add("itemID", item.itemID);

        string serial = Json.Serialize(commandDict);
        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->SendDestroy Exception: " + e);
        }
    }

    /// <summary>
    /// Sends "mtb" with the item's current slot only. The bank slot is not chosen here.
    /// </summary>
    public void MoveToBank(Item item)
    {
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "mtb");
        commandDict.Add("fromSlot", item.slot);
        string serial = Json.Serialize(commandDict);

        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Hero->MoveToBank Exception: " + e);
        }
    }

    /// <summary>
    /// Removes the first item whose slot and item id both match. Method values other than 10 show
    /// an alert first, with addRemoveMethod recorded on the item. Note that
    /// Destroy(Communicator.current.gameObject) in LogOff resolves to UnityEngine.Object.Destroy,
    /// not this overload. Open panels refresh while the lock is still held.
    /// </summary>
    public void Destroy(int slot, int itemID, int method)
    {
        UnityEngine.Debug.Log("Server has told client to remove item ID: " + itemID + " in slot " + slot + " from inventory");
        lock (_inventoryLock)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].slot == slot && inventory[i].itemID == itemID)
                {
                    UnityEngine.Debug.Log("Hero->destroy found item to Destroy matching slot " + slot + " and item ID: " + itemID);
                    if (method != 10)
                    {
                        inventory[i].addRemoveMethod = method;
                        UI.current.SlideInAlert(19, "<Placeholder>", inventory[i].name, inventory[i]);
                    }

                    inventory.RemoveAt(i);
                    break;
                }
            }
            UpdateItemLocations();
        }
    }

    /// <summary>
    /// Refreshes each inventory-related panel only if it is showing; hidden panels are left for
    /// their own setup when opened.
    /// </summary>
    public void UpdateItemLocations()
    {
        if (UI.current.inventoryPanel.activeInHierarchy)
        {
            InventoryPanelScript.current.CheckForChanges();
        }

        if (UI.current.characterPanel.activeInHierarchy)
        {
            CharacterScreenUIScript.current.Setup();
        }

        if (UI.current.storePanel.activeInHierarchy)
        {
            StoreUISCript.current.UpdateInventory();
        }

        if(UI.current.bankPanel.activeInHierarchy)
        {
            BankPanelUIScript.current.CheckForChanges();
        }
    }

    /// <summary>
    /// Returns the first active item in the slot, or null. Inactive items are skipped, unlike in
    /// GetItemFromSlot and SlotFree.
    /// </summary>
    public Item GetItemBySlot(int slot)
    {
        lock(_inventoryLock)
        {
            foreach (Item item in inventory)
            {
                if (item.slot == slot && item.active)
                {
                    return item;
                }
            }
        }
        return null;
    }

   /// <summary>
   /// Snapshot taken under the lock. Callers may enumerate it while other methods change the
   /// inventory, but the Item objects are shared.
   /// </summary>
   public List<Item> GetInventoryCopy()
   {
     lock (_inventoryLock)
      {
         return new List<Item>(inventory);
      }
   }

    /// <summary>
    /// Sends "tc" with the transport id. Any scene or zone change that follows is handled outside
    /// this method.
    /// </summary>
    public void Transport(int transportID)
    {
        Dictionary<string, object> commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "tc");
        commandDict.Add("transportId", transportID);

        string serial = Json.Serialize(commandDict);

        UnityEngine.Debug.Log("Hero.Transport: Hero using transport ID: " + transportID);

        try
        {
            CommandComm.WriteLine(serial);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Player.Transport Exception: " + e);
        }
    }

   /// <summary>
   /// Ignores the PlayerInput it receives and calls the parameterless SetControls.
   /// UIControlsChanged forwards the input instead.
   /// </summary>
   public void UIControlsDisconnectedRegained(PlayerInput input)
   {
     UI.current.SetControls();
   }

   public void UIControlsChanged(PlayerInput input)
   {
     UI.current.SetControls(input);
   }

    /// <summary>
    /// Maps a bar button from 1 to 6 to its stored spell type id. Any other button number leaves
    /// the id at 0 and shows the "No spell mapped" alert. A found spell gets the hero as its source
    /// and the current selection, possibly null, as its target.
    /// </summary>
    public void CastFromButton(int spellButton)
    {
        UnityEngine.Debug.Log("Hero.CastFromButton casting from button " + spellButton);

        int typeID = 0;
        switch (spellButton)
        {
            case 1:
                typeID = sb1SpellId;
                break;
            case 2:
                typeID = sb2SpellId;
                break;
            case 3:
                typeID = sb3SpellId;
                break;
            case 4:
                typeID = sb4SpellId;
                break;
            case 5:
                typeID = sb5SpellId;
                break;
            case 6:
                typeID = sb6SpellId;
                break;
        }

        UnityEngine.Debug.Log("Hero.CastFromButton spell typeid is " + typeID);

        if (typeID > 0)
        {
            Spell spell = Spell.Get(typeID);
            if (spell != null)
            {
                spell.source = Hero.current.gameObject;
                spell.target = selectedGameObject;
                Cast(spell);
            }
            else
            {
                UnityEngine.Debug.Log("ERROR: Hero->CastFromButton got null spell from SpellTypes.current.Get()");
            }
        }
        else
        {
            UI.current.Alert("No spell mapped to button " + spellButton);
        }
    }

    /// <summary>
    /// The spell's own CanCast decides; a refused cast returns without any message or side effect
    /// here.
    /// </summary>
    public void Cast(Spell s)
    {
        if (s.CanCast(this))
        {
            s.Cast();
        }
    }

    /// <summary>
    /// Applies the shared attributes first, then the hero-only ones. Zone goal changes are applied
    /// only when the message carries a "g" dictionary.
    /// </summary>
    public void ProcessHero(Dictionary<string, object> attributes)
    {
        UpdateCommon(attributes);
        UpdateHero(attributes);

        if(attributes.ContainsKey("g"))
        { 
            Dictionary<string, object> goalUpdates = (Dictionary<string, object>)attributes["g"];
            UpdateZoneGoals(goalUpdates);
        }
    }

    /// <summary>
    /// Applies whichever known keys are present and ignores the rest, under _updateLock.
    /// Skill-point keys also raise spReset. Influence keys show the gain before storing, and "xp"
    /// shows a floating message with the difference.
    /// </summary>
    public void UpdateHero(Dictionary<string, object> attributes)
    {
        lock (_updateLock)
        {
            foreach (KeyValuePair<string, object> entry in attributes)
            {
                switch (entry.Key)
                {
                    case "spSword": 
                        spSword = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spShield": 
                        spShield = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spCloseCombat": 
                        spCloseCombat = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spMarksmanship": 
                        spMarksmanship = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spAlchemy": 
                        spAlchemy = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spFire": 
                        spFire = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spWater": 
                        spWater = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spHealing": 
                        spHealing = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spLightning": 
                        spLightning = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spDarkMagic": 
                        spDarkMagic = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spFortitude":
                        spFortitude = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spEndurance":
                        spEndurance = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spStealth":
                        spStealth = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "spCharisma":
                        spCharisma = (int)(long)entry.Value;
                        spReset = true;
                        break;
                    case "righteous": 
                        int newRighteous = (int)(long)entry.Value;
                        // For example, a stored righteous of 40 and a new value of 45 shows
                        // "Righteous +5" and then stores 45.
                        UI.current.SlideInAlert(5, "Gained Influence", "Righteous +" + (newRighteous - righteous));
                        righteous = newRighteous;   
                        break;
                    case "nefarious": 
                        int newNefarious = (int)(long)entry.Value;
                        UI.current.SlideInAlert(6, "Gained Influence", "Nefarious +" + (newNefarious - nefarious));
                        nefarious = newNefarious;   
                        break;
                    case "action": 
                        int newAction = (int)(long)entry.Value;
                        UI.current.SlideInAlert(7, "Gained Influence", "Action +" + (newAction - action));
                        action = newAction;         
                        break;
                    case "order": 
                        int newOrder = (int)(long)entry.Value;
                        UI.current.SlideInAlert(8, "Gained Influence", "Order +" + (newOrder - order));
                        order = newOrder;           
                        break;
                    case "adari": 
                        int newAdari = (int)(long)entry.Value;
                        UI.current.SlideInAlert(13, "Gained Influence", "Adari +" + (newAdari - adari));
                        adari = newAdari;           
                        break;
                    case "gib": 
                        int newGib = (int)(long)entry.Value;
                        UI.current.SlideInAlert(14, "Gained Influence", "Gib +" + (newGib - gib));
                        gib = newGib;               
                        break;
                    case "federal": 
                        int newFederal = (int)(long)entry.Value;
                        UI.current.SlideInAlert(16, "Gained Influence", "Federal +" + (newFederal - federal));
                        federal = newFederal;       
                        break;
                    case "thomani": 
                        int newThomani = (int)(long)entry.Value;
                        UI.current.SlideInAlert(17, "Gained Influence", "Thomani +" + (newThomani - thomani));
                        thomani = newThomani;       
                        break;
                    case "lii": 
                        int newLii = (int)(long)entry.Value;
                        UI.current.SlideInAlert(18, "Gained Influence", "Li'i +" + (newLii - lii));
                        lii = newLii;
                        break;
                    case "inCombat": 
                        inCombat = (bool)entry.Value;
                        break;
                    case "xp" :
                        // For example, stored xp 100 and a new value of 130 shows "XP +30" before
                        // xp becomes 130.
                        int gainedXp = (int)(long)entry.Value - xp;
                        current.FlyAwayMessage("XP +" + gainedXp, Color.blue);
                        xp = (int)(long)entry.Value;
                        break;
                    case "cooldownReduction":
                        cooldownReduction = (double)entry.Value;
                        break;
                    case "hpIncrease":
                        hpIncrease = (double)entry.Value;
                        break;
                    case "rallyingCryIncrease":
                        rallyingCryIncrease = (double)entry.Value;
                        break;
                    case "physDmgIncrease":
                        physDmgIncrease = (double)entry.Value;
                        break;
                    case "magicDmgIncrease":
                        magicDmgIncrease = (double)entry.Value;
                        break;
                    case "blockChance":
                        blockChance = (float)(double)entry.Value;
                        break;
                    case "dodgeChance":
                        dodgeChance = (float)(double)entry.Value;
                        break;
                    case "damageReduction":
                        damageReduction = (float)(double)entry.Value;
                        break;
                    case "canDualBroadswords":
                        canDualBroadswords = (bool)entry.Value;
                        break;
                    case "canDualSwords":
                        canDualSwords = (bool)entry.Value;
                        break;
                    case "canDualDaggers":
                        canDualDaggers = (bool)entry.Value;
                        break;
                    case "canDualPistols":
                        canDualPistols = (bool)entry.Value;
                        break;
                    case "inventoryUsed":
                        inventoryUsed = (int)(long)entry.Value;
                        break;
                    case "inventorySlots":
                        inventorySlots = (int)(long)entry.Value;
                        break;
                    case "bankUsed":
                        bankUsed = (int)(long)entry.Value;
                        break;
                    case "bankSlots":
                        bankSlots = (int)(long)entry.Value;
                        break;
                    case "gold":
                        gold = (int)(long)entry.Value;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each entry prompts the player once. The key is passed as the inviter and the value, which
    /// must be a boxed long, as the party id.
    /// </summary>
    public void ReceivePartyInvite(Dictionary<string, object> partyInvite)
    {
        UnityEngine.Debug.Log("Party Invites Received");
        foreach (KeyValuePair<string, object> entry in partyInvite)
        {
            UnityEngine.Debug.Log("Invite received from " + entry.Key + " to party ID: " + entry.Value?.ToString());
            UI.current.PromptPartyInvitation( entry.Key, (long)entry.Value);
        }
    }

    /// <summary>
    /// For each incoming goal, copies its "c" value into the zoneGoals entry with the same key and
    /// shows a completion alert named from "n". Updates whose key matches no stored goal are
    /// ignored. Only the inner dictionaries are written, so enumerating zoneGoals stays valid. The
    /// log line reads "c" first, so an update without it throws there.
    /// </summary>
    public void UpdateZoneGoals(Dictionary<string, object> goalUpdates)
    {
       lock(_zoneGoalsLock)
       {
          foreach (KeyValuePair<string, object> entry in goalUpdates)
          {

             Dictionary<string, object> goalUpdate = (Dictionary<string, object>)entry.Value;

             UnityEngine.Debug.Log("Updating Goal: " + entry.Key);
             UnityEngine.Debug.Log("Complete: " + goalUpdate["c"]);

             foreach (KeyValuePair<string, object> goal in zoneGoals)
             {
                if (goal.Key == entry.Key)
                {
                   Dictionary<string, object> thisGoal = (Dictionary<string, object>)goal.Value;
                   thisGoal["c"] = goalUpdate["c"];
                   UI.current.Alert("Completed: " + (string)thisGoal["n"]);
                }
             }
          }
       }
    }


    /// <summary>
    /// Stores the spell type id for a bar button from 1 to 6, then updates whichever bar views are
    /// open. A button number outside that range changes no field but is still passed to the open
    /// views.
    /// </summary>
    public void ChangeSpellbarSpell(int spellButton, int spellTypeID)
    {
        switch(spellButton)
        {
            case 1:
            sb1SpellId = spellTypeID;
            break;
            case 2:
            sb2SpellId = spellTypeID;
            break;
            case 3:
            sb3SpellId = spellTypeID;
            break;
            case 4:
            sb4SpellId = spellTypeID;
            break;
            case 5:
            sb5SpellId = spellTypeID;
            break;
            case 6:
            sb6SpellId = spellTypeID;
            break;
        }

        if (UI.current.spellAssignmentMapper.activeInHierarchy)
        {
            SpellBarAssignmentUIScript.current.UpdateAssignment(spellButton, spellTypeID);
        }

        if (UI.current.mouseSpellBar.activeInHierarchy)
        {
            SpellBarMouseUIScript.current.SetButton(spellButton, spellTypeID);
        }

        if (UI.current.touchSpellBar.activeInHierarchy)
        {
            SpellBarTouchUIScript.current.SetButton(spellButton, spellTypeID);
        }
    }

    /// <summary>
    /// Stops both communicator loops, then sends LogOutCommand before ending CommandComm. That
    /// order lets the command go out on the still-open connection. Finally it destroys the
    /// Communicator object and loads the Login scene.
    /// </summary>
    public void LogOff()
    {
        Communicator.current.sslRun = false;
        Communicator.current.updateRun = false;

        //sending command here also triggers the logoff process on the server
        LogOutCommand command = new LogOutCommand();
        command.Send();
        CommandComm.End();
        string SceneName = "Login";
        Destroy(Communicator.current.gameObject);
        SceneManager.LoadScene(SceneName);
    }

    /// <summary>
    /// Same shutdown as LogOff but without sending a logout command, for when the server already
    /// ended the session.
    /// </summary>
    public void LogOffFromServer()
    {
        Communicator.current.sslRun = false;
        Communicator.current.updateRun = false;

        //do not send command here, just shutdown
        CommandComm.End();
        string SceneName = "Login";
        Destroy(Communicator.current.gameObject);
        SceneManager.LoadScene(SceneName);
    }

    /// <summary>
    /// Delegates to LogOffFromServer, so no logout command is sent.
    /// </summary>
    public void ForceLogOff()
    {
        LogOffFromServer();
    }
}
