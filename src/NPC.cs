/*
 * A client-side non-player character built on Inhabitant. Server attribute dictionaries arrive
 * through UpdateNPC, which sets a movement target via SetPosition along with facing, speed,
 * difficulty and visibility. Each frame, UpdateFunctions glides the transform toward that target,
 * re-sorts the sprite against the hero, and refreshes the death, stealth, visibility, quest and
 * buff indicators. Animate turns the moving flag and moveTime (reset by SetPosition) into Animator
 * parameters. Spoken lines come from the PhraseScript components on the objects in phrases,
 * matched by id or by the spawn/death flags, and are played as text plus audio through
 * audioSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;


public class NPC : Inhabitant
{
    /// <summary>
    /// Largest hero distance at which OpenConversation opens the conversation; beyond it the player
    /// only gets an alert.
    /// </summary>
    private const float _interactDistance = 10;

    public int npcID;
    public GameObject npcInteractionUI;
    public AudioClip callForHelpAudio;
    public float speakWhenHeroInRangeInterval;
    public GameObject questAvailableIndicator;
    public GameObject questTurnInIndicator;
    public Sprite sprite0;
    public Sprite sprite1;
    /// <summary>
    /// Only read and written through GetRemoved and SetRemoved; nothing in this class acts on it.
    /// </summary>
    private bool removed;
    public bool hasQuest;
    public bool hasQuestTurnIn;
    public bool forceShowHasQuest;
    /// <summary>
    /// Float copy of the ID, written by SetID alongside inhabitantID.
    /// </summary>
    public float idInGUI;
    public string callForHelpString = "";
    public string speakWhenHeroInRange = "";
    /// <summary>
    /// Set from the "spd" attribute at twice the received value; NonAnimatedItem's movement step
    /// reads it.
    /// </summary>
    public float speed = 1f;
    /// <summary>
    /// When false, IndicateUnseen hides the sprite and markers every frame and drops the hero's
    /// selection of this NPC.
    /// </summary>
    public bool canBeSeen = true;
    
    public bool GetRemoved()
    {
        return removed;
    }

    public void SetRemoved(bool r)
    {
        removed = r;
    }

    /// <summary>
    /// Stores the old coordinates and the new target, then restarts the glide. journeyLength is
    /// measured from the current transform to the new point, and resetting moveTime to 0 keeps
    /// Animate reporting movement for another 0.1 seconds.
    /// </summary>
    public void SetPosition(float px, float py)
    {
        lastX = x;
        lastY = y;
        x = px;
        y = py;

        moving = true;
        moveTime = 0;

        startTime = Time.time;
        journeyLength = Vector3.Distance(transform.position, new Vector2(x, y));
        gotoX = x;
        gotoY = y;
    }

    public void SetID(long i)
    {
        inhabitantID = i;
        idInGUI = i;
    }

    public long GetID()
    {
        return inhabitantID;
    }

    protected override void StartSpecific()
    {
        SpeakSpawnPhrase();
    }

    /// <summary>
    /// Applies only the keys present; any other key falls through the switch. Values are unboxed
    /// with exact casts, so numbers must arrive as boxed double (coordinates, speed) or long
    /// (facing, difficulty, ids); any other boxed type throws InvalidCastException.
    /// </summary>
    public void UpdateNPC(Dictionary<string, object> attributes, bool isNew)
    {
        UpdateCommon(attributes);
        foreach (KeyValuePair<string, object> attribute in attributes)
        {
            switch (attribute.Key)
            {
                case "x":
                    // An "x" entry needs a "y" entry in the same dictionary, because both are read
                    // here; without it the lookup throws KeyNotFoundException.
                    SetPosition((float) (double) attributes["x"], (float) (double) attributes["y"]);
                    moving = true;
                    break;
                case "f":
                    facing = (int) (long) attributes["f"];
                    break;
                case "spd":
                    // Example: an spd of 1.5 becomes a speed of 3.
                    speed = 2f * (float) (double) attributes["spd"];
                    break;
                case "d":
                    difficutly = (int) (long) attributes["d"];
                    break;
                case "srid":
                    npcID = (int) (long) attributes["srid"];
                    break;
                case "cbs":
                    canBeSeen = (bool) attributes["cbs"];
                    // The stealth sound plays on every update that carries cbs true while the NPC
                    // is stealthed.
                    if (canBeSeen && stealthed)
                        GetComponent<AudioSource>().PlayOneShot(ActiveNPCs.current.stealthSound);
                    break;
            }
        }
    }

    /// <summary>
    /// Speaks the approach line only when it is set, the selection circle is inactive and the hero
    /// is within 3 units, and then only if it has never spoken or last spoke more than the interval
    /// ago. For example, with an interval of 20 and the last speech 25 seconds ago, it speaks
    /// again.
    /// </summary>
    private void SpeakOnHeroApproach()
    {
        if (speakWhenHeroInRange == "")
            return;
        if (selectionCircle.activeInHierarchy)
            return;
        if (!Distance.CheckWithin(this, Hero.current, 3f))
            return;
        if (!spoken || (DateTime.UtcNow - spokeAt).TotalSeconds > speakWhenHeroInRangeInterval)
            Speak(speakWhenHeroInRange);
    }

    /// <summary>
    /// Speaks the first phrase whose phraseID matches; an unmatched ID only produces the first log
    /// line.
    /// </summary>
    public override void SpeakPhrase(int phraseID)
    {
        Debug.Log("NPC.SpeakPhrase:" + inhabitantName + " being told to speak phrase " + phraseID);
        foreach (GameObject go in phrases)
        {
            if (go.GetComponent<PhraseScript>().phraseID == phraseID)
            {
                Debug.Log("NPC.SpeakPhrase:" + inhabitantName + " found phrase id: " + phraseID);
                SpeakPhraseScript(go.GetComponent<PhraseScript>());
                return;
            }
        }
    }


    /// <summary>
    /// Stopping first ends any looping clip left from an earlier phrase. A looping phrase becomes
    /// the source's clip so it repeats until stopped, while a non-looping phrase goes through
    /// PlayOneShot.
    /// </summary>
    private void SpeakPhraseScript(PhraseScript script)
    {
        Speak(script.text);
        audioSource.Stop();
        if (script.loop == true)
        {
            audioSource.loop = true;
            audioSource.clip = script.clip;
            audioSource.Play();
        }
        else
        {
            audioSource.loop = false;
            audioSource.PlayOneShot(script.clip);
        }
    }


    /// <summary>
    /// Plays the first phrase flagged as a spawn phrase, if there is one; StartSpecific calls it.
    /// </summary>
    public void SpeakSpawnPhrase()
    {
        foreach (GameObject go in phrases)
        {
            PhraseScript script = go.GetComponent<PhraseScript>();
            if (script.isSpawnPhrase == true)
            {
                SpeakPhraseScript(script);
                return;
            }
        }
    }


    /// <summary>
    /// Plays the first phrase flagged as a death phrase; when none is flagged, nothing is spoken.
    /// </summary>
    public void SpeakDeathPhrase()
    {
        foreach (GameObject go in phrases)
        {
            PhraseScript script = go.GetComponent<PhraseScript>();
            if (script.isDeathPhrase == true)
            {
                SpeakPhraseScript(script);
                return;
            }
        }
    }


    /// <summary>
    /// Runs every frame from UpdateFunctions. While dead, it hides the interaction UI, name,
    /// selection circle, facing arrow and speech bubble, and keeps lowering a looping sound. While
    /// alive, it re-applies the name panel and arrow and sets the volume back to full, so a revived
    /// NPC sounds normal again.
    /// </summary>
    public override void IndicateDead()
    {
        base.IndicateDead();
        if (alive == false)
        {
            if (npcInteractionUI != null)
                npcInteractionUI.SetActive(false);
            if (namePanel != null)
                namePanel.SetActive(false);
            if (selectionCircle != null)
                selectionCircle.SetActive(false);
            if (facingArrow != null)
                facingArrow.SetActive(false);
            if (speechBubble != null)
                speechBubble.SetActive(false);
            
            FadeOutAudioOnDeath();
        }
        else
        {
            // The name shows again only as the player's name options allow.
            ActiveNPCs.current.SetupNPCNamePanel(this);
            if (facingArrow != null)
                facingArrow.SetActive(true);
            if (audioSource != null)
                audioSource.volume = 1f;
        }
    }

    /// <summary>
    /// Lowers the volume by 0.5 per second of frame time, so a looping sound at volume 1 fades out
    /// in about 2 seconds; non-looping sounds are left alone.
    /// </summary>
    private void FadeOutAudioOnDeath()
    {
        if (audioSource == null || audioSource.loop == false)
            return;
        if (audioSource.volume > 0)
            audioSource.volume -= (0.5f * Time.deltaTime);
    }
    
    
    /// <summary>
    /// A pending turn-in outranks an available quest, and forceShowHasQuest shows the available
    /// marker even without hasQuest. Enemies return early and keep whatever markers they already
    /// had.
    /// </summary>
    protected void IndicateQuestAvailableOrTurnIn()
    {
        if (isEnemy)
            return;
        
        if(hasQuestTurnIn)
        {
            questAvailableIndicator?.SetActive(false);
            questTurnInIndicator?.SetActive(true);
        }
        else if (hasQuest || forceShowHasQuest)
        {
            questAvailableIndicator?.SetActive(true);
            questTurnInIndicator?.SetActive(false);
        }
        else
        {
            questAvailableIndicator?.SetActive(false);
            questTurnInIndicator?.SetActive(false);
        }
    }


    /// <summary>
    /// Refreshes hasQuestTurnIn from the hero; the marker changes on the next frame's
    /// IndicateQuestAvailableOrTurnIn.
    /// </summary>
    public void CheckForQuestTurnIns()
    {
        if (isEnemy)
            return;
        
        if(Hero.current == null)
            return;

        hasQuestTurnIn = Hero.current.HasQuestTurnInForNPC(this);
    }

    public void OpenConversation()
    {
        if(Distance.CheckWithin(Hero.current.GetComponent<Inhabitant>(), this, NPC._interactDistance))
        {
            UI.current.OpenMainConveration(this.gameObject);
            Deselect();
        }
        else
        {
            UI.current.Alert("You are too far away to Interact with " + inhabitantName);
        }
    }
    
    /// <summary>
    /// Empty hook for subclasses; NPC itself reacts to no trigger.
    /// </summary>
    public virtual void SpeechTrigger(int triggerID)
    {
        
    }
    
    /// <summary>
    /// The sound and the speech text are independent: either can be configured without the other.
    /// </summary>
    public void CallForHelp()
    {
        if (callForHelpAudio != null)
            audioSource.PlayOneShot(callForHelpAudio);
        if (callForHelpString != "")
            Speak(callForHelpString);
    }
    
    
    /// <summary>
    /// Keeps the first dot-separated part of the sorting layer and swaps only the suffix by
    /// comparing y with the hero's y, so a lower y draws in front. For example, "Town.NPCBack" at y
    /// 2 with the hero at y 5 becomes "Town.NPCFore". An NPC that is neither enemy nor NPC keeps
    /// its layer.
    /// </summary>
    protected override void SetSpriteLayer()
    {
        string[] layerName = gameObject.GetComponent<SpriteRenderer>().sortingLayerName.Split('.');
        
        
        if (isEnemy)
        {
            if (y < Hero.current.y)
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName[0] + ".EnemyFore";
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName[0] + ".EnemyBack";
            }
        }
        else if(isNPC)
        {
            if (y < Hero.current.y)
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName[0] + ".NPCFore";
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName[0] + ".NPCBack";
            }
        }
    }


    protected override void UpdateFunctions()
    {
        if (journeyLength > 0)
        {
            // Vector2.Lerp clamps this factor to 1. Because each step starts from the current
            // position, the remaining gap shrinks every frame. For example, 0.02 seconds after
            // SetPosition with a journeyLength of 5, t = 0.02 * 100 / 5 = 0.4.
            float distCovered = (Time.time - startTime) * 100 / journeyLength;
            
            transform.position = Vector2.Lerp(transform.position, new Vector2(gotoX, gotoY), distCovered);


            SetMovingDirection();
        }
        
        SetSpriteLayer();
        base.UpdateFunctions();
        
        UpdateIndicators();
        
        // IndicateDead runs before IndicateUnseen, and IndicateUnseen returns early for dead NPCs,
        // so the markers hidden on death are not switched back on.
        IndicateDead();
        IndicateStealth();
        IndicateUnseen();
        
        IndicateQuestAvailableOrTurnIn();
        
        ShowBuffs();
        
        // For NPCs and world objects, the interaction UI mirrors the selection circle on every
        // frame.
        if (isNPC || isWorldObject)
        {
            if (selectionCircle.activeInHierarchy)
            {
                npcInteractionUI.SetActive(true);
            }
            else
            {
                npcInteractionUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// When visible, re-enables the sprite, name panel and arrow on every frame. When unseen, it
    /// first clears the hero's selection if that selection is this NPC, then hides the sprite,
    /// name, selection circle and arrow.
    /// </summary>
    private void IndicateUnseen()
    {
        if (!alive)
            return;
        if (canBeSeen)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            
            ActiveNPCs.current.SetupNPCNamePanel(this);
            if (facingArrow != null)
                facingArrow.SetActive(true);
        }
        else
        {
            if (Hero.current.selectedGameObject != null &&
                Hero.current.selectedGameObject.GetComponent<Inhabitant>() == this)
            {
                Debug.Log("Her selected this target, but it's going unseen");
                Hero.current.selectedGameObject = null;
            }
            GetComponent<SpriteRenderer>().enabled = false;
            if(namePanel != null)
                namePanel.SetActive(false);
            selectionCircle.SetActive(false);
            if (facingArrow != null)
                facingArrow.SetActive(false);
        }
    }

    private void IndicateStealth()
    {
        if (stealthed)
        {
            // Stealth draws the sprite half-transparent; setting opaque white every frame
            // otherwise replaces any other tint on the renderer.
            GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public override void Animate()
    {
        // Set Moving back to false if we're using the Animation System (and not just moving this directly) and we,
        // only have the "last moved" information to go on
        if (moveTime > 0.1f)
            moving = false;
        
        // While moving, the Animator gets movingDirection plus the Backwards flag; when idle, it
        // gets the facing value instead.
        anim.SetBool("Moving", moving);
        if (moving)
        {
            anim.SetInteger("Direction", movingDirection);
            bool backwards = IsWalkingBackwards();
            anim.SetBool("Backwards", backwards);
        }
        else
        {
            anim.SetInteger("Direction", facing);
        }
        
        moveTime += Time.deltaTime;
    }
}
