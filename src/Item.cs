/*
 * Holds one inventory item's data, which PopulateFromDictionary turns from a dictionary of
 * attribute values into typed properties, and derives display text and equip rules from its
 * numeric IDs. The type and subtype IDs drive the readable name properties, the model folder and
 * the slot checks. EquipsIn() lists every slot an item may go into and reads the current hero's
 * dual-wield flags for some weapons, while EquipsIn(int) answers for one slot through the Equips
 * helpers. GetStats turns the nonzero stats into tooltip text split across two columns.
 */
using System.Collections.Generic;

public class Item
{
    /// <summary>
    /// Values start at 1 and are compared as ints against itemSubtypeID, so these numbers must
    /// match the stored IDs; none is 1, not 0.
    /// </summary>
    public enum SubType
    {
        none = 1,
        head = 2,
        neck = 3,
        shoulder = 4,
        chest = 5,
        wrist = 6,
        hands = 7,
        trinket = 8,
        waist = 9,
        legs = 10,
        feet = 11,
        sword = 12,
        broadsword= 13,
        dagger = 14,
        bow = 15,
        pistol = 16,
        rifle = 17, 
        staff = 18,
        wand = 19,
        shield = 20,
        unused1 = 21,
        unused2 = 22,
        spellbook = 23,
        mapPiece = 24,
        shovel = 25
    }

    /// <summary>
    /// Compared as ints against itemTypeID; bag is the only value this class checks, in EquipsIn
    /// and EquipsBag.
    /// </summary>
    public enum Type 
    {
        generic = 1,
        armor = 2,
        weapon = 3,
        questItem = 4,
        consumable = 5,
        material = 6,
        bag = 7,
        tool = 8,
    }

    /// <summary>
    /// Slot number filled from the "slot" key; the equip slot numbers used by EquipsIn are 1 to 11
    /// and 21 to 24.
    /// </summary>
    public int slot { get; set;}

    // Item information
    public int itemID {get;set;}
    public int itemTypeID {get;set;}
    public int itemSubtypeID {get;set;}
    public string name {get;set;}
    public string description {get;set;}
    public int level {get;set;}
    
    public int damage {get;set;}
    /// <summary>
    /// Stored as a fraction; GetStats multiplies it by 100, so 0.15 shows as Damage Reduction +15%,
    /// and the float stats below are shown the same way, except block.
    /// </summary>
    public float damageReduction {get;set;}
    public int modelID {get;set;}

    public float magicDamage {get;set;}
    public float physicalDamage {get;set;}
    public float hp {get;set;}
    public float cooldownReduction {get;set;}
    public float dodge {get;set;}
    public float rallyingCry {get;set;}
    public float block {get;set;}
    public bool equipable {get;set;}
    /// <summary>
    /// Rarity code 1 to 5, matching the _common to _transcendent constants and the text of the
    /// rarity property.
    /// </summary>
    public int rarityID {get;set;}
    public bool stackable {get;set;}
    public int stackSize {get;set;}
    /// <summary>
    /// The Binds flags and the Bound flags load from separate keys, and no code here links them.
    /// </summary>
    public bool characterBinds {get;set;}
    public bool accountBinds {get;set;}
    public bool characterBound {get;set;}
    public bool accountBound {get;set;}
    public int value {get;set;}
    public int cost {get;set;}

    /// <summary>
    /// One of _noWeight to _heavy; GetStats adds an armor weight line for any value other than
    /// _noWeight.
    /// </summary>
    public int weightID {get;set;}

    public float cooldown {get;set;}
    /// <summary>
    /// Not loaded by its own key; PopulateFromDictionary derives it from cooldown as
    /// _weaponSpeedMeasure divided by cooldown.
    /// </summary>
    public float speed {get;set;}

    public int digDepth {get;set;}
    public bool unique {get;set;}
    /// <summary>
    /// Loaded from the "method" key rather than a key of its own name; its values are the
    /// _purchased to _overflowFull codes below.
    /// </summary>
    public int addRemoveMethod {get;set;}
    public long transactionID {get;set;}

    /// <summary>
    /// Defaults to one; GetStats shows it only for stackable items.
    /// </summary>
    public int quantity = 1;

