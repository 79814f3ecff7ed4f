/*
 * Base MonoBehaviour for characters in the world. It holds reported state (health, level, dread,
 * buff flags and stacked effect counts), mirrors that state onto child indicator and effect
 * objects, and handles selection, floating text, speech bubbles and sprite sorting layers. Status
 * dictionaries enter through UpdateCommon, which writes the fields under a lock. Unity's Update
 * runs the virtual UpdateFunctions each frame, and ShowBuffs, UpdateIndicators and IndicateDead
 * read the fields back to toggle visuals. Subclasses hook in through the empty virtual methods,
 * and directions use codes 0 to 7, clockwise from north, as SetMovingDirection and IsFacing
 * compute them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inhabitant : MonoBehaviour
{
    /// <summary>
    /// Numbering starts at 1, so a default-initialized InhabitantType (0) matches none of the named
    /// members.
    /// </summary>
    public enum InhabitantType
    {
        player = 1,
        enemy = 2,
        npc = 3
    }

    public const int _adari = 1;
    public const int _lii = 2;
    public const int _thomani = 3;
    public const int _gib = 4;
    public const int _federal = 5;
    public const int _jemani = 6;

    //facing
    public int facing = 4;

    //equipSlots
    public const int _equipStart = 1;
    /// <summary>
    /// Slot numbers fall into bands. Equipment starts at 1 (the named slots below, with bags at 21
    /// to 24), inventory at 1001, overflow at 2001, and bank at 3001 up to _bankMax. A slot's band
    /// follows from its range, so 1005 is an inventory slot.
    /// </summary>
    public const int _inventoryStart = 1001;
    public const int _overflowStart = 2001;
    public const int _bankStart = 3001;
    public const int _bankMax = 9999999;
    public const int _headSlot = 1;
    public const int _chestSlot = 2;
    public const int _handsSlot = 3;
    public const int _legsSlot = 4;
    public const int _feetSlot = 5;
    public const int _primaryWeaponSlot = 6;
    public const int _secondaryWeaponSlot = 7;
    public const int _trinket1Slot = 8;
    public const int _trinket2Slot = 9;
    public const int _trinket3Slot = 10;
    public const int _trinket4Slot = 11;
    public const int _bag1Slot = 21;
    public const int _bag2Slot = 22;
    public const int _bag3Slot = 23;
    public const int _bag4Slot = 24;

    //modelIDs
    protected const int _boxersModelID = 1;
    protected const int _braModelID = 2;
    protected const int _pantiesModelID = 3;

    public const float _speakMax = 3f;

    public List<GameObject> phrases;
    public long inhabitantID;
    public string inhabitantName;
    /// <summary>
    /// hp and maxHp are doubles because UpdateCommon unboxes the "h" and "mh" entries as double; a
    /// value boxed as any other numeric type throws InvalidCastException there.
    /// </summary>
    public double hp;
    public double maxHp;
    /// <summary>
    /// Set from the "dr" entry. UpdateIndicators divides it by 100 for the dread bar fill, so 50
    /// shows half a bar, and any positive value shows the indicator while alive.
    /// </summary>
    public float dread;
    public int zoneId;
    /// <summary>
    /// Current position as this class reads it; SetMovingDirection compares these with lastX and
    /// lastY.
    /// </summary>
    public float x;
    public float y;
    /// <summary>
    /// Uses the same 0 to 7 codes as facing: 0 north, 1 northeast, 2 east, through 7 northwest, as
    /// SetMovingDirection assigns them. Facing's default of 4 is therefore south.
    /// </summary>
    public int movingDirection;
    public bool moving;
    public int level;
    private readonly System.Object _updateLock = new System.Object();
    public bool alive = true;
    public bool showCorpse = true;
    public bool isHero = false;
    public bool isEnemy = false;
    public bool isPlayer = false;
    public bool isNPC = false;
    public bool isWorldObject = false;
    public bool ignoreTargeting = false;
    public bool spellMoving = false;
    public double hpIncrease;
    public double rallyingCryIncrease;
    public double cooldownReduction;
    public double physDmgIncrease;
    public double magicDmgIncrease;
    /// <summary>
    /// Position from the previous sample. SetMovingDirection reads these but does not write them,
    /// so whatever moves the inhabitant has to store the old position here, or the direction is
    /// computed against stale values.
    /// </summary>
    protected float lastX;
    protected float lastY;
    protected float startTime;
    protected float journeyLength;
    public float gotoX;
    public float gotoY;
    protected float moveTime;
    /// <summary>
    /// Raised by UpdateAlive when a dead player is reported alive; nothing in this class lowers it
    /// again.
    /// </summary>
    public bool comingBackToLife = false;
    public bool markedDead = false;
    /// <summary>
    /// Starts as the construction time. For enemies, UpdateAlive restamps it once, on the first
    /// report of death.
    /// </summary>
    public DateTime diedAt = DateTime.UtcNow;
    public float measuredDistance;
    public float blockChance;
    public double dodgeChance = 0d;
    public float damageReduction = 0f;
    public bool steelSkinned = false;
    public bool pressAdvantage = false;
    public bool armorPiercing = false;
    public bool mutated = false;
    public bool contagious = false;
    public bool ganbei = false;
    public bool sacredGround = false;
    public bool darkPurpose = false;
    public bool hotterThanHot = false;
    public bool fireWhenReady = false;
    public bool itsJustAScratch = false;
    public bool watchHowISoar = false;
    public bool standTogether = false;
    public bool thrillingHeroics = false;
    public bool imInvincible = false;
    public bool imInvincibleBuff = false;
    public bool hitMeAlready = false;
    public bool calledShot = false;
    public bool fireTonic = false;
    public bool energyDrink = false;
    public bool infectedMinions = false;
    public bool drinkIt = false;
    public bool minionAblaze = false;
    public bool feelTheBurn = false;
    public bool youreWashedUp = false;
    public bool theDrIsIn = false;
    public bool badToTheBone = false;
    public bool swiftRetribution = false;
    public bool infectedShield = false;
    public bool heatShield = false;
    public bool waterProof = false;
    public bool shieldOfLight = false;
    public bool revenge = false;
    public bool dodgeABullet = false;
    public bool lifeAfterDeath = false;
    public bool hobbled = false;
    public bool obscured = false;
    public bool stealthed = false;
    /// <summary>
    /// Set from the "dch" entry; while it is above zero and the inhabitant is alive, the drenched
    /// indicator is shown.
    /// </summary>
    public int drenchEffectCountdown = 0;
    public float globalCooldown = 0.0f;

    public const float _globalCooldownMax = 0.5f;
    public const float _cooldownTick = 0.02f;
    

    //Component References
    public Animator anim;
    /// <summary>
    /// Written by SendToMidground or SendToForeground and read by SendToPreviousMajorLayer. It
    /// stays null until one of them meets a dotted layer with a different major part.
    /// </summary>
    public string previousMajorLayer;
    public Sprite portrait;
    /// <summary>
    /// Stack counts of effects, unboxed from long entries in UpdateCommon. stuns and hots drive
    /// UpdateIndicators, which only tells zero apart from above zero.
    /// </summary>
    public int burns;
    public int poisons;
    public int bleeds;
    public int stuns;
    public int armorReductions;
    public int slows;
    public int hots;
    public int mots;
    public int healBoosts;
    public int potentialEnergy;
    public int tacticalAdvantages;
    public int drenchedRemaining;
    public GameObject selectionCircle;
    public GameObject flyAwayMessagePrefab;
    public GameObject namePanel;
    public Text nameText;
    public GameObject facingArrow;
    public GameObject stunIndicator;
    public GameObject hotIndicator;
    public GameObject dreadIndicator;
    public GameObject drenchedIndicator;
    public Image dreadImage;
    public GameObject mutateEffect;
    public GameObject contagiousEffect;
    public GameObject hotterThanHotEffect;
    public GameObject hotterThanHotBehindEffect;
    public GameObject pressAdvantageEffect;
    public GameObject darkPurposeEffect;
    public GameObject revengeEffect;
    public GameObject lifeAfterDeathEffect;
    public GameObject speechBubble;
    public Text speechBubbleText;
    /// <summary>
    /// Speak sets spokeAt and spoken, and SpeechBubbleCountdown reads them to hide the bubble after
    /// three seconds. spoken is never reset here, so once anything has been said the check runs
    /// every frame.
    /// </summary>
    protected DateTime spokeAt;
    protected bool spoken = false;
    public AudioSource audioSource;
    public AudioClip onSelectAudio;

    public int difficutly;

    //globalCooldown
    public DateTime lastTick;

    // Start is called before the first frame update
    void Start()
    {
        // Unity calls Start once and the base adds nothing, so subclass setup belongs in an
        // override of StartSpecific.
        StartSpecific();
    }

    protected virtual void StartSpecific()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Routes Unity's per-frame call into the virtual UpdateFunctions, so subclasses extend the
        // frame loop by overriding that method.
        UpdateFunctions();
    }

    /// <summary>
    /// Colour is chosen by first match: NPC is blue, then enemy is red, then cyan only when the
    /// runtime type is exactly Player, so a subclass of Player fails the typeof test. Anything else
    /// keeps its current colour. Without a nameText reference nothing happens, not even the name
    /// update.
    /// </summary>
    public void SetNameText()
    {
        if (nameText != null)
        {
            if (isNPC) nameText.color = Color.blue;
            else if (isEnemy) nameText.color = Color.red;
            else if (this.GetType() == typeof(Player)) nameText.color = Color.cyan;

            this.nameText.text = this.inhabitantName;
        }
    }

    /// <summary>
    /// Each block flips its effect object only when the flag and the object's active state
    /// disagree, so calling this every frame makes no repeated SetActive calls while the object's
    /// parents are active. An unassigned effect reference skips that buff.
    /// </summary>
    protected void ShowBuffs()
    {
        //contagious
        if (contagiousEffect != null)
        {
            if (contagious && !contagiousEffect.activeInHierarchy) contagiousEffect.SetActive(true);
            else if (!contagious && contagiousEffect.activeInHierarchy) contagiousEffect.SetActive(false);
        }

        //mutate
        if (mutateEffect != null)
        {
            if (mutated && !mutateEffect.activeInHierarchy) mutateEffect.SetActive(true);
            else if (!mutated && mutateEffect.activeInHierarchy) mutateEffect.SetActive(false);
        }

        //hotter than hot
        if (hotterThanHotEffect != null)
        {
            // The behind effect is toggled together with the front one. Only the front object is
            // null-checked, so the behind object has to be assigned whenever hotterThanHotEffect
            // is.
            if (hotterThanHot && !hotterThanHotEffect.activeInHierarchy)
            {
                hotterThanHotEffect.SetActive(true);
                hotterThanHotBehindEffect.SetActive(true);
            }
            else if (!hotterThanHot && hotterThanHotEffect.activeInHierarchy)
            {
                hotterThanHotEffect.SetActive(false);
                hotterThanHotBehindEffect.SetActive(false);
            }
        }

        //pressAdvantage
        if (pressAdvantageEffect != null)
        {
            if (pressAdvantage && !pressAdvantageEffect.activeInHierarchy) pressAdvantageEffect.SetActive(true);
            else if (!pressAdvantage && pressAdvantageEffect.activeInHierarchy) pressAdvantageEffect.SetActive(false);
        }

        //DarkPurpose
        if (darkPurposeEffect != null)
        {
            if (darkPurpose && !darkPurposeEffect.activeInHierarchy) darkPurposeEffect.SetActive(true);
            else if (!darkPurpose && darkPurposeEffect.activeInHierarchy) darkPurposeEffect.SetActive(false);
        }

        //Revenge
        if (revengeEffect != null)
        {
            if (revenge && !revengeEffect.activeInHierarchy) revengeEffect.SetActive(true);
            else if (!revenge && revengeEffect.activeInHierarchy) revengeEffect.SetActive(false);
        }

        //LifeAfterDeath
        if (lifeAfterDeathEffect != null)
        {
            if (lifeAfterDeath && !lifeAfterDeathEffect.activeInHierarchy) lifeAfterDeathEffect.SetActive(true);
            else if (!lifeAfterDeath && lifeAfterDeathEffect.activeInHierarchy) lifeAfterDeathEffect.SetActive(false);
        }

    }

    /// <summary>
    /// Stun and HoT indicators follow their stack counts: on above zero, off at exactly zero, and a
    /// negative count changes nothing. Drenched and dread are also turned off when the inhabitant
    /// is dead. While their condition holds, those two call SetActive(true) on every call, unlike
    /// the first two.
    /// </summary>
    public void UpdateIndicators()
    {
        //show stunned particles
        if (stunIndicator != null)
        {
            if (stuns > 0 && !stunIndicator.gameObject.activeInHierarchy) stunIndicator.gameObject.SetActive(true);
            else if (stuns == 0 && stunIndicator.gameObject.activeInHierarchy) stunIndicator.gameObject.SetActive(false);
        }

        //show hot particles
        if (hotIndicator != null)
        {
            if (hots > 0 && !hotIndicator.gameObject.activeInHierarchy) hotIndicator.gameObject.SetActive(true);
            else if (hots == 0 && hotIndicator.gameObject.activeInHierarchy) hotIndicator.gameObject.SetActive(false);
        }

        //show drenched particles
        if (drenchedIndicator != null)
        {
            if (drenchEffectCountdown > 0 && alive) drenchedIndicator.gameObject.SetActive(true);
            else if (drenchedIndicator.gameObject.activeInHierarchy) drenchedIndicator.gameObject.SetActive(false);
        }

        //show dread particles
        if (dreadIndicator != null)
        {
            if (dread > 0 && alive)
            {
                // A dread of 75 gives a fill of 0.75. dreadImage has no null check of its own, so
                // it must be assigned whenever dreadIndicator is.
                dreadIndicator.SetActive(true);
                //adjust the fill amount of the dreadImage
                dreadImage.fillAmount = dread / 100f;
            }
            else if (dreadIndicator.activeInHierarchy) dreadIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// Alive resets the rotation to upright. Dead with showCorpse lays the object on its side with
    /// a 90 degree z rotation and hides the stun indicator. Dead without a corpse disables this
    /// object's own Animator and SpriteRenderer and leaves child renderers alone. That branch needs
    /// both components on this object, since GetComponent returns null when one is missing.
    /// </summary>
    public virtual void IndicateDead()
    {
        if (alive)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {

            if (showCorpse)
            {
                transform.rotation = Quaternion.Euler(0, 0, 90);
                if (stunIndicator != null) stunIndicator.SetActive(false);
            }
            else
            {
                gameObject.GetComponent<Animator>().enabled = false;
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    public float GetGlobalCooldownMax()
    {
        return _globalCooldownMax;
    }

    /// <summary>
    /// The circle is hidden unconditionally, but Hero.current's selection is cleared only if it
    /// points at this object. Deselecting a stale target therefore leaves a newer selection in
    /// place.
    /// </summary>
    public void Deselect()
    {
        selectionCircle.SetActive(false);

        //if this was the selected object reset to null
        if (Hero.current.selectedGameObject == gameObject)
        {
            Hero.current.selectedGameObject = null;
        }
    }

    /// <summary>
    /// The earlier selection is not deselected. A caller switching targets must call Deselect on
    /// the old one, or its circle stays visible. Selecting also closes any open speech bubble.
    /// </summary>
    public void Select()
    {
        Hero.current.selectedGameObject = gameObject;
        selectionCircle.SetActive(true);
        PlayAudioOnSelect();

        if (speechBubble.activeInHierarchy) speechBubble.SetActive(false);
    }

    /// <summary>
    /// Spawns the floating text at the horizontal centre and top edge of this object's Renderer
    /// bounds, so it appears above the sprite. It needs a Renderer here and a FlyAwayMessageScript
    /// on the prefab. This overload copies isBlock from the message.
    /// </summary>
    public void FlyAwayMessage(ClientMessage message)
    {
        float x = this.GetComponent<Renderer>().bounds.center.x;
        float y = this.GetComponent<Renderer>().bounds.max.y;
        GameObject messageObject = Instantiate(flyAwayMessagePrefab, new Vector2(x, y), Quaternion.identity);
        FlyAwayMessageScript messageScript = messageObject.GetComponent<FlyAwayMessageScript>();
        messageScript.source = gameObject;
        messageScript.text.color = message.color;
        messageScript.text.text = message.text;
        messageScript.isBlock = message.isBlock;
    }

    /// <summary>
    /// Same placement as the ClientMessage overload, but isBlock is not set, so it keeps whatever
    /// the spawned prefab holds.
    /// </summary>
    public void FlyAwayMessage(string text, Color color)
    {
        float x = this.GetComponent<Renderer>().bounds.center.x;
        float y = this.GetComponent<Renderer>().bounds.max.y;
        GameObject messageObject = Instantiate(flyAwayMessagePrefab, new Vector2(x, y), Quaternion.identity);
        FlyAwayMessageScript messageScript = messageObject.GetComponent<FlyAwayMessageScript>();
        messageScript.source = gameObject;
        messageScript.text.color = color;
        messageScript.text.text = text;
    }

    /// <summary>
    /// UpdateFunctions calls this first on every frame; the base does nothing.
    /// </summary>
    public virtual void Animate()
    {
    }

    protected bool IsWalkingBackwards()
    {
        // The result depends on movingDirection, which SetMovingDirection leaves unchanged when
        // there was no movement, so a stopped inhabitant keeps its last verdict.
        if (Compass.Within90Degrees(this.facing, this.movingDirection)) return false;
        else return true;
    }

    public void EndMovementAnimation()
    {
        // Clears the Animator's "Moving" bool; anim must already be assigned.
        anim.SetBool("Moving", false);
    }

    /**
	 * Return char based on type of game object. 'p', 'n', or 'a' -- p for player, n for npc, 'a' for attackable
	 */
    public string GetTargetType()
    {
        // The checks run in order, so an object flagged as both hero and enemy reports "p". With
        // no type flag set, it falls through to "a".
        if (isHero || isPlayer) return "p";
        else if (isEnemy || isNPC) return "n";
        else return "a";
    }

    /// <summary>
    /// Finds the compass sector (0 to 7, clockwise from north) in which obj lies as seen from this
    /// object's Renderer centre, then compares it with facing. Both objects need a Renderer.
    /// </summary>
    public bool IsFacing(GameObject obj, bool exact)
    {

        Transform meobj1trans = this.transform;
        Transform meobj2trans = obj.transform;

        // dX and dY point from obj towards this object. The sector table below is laid out so that
        // the result still names the direction from this object towards obj.
        float dX = meobj1trans.GetComponent<Renderer>().bounds.center.x - meobj2trans.GetComponent<Renderer>().bounds.center.x;
        float dY = meobj1trans.GetComponent<Renderer>().bounds.center.y - meobj2trans.GetComponent<Renderer>().bounds.center.y;


        int facingAngle = 0;
        float val;
        double angle;
        float dZ;

        val = dY;
        dZ = dX;
        // Mathf.Atan only spans -90 to 90 degrees, so the quadrant fixes below add 180 for
        // negative dX and 360 for the fourth quadrant, giving 0 to 360. A dX of 0 gives an
        // infinite ratio and so plus or minus 90 before correction. If both deltas are 0, the
        // ratio is NaN, every range test fails and facingAngle stays 0.
        angle = Mathf.Atan(val / dZ);
        angle *= (180 / Mathf.PI);
        if (dY >= 0 && dX < 0)
        {
            angle += 180;
        }
        else if (dY < 0 && dX < 0)
        {
            angle += 180;
        }
        else if (dY < 0 && dX >= 0)
        {
            angle += 360;
        }

        // Worked example: obj directly east gives dX < 0 and dY = 0, so atan yields 0, plus 180 is
        // 180, which is sector 2 (east). obj directly south gives dY > 0 and dX = 0, so the angle
        // is 90, which is sector 4 (south).
        if (angle < 22.5 || angle >= 337.5)
        {
            facingAngle = 6;
        }
        else if (angle >= 22.5 && angle < 67.5)
        {
            facingAngle = 5;
        }
        else if (angle >= 67.5 && angle < 112.5)
        {
            facingAngle = 4;
        }
        else if (angle >= 112.5 && angle < 157.5)
        {
            facingAngle = 3;
        }
        else if (angle >= 157.5 && angle < 202.5)
        {
            facingAngle = 2;
        }
        else if (angle >= 202.5 && angle < 247.5)
        {
            facingAngle = 1;
        }
        else if (angle >= 247.5 && angle < 292.5)
        {
            facingAngle = 0;
        }
        else if (angle >= 292.5 && angle < 337.5)
        {
            facingAngle = 7;
        }

        // exact needs the same sector. Otherwise any facing that Compass.Within90Degrees accepts
        // against that sector counts as facing.
        if (exact)
        {
            if (this.facing == facingAngle)
            {
                return true;
            }

            return false;
        }
        else
        {
            if (Compass.Within90Degrees(this.facing, facingAngle))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Classifies the step from (lastX, lastY) to (x, y). For example, x going from 4 to 5 with y
    /// unchanged sets only xInc, giving 2 (east), and both coordinates rising gives 1. With no
    /// change in either coordinate no branch matches, and movingDirection keeps its old value.
    /// </summary>
    protected void SetMovingDirection()
    {
        bool yInc = false;
        bool yDec = false;
        bool xInc = false;
        bool xDec = false;

        if (x > lastX)
        {
            xInc = true;
            xDec = false;
        }
        if (x < lastX)
        {
            xInc = false;
            xDec = true;
        }
        if (y > lastY)
        {
            yInc = true;
            yDec = false;
        }
        if (y < lastY)
        {
            yInc = false;
            yDec = true;
        }

        if (x == lastX)
        {
            xInc = false;
            xDec = false;
        }
        if (y == lastY)
        {
            yInc = false;
            yDec = false;
        }


        //NORTH
        if (yInc && !xInc && !xDec)
        {
            this.movingDirection = 0;
        } //NORTHEAST
        else if (yInc && xInc)
        {
            this.movingDirection = 1;
        } //EAST
        else if (xInc && !yInc && !yDec)
        {
            this.movingDirection = 2;
        } //SOUTHEAST
        else if (yDec && xInc)
        {
            this.movingDirection = 3;
        } //SOUTH
        else if (yDec && !xInc && !xDec)
        {
            this.movingDirection = 4;
        } //SOUTHWEST
        else if (yDec && xDec)
        {
            this.movingDirection = 5;
        } //WEST
        else if (xDec && !yInc && !yDec)
        {
            this.movingDirection = 6;
        } //NORTHWEST
        else if (yInc && xDec)
        {
            this.movingDirection = 7;
        }
    }

    /// <summary>
    /// Called from UpdateCommon's "a" entry with the whole dictionary. A player going from dead to
    /// alive is flagged and moved to the message's "x" and "y". Those keys must then be present and
    /// boxed as double, and the object must be a Player, since the as-cast result is used
    /// unchecked. Because the keys are looked up directly, the dictionary's enumeration order does
    /// not matter.
    /// </summary>
    void UpdateAlive(bool aliveStatus, Dictionary<string, object> attributes)
    {
        //this is a player who has died and is now coming back alive
        if (!this.alive && aliveStatus && this.isPlayer)
        {
            this.comingBackToLife = true;
            (this as Player).SetPosition((float)(double)attributes["x"], (float)(double)attributes["y"]);
        }

        // Assigned only after the revival check, which needs the old value to detect the
        // dead-to-alive transition.
        this.alive = aliveStatus;
        // For enemies, diedAt is stamped the first time they are reported dead. markedDead is never
        // cleared here, so later status messages leave the first timestamp in place.
        if (isEnemy && !aliveStatus && !markedDead)
        {
            markedDead = true;
            diedAt = DateTime.UtcNow;
        }
    }

    //unpacks statuses from a status MSG and or internalStatus requestion
    public void UpdateCommon(Dictionary<string, object> attributes)
    {
        // Only this method takes _updateLock, so it serializes concurrent UpdateCommon calls on
        // one inhabitant; the frame loop reads these fields without it.
        lock (_updateLock)
        {
            // Keys are short codes, and unknown keys are ignored. Each value is unboxed to the
            // exact type its case expects: long for counts and level, double for health, dread and
            // position, bool for flags, string for the name. A value boxed as another type throws
            // InvalidCastException, which releases the lock but skips the remaining entries.
            foreach (var attribute in attributes)
            {
                switch (attribute.Key)
                {
                    case "n":
                        this.inhabitantName = (string)attribute.Value;
                        break;
                    case "l":
                        int newLevel = (int)(long)attribute.Value;
                        this.level = newLevel;
                        // For the hero, every "l" entry raises the level-up alert; the new level
                        // is not compared with the old one.
                        if (isHero) UI.current.SlideInAlert(_trinket3Slot, "Leveled Up!", inhabitantName + " is now level " + level);
                        break;
                        case "mh":
                        this.maxHp = (double)attribute.Value;
                        break;
                    case "h":
                        this.hp = (double)attribute.Value;
                        break;
                    case "dr":
                        // The "dr" entry arrives as double and is narrowed to float.
                        this.dread = (float)(double)attribute.Value;
                        break;
                    case "a":
                        UpdateAlive((bool)attribute.Value, attributes);
                        break;
                    case "stsk":
                        steelSkinned = (bool)attribute.Value;
                        // For buffs that have a hero timer, a false flag also zeroes the Hero's
                        // remaining and duration fields for that buff, so the hero-side timer is
                        // cleared as soon as the status reports the buff gone. A true flag leaves
                        // the timers untouched. isHero must only be set on Hero instances, since
                        // the as-cast result is used unchecked.
                        if (isHero && !steelSkinned)
                        {
                            (this as Hero).steelSkinnedRemaining = 0f;
                            (this as Hero).steelSkinnedDuration = 0f;
                        }
                        break;
                    case "ap":
                        armorPiercing = (bool)attribute.Value;
                        if (isHero && !armorPiercing)
                        {
                            (this as Hero).armorPiercingRemaining = 0f;
                            (this as Hero).armorPiercingDuration = 0f;
                        }
                        break;
                    case "pa":
                        pressAdvantage = (bool)attribute.Value;
                        if (isHero && !pressAdvantage)
                        {
                            (this as Hero).pressAdvantageRemaining = 0f;
                            (this as Hero).pressAdvantageDuration = 0f;
                        }
                         break;
                    case "mut":
                        // The mut, sg, iib, ma, hbl, obs and stl entries only set their flag; they
                        // have no hero timer to clear.
                        mutated = (bool)attribute.Value;
                        break;
                    case "gb":
                        ganbei = (bool)attribute.Value;
                        if (isHero && !ganbei)
                        {
                            (this as Hero).ganbeiRemaining = 0f;
                            (this as Hero).ganbeiDuration = 0f;
                        }
                        break;
                    case "sg":
                        sacredGround = (bool)attribute.Value;
                        break;
                    case "hth":
                        hotterThanHot = (bool)attribute.Value;
                        if (isHero && !hotterThanHot)
                        {
                            (this as Hero).hotterThanHotDuration = 0f;
                            (this as Hero).hotterThanHotRemaining = 0f;
                        }
                        break;
                    case "fwr":
                        fireWhenReady = (bool)attribute.Value;
                        if (isHero && !fireWhenReady)
                        {
                            (this as Hero).fireWhenReadyDuration = 0f;
                            (this as Hero).fireWhenReadyRemaining = 0f;
                        }
                        break;
                    case "ijas":
                        itsJustAScratch = (bool)attribute.Value;
                        if (isHero && !itsJustAScratch)
                        {
                            (this as Hero).itsJustAScratchDuration = 0f;
                            (this as Hero).itsJustAScratchRemaining = 0f;
                        }
                        break;
                    case "whis":
                        watchHowISoar = (bool)attribute.Value;
                        if (isHero && !watchHowISoar)
                        {
                            (this as Hero).watchHowISoarDuration = 0f;
                            (this as Hero).watchHowISoarRemaining = 0f;
                        }
                        break;
                    case "stg":
                        standTogether = (bool)attribute.Value;
                        if (isHero && !standTogether)
                        {
                            (this as Hero).standTogetherDuration = 0f;
                            (this as Hero).standTogetherRemaining = 0f;
                        }
                        break;
                    case "th":
                        thrillingHeroics = (bool)attribute.Value;
                        if (isHero && !thrillingHeroics)
                        {
                            (this as Hero).thrillingHeroicsDuration = 0f;
                            (this as Hero).thrillingHeroicsRemaining = 0f;
                        }
                        break;
                    case "ii":
                        imInvincible = (bool)attribute.Value;
                        if (isHero && !imInvincible)
                        {
                            (this as Hero).imInvincibleDuration = 0f;
                            (this as Hero).imInvincibleRemaining = 0f;
                        }
                        break;
                    case "iib":
                        imInvincibleBuff = (bool)attribute.Value;
                        break;
                    case "dab":
                        dodgeABullet = (bool)attribute.Value;
                        if (isHero && !dodgeABullet)
                        {
                            (this as Hero).dodgeABulletDuration = 0f;
                            (this as Hero).dodgeABulletRemaining = 0f;
                        }
                        break;
                    case "hma":
                        hitMeAlready = (bool)attribute.Value;
                        if (isHero && !hitMeAlready)
                        {
                            (this as Hero).hitMeAlreadyDuration = 0f;
                            (this as Hero).hitMeAlreadyRemaining = 0f;
                        }
                        break;
                    case "cs":
                        calledShot = (bool)attribute.Value;
                        if (isHero && !calledShot)
                        {
                            (this as Hero).calledShotDuration = 0f;
                            (this as Hero).calledShotRemaining = 0f;
                        }
                        break;
                    case "ft":
                        fireTonic = (bool)attribute.Value;
                        if (isHero && !fireTonic)
                        {
                            (this as Hero).fireTonicDuration = 0f;
                            (this as Hero).fireTonicRemaining = 0f;
                        }
                        break;
                    case "ed":
                        energyDrink = (bool)attribute.Value;
                        if (isHero && !energyDrink)
                        {
                            (this as Hero).energyDrinkDuration = 0f;
                            (this as Hero).energyDrinkRemaining = 0f;
                        }
                        break;
                    case "im":
                        infectedMinions = (bool)attribute.Value;
                        if (isHero && !infectedMinions)
                        {
                            (this as Hero).infectedMinionsDuration = 0f;
                            (this as Hero).infectedMinionsRemaining = 0f;
                        }
                        break;
                    case "di":
                        drinkIt = (bool)attribute.Value;
                        if (isHero && !drinkIt)
                        {
                            (this as Hero).drinkItRemaining = 0f;
                            (this as Hero).drinkItDuration = 0f;
                        }
                        break;
                    case "ma":
                        minionAblaze = (bool)attribute.Value;
                        break;
                    case "ftb":
                        feelTheBurn = (bool)attribute.Value;
                        if (isHero && !feelTheBurn)
                        {
                            (this as Hero).feelTheBurnRemaining = 0f;
                            (this as Hero).feelTheBurnDuration = 0f;
                        }
                        break;
                    case "dii":
                        theDrIsIn = (bool)attribute.Value;
                        if (isHero && !theDrIsIn)
                        {
                            (this as Hero).theDrIsInRemaining = 0f;
                            (this as Hero).theDrIsInDuration = 0f;
                        }
                        break;
                    case "bttb":
                        badToTheBone = (bool)attribute.Value;
                        if (isHero && !badToTheBone)
                        {
                            (this as Hero).badToTheBoneRemaining = 0f;
                            (this as Hero).badToTheBoneDuration = 0f;
                        }
                        break;
                    case "sr":
                        swiftRetribution = (bool)attribute.Value;
                        if (isHero && !swiftRetribution)
                        {
                            (this as Hero).swiftRetributionDuration = 0f;
                            (this as Hero).swiftRetributionRemaining = 0f;
                        }
                        break;
                    case "is":
                        infectedShield = (bool)attribute.Value;
                        if (isHero && !infectedShield)
                        {
                            (this as Hero).infectedShieldDuration = 0f;
                            (this as Hero).infectedShieldRemaining = 0f;
                        }
                        break;
                    case "hs":
                        heatShield = (bool)attribute.Value;
                        if (isHero && !heatShield)
                        {
                            (this as Hero).heatShieldDuration = 0f;
                            (this as Hero).heatShieldRemaining = 0f;
                        }
                        break;
                    case "wp":
                        waterProof = (bool)attribute.Value;
                        if (isHero && !waterProof)
                        {
                            (this as Hero).waterProofDuration = 0f;
                            (this as Hero).waterProofRemaining = 0f;
                        }
                        break;
                    case "dp":
                        darkPurpose = (bool)attribute.Value;
                        if (isHero && !darkPurpose)
                        {
                            (this as Hero).darkPurposeRemaining = 0f;
                            (this as Hero).darkPurposeDuration = 0f;
                        }
                        break;
                    case "rev":
                        revenge = (bool)attribute.Value;
                        if (isHero && !revenge)
                        {
                            (this as Hero).revengeRemaining = 0f;
                            (this as Hero).revengeDuration = 0f;
                        }
                        break;
                    case "lad":
                        lifeAfterDeath = (bool)attribute.Value;
                        if (isHero && !lifeAfterDeath)
                        {
                            (this as Hero).lifeAfterDeathRemaining = 0f;
                            (this as Hero).lifeAfterDeathDuration = 0f;
                        }
                        break;
                    case "sol":
                        shieldOfLight = (bool)attribute.Value;
                        if (isHero && !shieldOfLight)
                        {
                            (this as Hero).shieldOfLightRemaining = 0f;
                            (this as Hero).shieldOfLightDuration = 0f;
                        }
                        break;
                    case "hbl":
                        hobbled = (bool)attribute.Value;
                        break;
                    case "obs":
                        obscured = (bool)attribute.Value;
                        break;
                    case "stl":
                        stealthed = (bool)attribute.Value;
                        break;
                    case "bu":
                        // Counts arrive boxed as long and are narrowed to int. In C#'s default
                        // unchecked context, a value beyond int range is truncated rather than
                        // rejected.
                        this.burns = (int)(long)attribute.Value;
                        break;
                    case "po":
                        this.poisons = (int)(long)attribute.Value;
                        break;
                    case "bl":
                        this.bleeds = (int)(long)attribute.Value;
                        break;
                    case "st":
                        this.stuns = (int)(long)attribute.Value;
                        break;
                    case "ar":
                        this.armorReductions = (int)(long)attribute.Value;
                        break;
                     case "sl":
                        this.slows = (int)(long)attribute.Value;
                        break;
                    case "ht":
                        this.hots = (int)(long)attribute.Value;
                        break;
                    case "dch":
                        // The "dch" entry sets drenchEffectCountdown, the value UpdateIndicators
                        // checks for the drenched indicator.
                        this.drenchEffectCountdown = (int)(long)attribute.Value;
                        break;
                    case "hb":
                        this.healBoosts = (int)(long)attribute.Value;
                        break;
                    case "ta":
                        this.tacticalAdvantages = (int)(long)attribute.Value;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Skips when no clip is set or the source is already playing, so repeated selections don't
    /// stack sounds. audioSource must be assigned whenever onSelectAudio is.
    /// </summary>
    public virtual void PlayAudioOnSelect()
    {
        if (onSelectAudio != null && !audioSource.isPlaying)
        {
                Debug.Log("Inhabitant->PlayAudioOnSelect:Playing");
                audioSource.PlayOneShot(onSelectAudio, 1f);
        }
    }

    /// <summary>
    /// Ignored while dead. Each call restamps spokeAt, so a new line restarts the three-second
    /// window that SpeechBubbleCountdown measures.
    /// </summary>
    public void Speak(string toSay)
    {
        if (!alive) return;
        this.speechBubbleText.text = toSay;
        speechBubble.SetActive(true);
        spokeAt = DateTime.UtcNow;
        spoken = true;
    }

    protected virtual void SetSpriteLayer()
    {

    }

    /// <summary>
    /// Sorting layer names are read as Major.Minor: the major part is replaced with Midground and
    /// the minor part is kept. For example, Background.Body becomes Midground.Body and
    /// previousMajorLayer becomes Background. Names without a dot are left alone, and for names
    /// with more dots only the second segment survives, so A.B.C becomes Midground.B.
    /// </summary>
    public void SendToMidground()
    {
        var renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (var renderer in renderers)
        {
            string majorLayer = "Midground";
            string sortingLayerName = renderer.sortingLayerName;
            if (sortingLayerName.Split('.').Length > 1)
            {
                // previousMajorLayer is a single field shared by all child renderers. It is
                // skipped when the layer is already Midground, so a repeated call keeps the layer
                // to return to. If children start on different majors, the last one visited wins.
                if (sortingLayerName.Split('.')[0] != majorLayer)
                {
                    previousMajorLayer = sortingLayerName.Split('.')[0];

                }
                renderer.sortingLayerName = majorLayer + "." + sortingLayerName.Split('.')[1];
            }
        }
    }

    /// <summary>
    /// Same steps as SendToMidground with Foreground as the target major layer; both write the same
    /// previousMajorLayer field.
    /// </summary>
    public void SendToForeground()
    {
        var renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (var renderer in renderers)
        {
            string majorLayer = "Foreground";
            string sortingLayerName = renderer.sortingLayerName;
            if (sortingLayerName.Split('.').Length > 1)
            {
                if (sortingLayerName.Split('.')[0] != majorLayer)
                {
                    previousMajorLayer = sortingLayerName.Split('.')[0];

                }
                renderer.sortingLayerName = majorLayer + "." + sortingLayerName.Split('.')[1];
            }
        }
    }

    /// <summary>
    /// Moves every dotted layer to previousMajorLayer and keeps its minor part, so one of the Send
    /// methods has to run first. While previousMajorLayer is still null, the concatenation yields
    /// names such as .Body.
    /// </summary>
    public void SendToPreviousMajorLayer()
    {
        var renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (var renderer in renderers)
        {
            string sortingLayerName = renderer.sortingLayerName;
            if (sortingLayerName.Split('.').Length > 1)
            {
                renderer.sortingLayerName = previousMajorLayer + "." + sortingLayerName.Split('.')[1];
            }
        }
    }

    /// <summary>
    /// Per-frame work runs Animate first, then the speech bubble timer. An override that adds work
    /// must call base or repeat both steps, or bubbles stop timing out.
    /// </summary>
    protected virtual void UpdateFunctions()
    {
        Animate();
        SpeechBubbleCountdown();
    }

    /// <summary>
    /// Hides the bubble once more than three seconds have passed since spokeAt. It keeps calling
    /// SetActive(false) on later frames while spoken stays true.
    /// </summary>
    protected void SpeechBubbleCountdown()
    {
        if (spoken)
        {
            if ((DateTime.UtcNow - spokeAt).TotalSeconds > 3) speechBubble.SetActive(false);
        }
    }

    /// <summary>
    /// Empty hook; any mapping from phrase ID to speech is left to subclasses.
    /// </summary>
    public virtual void SpeakPhrase(int phraseID)
    {

    }

}
