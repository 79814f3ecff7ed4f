/*
 * Drives a non-hero character from attribute dictionaries. UpdatePlayer applies appearance and
 * gear IDs by swapping controllers on the body Animator and ten part animators, and it passes
 * positions to SetPosition. SetPosition either snaps the transform or records a start time and
 * distance that UpdateFunctions uses each frame to lerp toward gotoX/gotoY. The per-frame steps
 * (layering, animation parameters, transparency) write the same value to every part so the layers
 * act as one sprite. A character in a zone other than the Hero's is parked at (-100, -100), and
 * SetPosition recognises that spot to snap rather than glide.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Player : Inhabitant
{
    /// <summary>
    /// Appearance IDs are filled by UpdatePlayer and passed to HeroTypes or LoadGearAnimator. sex
    /// is also compared with "m" and "f" in LoadGearAnimator's fallbacks.
    /// </summary>
    public int raceId;
    public string sex;
    public string nationality;
    public int skinToneID;
    public int eyeColorID;
    public int hairStyleID;
    public int hairColorID;
    public int helmModelID;
    public int chestPieceModelID;
    public int glovesModelID;
    public int pantsModelID;
    public int shoesModelID;
    public int primaryWeaponModelID;
    public int secondaryWeaponModelID;

    /// <summary>
    /// Part animators are layered over the body's own Animator. SetSpriteLayer, SetSortOrder and
    /// Animate dereference each one with no null check, so all ten must be assigned.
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

    /// <summary>
    /// Only UpdatePlayer takes this lock; the per-frame methods read the same fields without it.
    /// </summary>
    readonly object _updateLock = new object();
    float speed = 12f;

    // Sort Order Stuff (which comes from skin tone)
    int skinOrder = 1;
    /// <summary>
    /// Base sorting orders per part, from lowest to highest: hair back (0), skin, eyes, then
    /// head/hands/feet, legs, chest, hair front, and the two weapons on top. SetSortOrder shifts
    /// all of them by one shared amount, so the stacking between parts stays fixed.
    /// </summary>
    int eyesOrder = 2;
    int hairBackOrder = 0;
    int hairFrontOrder = 8;
    int headOrder = 5;
    int chestOrder = 7;
    int handsOrder = 5;
    int legsOrder = 6;
    int feerOrder = 5;
    int primaryOrder = 10;
    int secondaryOrder = 9;

    void Start()
    {
        // anim is the body Animator that Animate checks before doing anything. The flags mark this
        // inhabitant as a player, neither hero nor enemy.
        anim = GetComponent<Animator>();
        isPlayer = true;
        isHero = false;
        isEnemy = false;
    }


    protected override void SetSpriteLayer()
    {
        
        // Set the sorting layer for all the layers so they move together and can pass front/back
        string[] bodyLayer = GetComponent<SpriteRenderer>().sortingLayerName.Split('.');
        // Keeps the text before the first '.' in the body's current layer name and swaps only the
        // suffix, e.g. "Town.PlayerBack" becomes "Town.PlayerFore"; a name with no dot keeps its
        // whole text as the prefix. A y smaller than the Hero's selects the Fore layers, and an
        // equal or larger y selects the Back layers.
        if (y < Hero.current.y)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            eyesAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            hairFrontAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            hairBackAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            headAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            chestAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            handsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            legsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            feetAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerFore";
            // Both weapons go on the ItemFore variant of the chosen layer rather than the body's
            // layer.
            primaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerForeItemFore";
            secondaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerForeItemFore";
        } else {
            GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            eyesAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            hairFrontAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            hairBackAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            headAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            chestAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            handsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            legsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            feetAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBack";
            primaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBackItemFore";
            secondaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = bodyLayer[0] + ".PlayerBackItemFore";
        }
        
    }

    protected override void UpdateFunctions()
    {
        // A zero distance skips this block, which also keeps the division below from dividing by
        // zero.
        if (journeyLength > 0)
        {
            // Lerp starts from the current position, not the starting point, so each frame covers
            // a growing share of what remains. The fraction is elapsed seconds × 100 / distance.
            // For a 2-unit journey, t is 0.5 at 0.01 s after SetPosition, and it reaches 1 at 0.02
            // s, where Lerp clamps and the transform lands on the target.
            float distCovered = (Time.time - startTime) * 100;
            float fractionOfJourney = distCovered / journeyLength;
            transform.position = Vector2.Lerp(transform.position, new Vector2(gotoX, gotoY), fractionOfJourney);
            SetMovingDirection();
        }

        // Layering uses the target y set by SetPosition, not the lerped transform, so the layer
        // switches as soon as a new position arrives.
        SetSpriteLayer();
        base.UpdateFunctions();
        UpdateIndicators();
        IndicateDead();

        IndicateStealth();

        ShowBuffs();

        // Runs after the lerp and base update. A NaN coordinate sends both the transform and the
        // goto target back to the recorded x and y.
        if (float.IsNaN(gameObject.transform.position.x) || float.IsNaN(gameObject.transform.position.y))
        {
            Debug.LogWarning("Warning: "+inhabitantName+"'s gameobject has bad x or y, resetting to known good coordinates.");
            gotoX = x;
            gotoY = y;
            transform.position = new Vector2(x, y);
        }
        
    }

        /// <summary>
        /// Runs every frame and sets every SpriteRenderer on this object and its children to white,
        /// at alpha 0.5 when stealthed and 1 otherwise, replacing any other tint.
        /// </summary>
        private void IndicateStealth()
        {
            if (stealthed == true)
            {
                foreach (var sprite in gameObject.GetComponentsInChildren<SpriteRenderer>())
                {
                    sprite.color = new Color(1f, 1f, 1f, 0.5f);
                }
            }
            else
            {
                foreach (var sprite in gameObject.GetComponentsInChildren<SpriteRenderer>())
                {
                    sprite.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

    public void SetPosition(float px, float py)
    {
        // Snaps instead of lerping when reviving, or when parked at exactly (-100, -100), the
        // offscreen spot UpdatePlayer uses for other zones. A lerp from there would glide across
        // the map.
        if (comingBackToLife == true || (transform.position.x == -100 && transform.position.y == -100))
        {
            Debug.Log("Moving character from offscreen or dead to zone directly, not lerping");
            x = px;
            y = py;
            gotoX = x;
            gotoY = y;
            transform.position = new Vector2(px, py);
            if (comingBackToLife == true)
            {
                comingBackToLife = false;
            }
        } else
        {
            // Glide path: the old target moves to lastX/lastY. startTime and journeyLength,
            // measured from the current transform, which may still be mid-lerp, feed
            // UpdateFunctions. Resetting moving and moveTime makes Animate show walking.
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
    }

    public void SetID(long i)
    {
        inhabitantID = i;
    }

    public override void Animate()
    {
        // Check I have an animator, if not, or animator is inactive, skip the animation
        if (anim == null || anim.isActiveAndEnabled == false) return;

        // If I'm supposedly moving but have stopped, stop showing the animation
        if (moveTime > 0.1f)
        {
            // SetPosition zeroes moveTime, and each call here adds deltaTime at the end. Walking
            // therefore stops showing about 0.1 s after the last position update.
            moving = false;
        }

        // Set Parameters in Animator
        anim.SetBool("Moving", moving);
        // Each part animator gets the same parameters as the body, so all layers enter matching
        // states together.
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

        if (moving == true)
        {
            // While moving, Direction follows movingDirection. Backwards comes from
            // IsWalkingBackwards and is only updated in this branch.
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
            bool walkingBackwards = IsWalkingBackwards();

            anim.SetBool("Backwards", walkingBackwards);
            eyesAnimator.SetBool("Backwards", walkingBackwards);
            hairFrontAnimator.SetBool("Backwards", walkingBackwards);
            hairBackAnimator.SetBool("Backwards", walkingBackwards);
            headAnimator.SetBool("Backwards", walkingBackwards);
            chestAnimator.SetBool("Backwards", walkingBackwards);
            handsAnimator.SetBool("Backwards", walkingBackwards);
            legsAnimator.SetBool("Backwards", walkingBackwards);
            feetAnimator.SetBool("Backwards", walkingBackwards);
            primaryWeaponAnimator.SetBool("Backwards", walkingBackwards);
            secondaryWeaponAnimator.SetBool("Backwards", walkingBackwards);

        } else
        {
            // If not moving will show ideal animation for current facing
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

        // Keep track of how long we are moving
        moveTime += Time.deltaTime;
    }

    public void SetSortOrder(int order)
    {
        // An exact "NPCsNorth" layer name adds order to each base offset; any other name subtracts
        // it. With order 3, hair front becomes 11 and hair back 3 in the first case, and 5 and -3
        // in the second, keeping the same 8-step gap.
        if (GetComponent<SpriteRenderer>().sortingLayerName == "NPCsNorth")
        {
            GetComponent<SpriteRenderer>().sortingOrder = skinOrder + order;
            eyesAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = eyesOrder + order;
            hairFrontAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = hairFrontOrder + order;
            hairBackAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = hairBackOrder + order;
            headAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = headOrder + order;
            chestAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = chestOrder + order;
            handsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = handsOrder + order;
            legsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = legsOrder + order;
            feetAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = feerOrder + order;
            primaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = primaryOrder + order;
            secondaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = secondaryOrder + order;
        } else
        {
            GetComponent<SpriteRenderer>().sortingOrder = skinOrder - order;
            eyesAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = eyesOrder - order;
            hairFrontAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = hairFrontOrder - order;
            hairBackAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = hairBackOrder - order;
            headAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = headOrder - order;
            chestAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = chestOrder - order;
            handsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = handsOrder - order;
            legsAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = legsOrder - order;
            feetAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = feerOrder - order;
            primaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = primaryOrder - order;
            secondaryWeaponAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = secondaryOrder - order;
        }
        
    }

    public void UpdatePlayer(Dictionary<string, object> attributes)
    {
        lock (_updateLock)
        {
            // UpdateCommon handles the same dictionary first, under the lock. This loop then
            // handles the keys specific to players.
            UpdateCommon(attributes);
            bool ud = false, sp = false;

            foreach (KeyValuePair<string, object> myKVP in attributes)
            {
                switch (myKVP.Key)
                {
                    // An "x" key reads "y" as well, so both must be present together. Positioning
                    // waits until after the loop, so the zone from "z" is known whatever order the
                    // dictionary yields.
                    case "x":
                        double xd = (double)(attributes["x"]);
                        double yd = (double)(attributes["y"]);
                        sp = true;
                        break;
                    case "f":
                        // Numeric values must arrive boxed as long. Unboxing with (long) throws
                        // InvalidCastException for any other boxed type, and only then is the
                        // value narrowed to int.
                        facing = (int)((long)myKVP.Value);
                        break;
                    case "r":
                        raceId = (int)((long)myKVP.Value);
                        break;
                    case "s":
                        sex = (string)myKVP.Value;
                        break;
                    case "stid":
                        skinToneID = (int)((long)myKVP.Value);
                        // The body controller is chosen using whatever sex value is set at this
                        // point in the loop. Rebind resets the Animator onto the new controller.
                        GetComponent<Animator>().runtimeAnimatorController = HeroTypes.GetHeroAnim(sex, skinToneID);
                        GetComponent<Animator>().Rebind();
                        break;
                    case "ecid":
                        eyeColorID = (int)((long)myKVP.Value);
                        eyesAnimator.runtimeAnimatorController = HeroTypes.GetEyesAnim(sex, eyeColorID);
                        eyesAnimator.Rebind();
                        break;
                    case "hsid":
                        hairStyleID = (int)((long)myKVP.Value);
                        // Hair style and colour only set a flag, so a single reload after the loop
                        // uses both values even when both keys arrive together.
                        ud = true;
                        break;
                    case "hcid":
                        hairColorID = (int)((long)myKVP.Value);
                        ud = true;
                        break;
                    // Gear keys map to LoadGearAnimator slots: 1 helm, 2 chest, 3 gloves, 4 pants,
                    // 5 shoes, 6 primary weapon, 7 secondary weapon.
                    case "pwmid":
                        primaryWeaponModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(6, primaryWeaponModelID);
                        break;
                    case "swmid":
                        secondaryWeaponModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(7, secondaryWeaponModelID);
                        break;
                    case "hmid":
                        helmModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(1, helmModelID);
                        break;
                    case "cmid":
                        chestPieceModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(2, chestPieceModelID);
                        break;
                    case "gmid":
                        glovesModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(3, glovesModelID);
                        break;
                    case "pmid":
                        pantsModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(4, pantsModelID);
                        break;
                    case "smid":
                        shoesModelID = (int)((long)myKVP.Value);
                        LoadGearAnimator(5, shoesModelID);
                        break;
                    case "z":
                        zoneId = (int)((long)myKVP.Value);
                        break;
                }
            }

            if (ud == true)
            {
                hairFrontAnimator.runtimeAnimatorController = HeroTypes.GetHairAnim(sex, hairStyleID, hairColorID);
                hairBackAnimator.runtimeAnimatorController = HeroTypes.GetHairBackAnim(sex, hairStyleID, hairColorID);
                hairFrontAnimator.Rebind();
                hairBackAnimator.Rebind();
            }
            // Same zone as the Hero with a new position: move through SetPosition. Same zone
            // without a position: nothing moves. Another zone: park at (-100, -100), which
            // SetPosition later detects so it can snap in.
            if (sp == true && zoneId == Hero.current.zoneId)
            {
                SetPosition((float)(double)attributes["x"], (float)(double)attributes["y"]);
                sp = true;
            } else if (zoneId == Hero.current.zoneId)
            {
                sp = false;
            } else { 
                sp = false;
                gotoX = -100;
                gotoY = -100;
                x = -100;
                y = -100;
                transform.position = new Vector2(-100, -100);
            }
        }
    }

    /// <summary>
    /// Loads "Sprites/Gear/&lt;id&gt;/&lt;id&gt;Controller" from Resources (weapons use
    /// "Sprites/Weapons/"), e.g. id 12 gives "Sprites/Gear/12/12Controller". Resources.Load returns
    /// null for a missing asset, which leaves that part with no controller. A slot outside 1 to 7
    /// changes nothing.
    /// </summary>
    void LoadGearAnimator(int slot, int modelID)
    {
        switch (slot)
        {
            case 1:
                headAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                headAnimator.Rebind();
                break;
            case 2:
                if (modelID == 0 && sex == "f")
                {
                    // No model for chest? Use model 2 for no-sleeved female chestpiece
                    modelID = 2;
                }
                chestAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                chestAnimator.Rebind();
                break;
            case 3:
                handsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                handsAnimator.Rebind();
                break;
            case 4:
                if (modelID == 0 && sex == "m")
                {
                    // No model for shorts? Use model 1 for shorts
                    modelID = 1;
                } else if (modelID == 0 && sex == "f")
                {
                    // Female characters with no pants fall back to model 3, and male ones to model
                    // 1. Any other sex value keeps model 0.
                    modelID = 3;
                }
                legsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                legsAnimator.Rebind();
                break;
            case 5:
                feetAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                feetAnimator.Rebind();
                break;
            case 6:
                primaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                primaryWeaponAnimator.Rebind();
                break;
            case 7:
                secondaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + modelID.ToString() + "/" + modelID.ToString() + "Controller");
                secondaryWeaponAnimator.Rebind();
                break;
        }
    }
}