    public bool active = true;

    //Other item templates
    public const int _common = 1;
    public const int _valuable= 2;
    public const int _rare = 3;
    public const int _mythical = 4;
    public const int _transcendent = 5;

    /// <summary>
    /// Weight codes read by the weight property; 0 means no weight and drops the weight line from
    /// GetStats.
    /// </summary>
    public const int _noWeight = 0;
    public const int _light = 1; 
    public const int _medium = 2;
    public const int _heavy = 3;

    /// <summary>
    /// Numerator for speed: a cooldown of 1.5 gives a speed of 60 / 1.5 = 40.
    /// </summary>
    public const float _weaponSpeedMeasure = 60;

    /// <summary>
    /// Codes for how an item was added or removed, stored in addRemoveMethod; the numbers jump from
    /// 6 to 10.
    /// </summary>
    public const int _purchased = 1;
    public const int _treasureClaim = 2;
    public const int _questReward = 3;
    public const int _looted = 4;
    public const int _convoAward = 5;
    public const int _traded = 6;
    public const int _systemDestroyed = 10;//placed into the trash vendor
    public const int _sold = 11;
    public const int _consumed = 12;
    public const int _destroyed = 13;
    public const int _overflowFull = 14;

    /// <summary>
    /// Picks a sprite folder from itemTypeID: type 3, weapon, gives the weapons folder, types 1, 2
    /// and 4 to 8 give the gear folder, and other IDs fall to the default.
    /// </summary>
    public static string GetModelDirectory(Item i)
    {
        switch(i.itemTypeID)
        {
            case 1:return "Sprites/Gear/";
            case 2:return "Sprites/Gear/";
            case 3:return "Sprites/Weapons/";
            case 4:return "Sprites/Gear/";
            case 5:return "Sprites/Gear/";
            case 6:return "Sprites/Gear/";
            case 7:return "Sprites/Gear/";
            case 8:return "Sprites/Gear/";
            default:return "Sprites/Gear";
        }
    }

    /// <summary>
    /// The empty setter discards any value assigned to it, so the text always follows itemTypeID;
    /// an unknown ID gives an error marker string instead of throwing.
    /// </summary>
    public string itemType
    {
        get
        {
            switch(itemTypeID)
            {
                case 1:return "Generic";
                case 2:return "Armor";
                case 3:return "Weapon";
                case 4:return "Quest Item";
                case 5:return "Consumable";
                case 6:return "Material";
                case 7:return "Bag";
                case 8:return "Tool";
                default:return "<ERR: ItemType Unknown>"; 
            }
        }  
        set{}
    }

    public string itemSubType
    {
        get
        {
            // ID 1 gives an empty string; IDs 3, 4, 6, 9, 21 and 22 have no case and return the
            // error marker.
            switch(itemSubtypeID)
            {
                case 1:return "";
                case 2:return "Head";
                case 5:return "Chest";
                case 7:return "Hands";
                case 10:return "Legs";
                case 11:return "Feet";
                case 8:return "Trinket";
                case 12:return "Sword";
                case 13:return "Broad Sword";
                case 14:return "Dagger";
                case 15:return "Bow";
                case 16:return "Pistol";
                case 17:return "Rifle";
                case 18:return "Staff";
                case 19:return "Wand";
                case 20:return "Shield";
                case 23:return "Spell Book";
                case 24:return "Map Piece";
                case 25:return "Shovel";
                default:return "<ERR: ItemSubType Unknown>";
            }
        }
        set{}
    }

    public string rarity
    {
        get
        {
            switch(rarityID)
            {
                case 1:return "Common";
                case 2:return "Valuable";
                case 3:return "Rare";
                case 4:return "Mythical";
                case 5: return "Transcendent";
                default:return "<ERR Rarity Unknown>";
            }
        }
        set{}
    }

    public string weight
    {
        get
        {
            // Switches on the weight constants, so changing one of them changes both this text and
            // the check in GetStats.
            switch(weightID)
            {
                case _noWeight:return "None";
                case _light:return "Light";
                case _medium:return "Medium";
                case _heavy:return "Heavy";
                default:return "<ERR Weight Unknown>";
            }
        }
        set{}
    }

    public Item()
    {}

    /// <summary>
    /// Returns every slot number the item may occupy, checking the bag type first and then the
    /// subtype: head 1, chest 2, hands 3, legs 4, feet 5, primary 6, secondary 7, trinkets 8 to 11,
    /// bags 21 to 24.
    /// </summary>
    public int[] EquipsIn()
    {
        if(itemTypeID == (int)Type.bag)
        {
            return new int[]{
                21, 22,
                23, 24
            };
        }

        if(itemSubtypeID == (int)SubType.head)
        {
            return new int[]{
                1
            };
        }

        if(itemSubtypeID == (int)SubType.chest)
        {
            return new int[]{
                2
            };
        }

        if(itemSubtypeID == (int)SubType.hands)
        {
            return new int[]{
                3
            };
        }

        if(itemSubtypeID == (int)SubType.legs)
        {
            return new int[]{
                4
            };
        }

        if(itemSubtypeID == (int)SubType.feet)
        {
            return new int[]{
                5
            };
        }

        if(itemSubtypeID == (int)SubType.trinket)
        {
            return new int[]{
                8, 9,
                10, 11
            };
        }

        if(itemSubtypeID == (int)SubType.sword)
        {
            // Hero.current must be set before this runs for a sword, broadsword, dagger or pistol;
            // when its dual flag is true, the weapon may also go in slot 7, so a sword with
            // canDualSwords gives {6, 7}.
            if(Hero.current.canDualSwords)
            {
                return new int[]{
                    6, 7
                };
            }
            else
            {
                return new int[]{
                6
                };
            }
            
        }

        if(itemSubtypeID == (int)SubType.broadsword)
        {
            if(Hero.current.canDualBroadswords)
            {
                return new int[]{
                    6, 7
                };
            }
            else
            {
                return new int[]{
                6
                };
            }
            
        }

        if(itemSubtypeID == (int)SubType.dagger)
        {
            if(Hero.current.canDualDaggers)
            {
                return new int[]{
                    6, 7
                };
            }
            else
            {
                return new int[]{
                6
                };
            }
        }

        if(itemSubtypeID == (int)SubType.pistol)
        {
            if(Hero.current.canDualPistols)
            {
                return new int[]{
                    6, 7
                };
            }
            else
            {
                return new int[]{
                6
                };
            }
            
        }

        // These subtypes only get slot 6 here, whatever the hero's flags.
        if(itemSubtypeID == (int)SubType.bow ||
        itemSubtypeID == (int)SubType.rifle ||
        itemSubtypeID == (int)SubType.staff ||
        itemSubtypeID == (int)SubType.wand)
        {
            return new int[]{
                6
            };
        }
        
        if(itemSubtypeID == (int)SubType.shield ||
        itemSubtypeID == (int)SubType.spellbook)
        {
            return new int[]{
                7
            };
        }
        // new int[1] is an array holding a single 0; slot 0 has no case in EquipsIn(int), which
        // returns false for it.
        return new int[1];
    }
    /// <summary>
    /// Maps one slot number to its Equips check: slots 8 to 11 share the trinket check, slots 21 to
    /// 24 share the bag check, and any other number returns false. Unlike EquipsIn(), the slot 7
    /// check passes swords, broadswords, daggers and pistols without reading the hero's dual-wield
    /// flags.
    /// </summary>
    public bool EquipsIn(int toSlot)
    {
        switch(toSlot)
        {
            case 1: return EquipsHead();
            case 2: return EquipsChest();
            case 3: return EquipsHands();
            case 4: return EquipsLegs();
            case 5: return EquipsFeet();
            case 6: return EquipsPrimaryWeapon();
            case 7: return EquipsSecondaryWeapon();
            case 8: return EquipsTrinket();
            case 9: return EquipsTrinket();
            case 10: return EquipsTrinket();
            case 11: return EquipsTrinket();
            case 21: return EquipsBag();
            case 22: return EquipsBag();
            case 23: return EquipsBag();
            case 24: return EquipsBag();

            default: return false;
        }
    }
    public bool EquipsHead()
    {
        if(itemSubtypeID == (int)SubType.head)
        {
            return true;
        }
        return false;
    }
    public bool EquipsChest()
    {
        if(itemSubtypeID == (int)SubType.chest)
        {
            return true;
        }
        return false;
    }
    public bool EquipsHands()
    {
        if(itemSubtypeID == (int)SubType.hands)
        {
            return true;
        }
        return false;
    }
    public bool EquipsLegs()
    {
        if(itemSubtypeID == (int)SubType.legs)
        {
            return true;
        }
        return false;
    }
    public bool EquipsFeet()
    {
        if(itemSubtypeID == (int)SubType.feet)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Bow, rifle, staff and wand pass here but not in EquipsSecondaryWeapon.
    /// </summary>
    public bool EquipsPrimaryWeapon()
    {
        if(itemSubtypeID == (int)SubType.sword ||
        itemSubtypeID == (int)SubType.broadsword ||
        itemSubtypeID == (int)SubType.dagger ||
        itemSubtypeID == (int)SubType.bow ||
        itemSubtypeID == (int)SubType.pistol||
        itemSubtypeID == (int)SubType.rifle ||
        itemSubtypeID == (int)SubType.staff ||
        itemSubtypeID == (int)SubType.wand)
        {
            return true;
        }
        return false;
    }
    public bool EquipsSecondaryWeapon()
    {
        // Shield and spellbook pass here but not in EquipsPrimaryWeapon.
        if(itemSubtypeID == (int)SubType.sword ||
        itemSubtypeID == (int)SubType.broadsword ||
        itemSubtypeID == (int)SubType.dagger ||
        itemSubtypeID == (int)SubType.pistol||
        itemSubtypeID == (int)SubType.shield ||
        itemSubtypeID == (int)SubType.spellbook)
        {
            return true;
        }
        return false;
    }
    public bool EquipsTrinket()
    {
        if(itemSubtypeID == (int)SubType.trinket)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tests the type ID rather than the subtype, like the bag branch at the top of EquipsIn().
    /// </summary>
    public bool EquipsBag()
    {
        if(itemTypeID == (int)Type.bag)
        {
            return true;
        }
        return false;
    }
    public bool IsSword()
    {
        if(itemSubtypeID == (int)SubType.sword)
        {
            return true;
        }
        return false;
    }
    public bool IsDagger()
    {
        if(itemSubtypeID == (int)SubType.dagger)
        {
            return true;
        }
        return false;
    }
    public bool IsBroadSword()
    {
        if(itemSubtypeID == (int)SubType.broadsword)
        {
            return true;
        }
        return false;
    }
    public bool IsBowOrGun()
    {
        if(itemSubtypeID == (int)SubType.bow ||
        itemSubtypeID == (int)SubType.pistol||
        itemSubtypeID == (int)SubType.rifle)
        {
            return true;
        }
        return false;
    }
    public bool IsShield()
    {
        if(itemSubtypeID == (int)SubType.shield)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds tooltip text in two columns: each shown line goes to column1 while rowsFilled is
    /// below rows and to column2 after that. Only the lines from quantity through block add to
    /// rowsFilled. For example, with rows 2, a stackable, light item with 5 damage puts Qty and
    /// Light Armor in column1 and Damage 5 in column2. A rows value of 0 or less sends every line
    /// to column2.
    /// </summary>
    public string[] GetStats(int rows)
    {
        string column1 = "";
        string column2 = "";
        int rowsFilled = 0;
        
        // rowsFilled is still 0 here, so these lines go to column1 whenever rows is above 0.
        if(equipable == true)
        {
            if(rowsFilled < rows)
            {
                column1 += "Equipable\n";
                if(EquipsPrimaryWeapon())
                {
                    column1 += "Primary Weapon\n";
                }
                if(EquipsSecondaryWeapon())
                {
                    column1 += "Secondary Weapon\n";
                }
            }
            else
            {
                column2 += "Equipable\n";
                if(EquipsPrimaryWeapon())
                {
                    column2 += "Primary Weapon\n";
                }
                if(EquipsSecondaryWeapon())
                {
                    column2 += "Secondary Weapon\n";
                }
            }
        }
        // Also checked while rowsFilled is 0, and it does not add to the count.
        if(unique == true)
        {
            if(rowsFilled < rows)
            {
                column1 += "Unique\n";
            }
            else
            {
                column2 += "Unique\n";
            }
        }
        if(stackable == true)
        {
            if(rowsFilled < rows)
            {
                column1 += "Qty: " + quantity + "\n";
            }
            else
            {
                column2 += "Qty: " + quantity + "\n";
            }
            rowsFilled ++;
        }
        if(weightID != _noWeight)
        {
            if(rowsFilled < rows)
            {
                column1 += weight + " Armor\n";
            }
            else
            {
                column2 += weight + " Armor\n";
            }
            rowsFilled ++;
        }
        if(damageReduction > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "Damage Reduction +" + (damageReduction*100).ToString() + "%\n";
            }
            else
            {
                column2 += "Damage Reduction +" + (damageReduction*100).ToString() + "%\n";
            }
            rowsFilled ++;
        }
        if(damage > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "Damage " + damage + "\n";
            }
            else
            {
                column2 +=  "Damage " + damage + "\n";
            }
            rowsFilled ++;
        }
        // Shows the value derived from cooldown in PopulateFromDictionary, without rounding.
        if(speed > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "Speed " + speed + "\n";
            }
            else
            {
                column2 += "Speed " + speed + "\n";
            }
            rowsFilled ++;
        }
        if(physicalDamage > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "Phys. Dmg " + "+"+(physicalDamage*100).ToString() + "%\n";
            }
            else
            {
                column2 += "Phys. Dmg " + "+"+(physicalDamage*100).ToString() + "%\n";
            }
            rowsFilled ++;
        }
        if(magicDamage > 0)
        {
            if(rowsFilled < rows)
            {
                column1 +=  "Magic " + "+"+(magicDamage*100).ToString() + "%\n";
            }
            else
            {
                column2 +=  "Magic " + "+"+(magicDamage*100).ToString() + "%\n";
            }
            rowsFilled ++;
        }
        if(hp >  0)
        {
            if(hp > 0)
            {
                if(rowsFilled < rows)
                {
                    column1 += "HP " + "+"+(hp*100).ToString() + "%\n";
                }
                else
                {
                    column2 += "HP " + "+"+(hp*100).ToString() + "%\n";
                }
            }
            else
            {
                if(rowsFilled < rows)
                {
                    column1 += "HP " +(hp*100).ToString() + "%\n";
                }
                else
                {
                    column2 +=  "HP " +(hp*100).ToString() + "%\n";
                }
            }
            rowsFilled ++;
        }
        if(cooldownReduction > 0)
        {
            if(cooldownReduction > 0)
            {
                if(rowsFilled < rows)
                {
                    column1 += "Cooldown Reduction " + "+"+(cooldownReduction*100).ToString() + "%\n";
                }
                else
                {
                    column2 +=  "Cooldown Reduction " + "+"+(cooldownReduction*100).ToString() + "%\n";
                }
            }
            else
            {
                if(rowsFilled < rows)
                {
                    column1 += "Cooldown Reduction " + (cooldownReduction*100).ToString() + "%\n";
                }
                else
                {
                    column2 +=  "Cooldown Reduction " + (cooldownReduction*100).ToString() + "%\n";
                }
            }
            rowsFilled ++;
        }
        if(dodge > 0)
        {
            if(rowsFilled < rows)
            {
                if(dodge > 0)
                {
                    column1 += "Dodge " + "+"+(dodge*100).ToString() + "%\n";
                }
                else
                {
                    column1 += "Dodge " + (dodge*100).ToString() + "%\n";
                }
            }
            else
            {
                if(dodge > 0)
                {
                    column2 +=   "Dodge " + "+"+(dodge*100).ToString() + "%\n";
                }
                else
                {
                    column2 +=  "Dodge " + (dodge*100).ToString() + "%\n";
                }
            }
            rowsFilled ++;
        }
        if(rallyingCry > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "RC Duration " + "+"+(rallyingCry*100).ToString() + "%\n";
            }
            else
            {
                column2 += "RC Duration " + "+"+(rallyingCry*100).ToString() + "%\n";
            }
            rowsFilled ++;
        }
        if(block > 0)
        {
            if(rowsFilled < rows)
            {
                // Block is shown as its raw value, not multiplied by 100.
                column1 +=  "Block " + "+" + block + "\n";
            }
            else
            {
                column2 +=  "Block " + "+" + block + "\n";
            }
            rowsFilled ++;
        }
        // The dig line does not add to rowsFilled, and since it comes last it cannot push any
        // other line into column2.
        if(digDepth > 0)
        {
            if(rowsFilled < rows)
            {
                column1 += "Digs " + digDepth + " m per use\n";
            }
            else
            {
                column2 += "Digs " + digDepth + " m per use\n";
            }
            
        }
        // Index 0 is the first column and index 1 the overflow; either may be an empty string.
        return new string[]{column1, column2};
    }
    
    /// <summary>
    /// Copies each recognised key into its property and ignores unknown keys. Values must be boxed
    /// in exactly the types the casts unbox: whole numbers as long, decimals as double, flags as
    /// bool. A boxed int or float therefore throws InvalidCastException, and a null number throws
    /// NullReferenceException. Keys missing from the dictionary leave the current values in place.
    /// </summary>
    public void PopulateFromDictionary(Dictionary<string, object> attributes)
    {
        foreach(KeyValuePair<string, object> attribute in attributes)
        {
            if(attribute.Key == "slot")
            {
                // Unboxes to long first and then narrows to int; in the default unchecked context,
                // a value beyond the int range wraps around.
                slot = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "transactionID")
            {
                transactionID = (long)attribute.Value;
            }
            else if(attribute.Key == "itemID")
            {
                itemID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "itemTypeID")
            {
                itemTypeID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "itemSubtypeID")
            {
                itemSubtypeID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "name")
            {
                name = (string)attribute.Value;
            }
            else if(attribute.Key == "description")
            {
                description = (string)attribute.Value;
            }
            else if(attribute.Key == "level")
            {
                level = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "damage")
            {
                damage = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "damageReduction")
            {
                damageReduction = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "modelID")
            {
                modelID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "magicDamage")
            {
                magicDamage = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "physicalDamage")
            {
                physicalDamage = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "hp")
            {
                hp = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "cooldownReduction")
            {
                cooldownReduction = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "dodge")
            {
                dodge = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "rallyingCry")
            {
                rallyingCry = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "equipable")
            {
                equipable = (bool)attribute.Value;
            }
            else if(attribute.Key == "rarityID")
            {
                rarityID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "stackable")
            {
                stackable = (bool)attribute.Value;
            }
            else if(attribute.Key == "stackSize")
            {
                stackSize = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "characterBinds")
            {
                characterBinds = (bool)attribute.Value;
            }
            else if(attribute.Key == "accountBinds")
            {
                accountBinds = (bool)attribute.Value;
            }
            else if(attribute.Key == "value")
            {
                value = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "cost")
            {
                cost = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "weightID")
            {
                weightID = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "cooldown")
            {
                cooldown = (float)(double)attribute.Value;
                // speed is set only here, so it follows the loaded cooldown; a zero or negative
                // cooldown gives speed 0 and skips the division.
                if(cooldown > 0)
                {
                    speed = (_weaponSpeedMeasure/cooldown);
                }
                else
                {
                    speed = 0;
                }
            }
            else if(attribute.Key == "digDepth")
            {
                digDepth = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "unique")
            {
                unique = (bool)attribute.Value;
            }
            else if(attribute.Key == "block")
            {
                block = (float)(double)attribute.Value;
            }
            else if(attribute.Key == "quantity")
            {
                quantity = (int)(long)attribute.Value;
            }
            else if(attribute.Key == "characterBound")
            {
                characterBound = (bool)attribute.Value;
            }
            else if(attribute.Key == "accountBound")
            {
                accountBound = (bool)attribute.Value;
            }
            else if(attribute.Key == "method")
            {
                addRemoveMethod = (int)(long)attribute.Value;
            }

        }
    }
}
