// Stand-in for the game server's items: inventory and equipment, vendors' goods, the bank.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>Slot ranges, as the client's Inhabitant numbers them.</summary>
    const long InventoryStart = 1001, OverflowStart = 2001, BankStart = 3001;

    /// <summary>An item as the client's "fullInventory", "addi", "vinv" and "bbinv" read it; cost is what a vendor asks, twice its value.</summary>
    static Dictionary<string, object> Goods(long itemID, string name, long type, long subtype, long value, string description, long weight = 0, long damage = 0,
        double damageReduction = 0.0, double hp = 0.0, double cooldown = 0.0, bool stackable = false, long quantity = 1) => new Dictionary<string, object>
    {
        ["itemID"] = itemID, ["itemTypeID"] = type, ["itemSubtypeID"] = subtype, ["name"] = name, ["description"] = description, ["level"] = 1L,
        ["damage"] = damage, ["damageReduction"] = damageReduction, ["modelID"] = itemID, ["magicDamage"] = 0.0, ["physicalDamage"] = 0.0, ["hp"] = hp,
        ["cooldownReduction"] = 0.0, ["dodge"] = 0.0, ["rallyingCry"] = 0.0, ["block"] = 0.0, ["equipable"] = type == 2 || type == 3, ["rarityID"] = 1L,
        ["stackable"] = stackable, ["stackSize"] = stackable ? 10L : 1L, ["characterBinds"] = false, ["accountBinds"] = false, ["characterBound"] = false,
        ["accountBound"] = false, ["value"] = value, ["cost"] = value * 2, ["weightID"] = weight, ["quantity"] = quantity, ["cooldown"] = cooldown,
        ["digDepth"] = 0L, ["unique"] = false
    };

    static Dictionary<string, object> LeatherCap => Goods(1, "Leather Cap", 2, 2, 5, "A sailor's cap.", weight: 1, damageReduction: 0.02);
    static Dictionary<string, object> IronHelm => Goods(2, "Iron Helm", 2, 2, 12, "Heavy, but it holds.", weight: 3, damageReduction: 0.05, hp: 0.05);
    static Dictionary<string, object> Cutlass => Goods(3, "Cutlass", 3, 12, 15, "A short curved sword.", damage: 12, cooldown: 1.5);
    static Dictionary<string, object> HealingTonic(long quantity) => Goods(4, "Healing Tonic", 5, 1, 2, "Gives back a quarter of your health.", hp: 0.25, stackable: true, quantity: quantity);
    static Dictionary<string, object> SailorsShirt => Goods(5, "Sailor's Shirt", 2, 5, 5, "Salt-stained linen.", weight: 1, damageReduction: 0.03);

    /// <summary>What each vendor sells, by its NPC id.</summary>
    readonly Dictionary<long, List<Dictionary<string, object>>> vendors = new Dictionary<long, List<Dictionary<string, object>>>();
    long lastTransactionID;

    /// <summary>What a new character carries.</summary>
    static void Outfit(Dictionary<string, object> r)
    {
        var bags = (Dictionary<string, object>)r["fullInventory"];
        long slot = InventoryStart;
        foreach (var item in new[] { LeatherCap, IronHelm, Cutlass, HealingTonic(3) }) Put(bags, slot++, item);
        r["inventoryUsed"] = (long)bags.Count;
    }

    /// <summary>Smugglers' Cove has a merchant and a banker beside where heroes arrive.</summary>
    void PopulateItems()
    {
        long id = npcs.Max(n => n.id);
        npcs.Add(new Npc { id = ++id, zone = StartZone, type = 49, name = "Merchant", x0 = 1.0, y0 = -3.0 });
        vendors[id] = new List<Dictionary<string, object>> { IronHelm, SailorsShirt, HealingTonic(1) };
        npcs.Add(new Npc { id = ++id, zone = StartZone, type = 48, name = "Banker", x0 = 3.0, y0 = -3.0 });
    }

    static void Put(Dictionary<string, object> bags, long slot, Dictionary<string, object> item)
    {
        item["slot"] = slot;
        bags[slot.ToString()] = item;
    }

    /// <summary>Moves an item; one already in the target slot takes the item's old slot.</summary>
    static void Move(Dictionary<string, object> bags, long from, long to)
    {
        var item = (Dictionary<string, object>)bags[from.ToString()];
        bags.Remove(from.ToString());
        if (bags.TryGetValue(to.ToString(), out object other)) Put(bags, from, (Dictionary<string, object>)other);
        Put(bags, to, item);
    }

    /// <summary>The first empty slot of a range, 0 when it is full.</summary>
    static long Free(Dictionary<string, object> bags, long start, long count)
    {
        for (long slot = start; slot < start + count; slot++) if (!bags.ContainsKey(slot.ToString())) return slot;
        return 0;
    }

    /// <summary>The equipment slots an item goes in, as the client's Item.EquipsIn(slot) tells them.</summary>
    static bool Fits(Dictionary<string, object> item, long slot)
    {
        long type = (long)item["itemTypeID"], sub = (long)item["itemSubtypeID"];
        return slot switch
        {
            1 => sub == 2, 2 => sub == 5, 3 => sub == 7, 4 => sub == 10, 5 => sub == 11,
            6 => sub >= 12 && sub <= 19, 7 => sub is 12 or 13 or 14 or 16 or 20 or 23, >= 8 and <= 11 => sub == 8,
            >= 21 and <= 24 => type == 7, _ => false
        };
    }

    static readonly string[] Worn = { "head", "chest", "hands", "legs", "feet", "primary", "secondary" };
    static readonly string[] ItemCommands = { "gvi", "gbbi", "equip", "mti", "mtb", "bi", "boi", "si", "bbi", "di", "ci" };

    public partial class Session
    {
        /// <summary>Answers this part's commands; false for a command that is not its own.</summary>
        bool Items(string command, Dictionary<string, object> c)
        {
            if (!ItemCommands.Contains(command)) return false;
            Dictionary<string, object> reply;
            lock (character) reply = ItemChange(command, c);
            if (reply != null) Send(reply);
            return true;
        }

        /// <summary>Does what the command asks of the hero's items; the reply, a refusal, or null for a command that names no such item.</summary>
        Dictionary<string, object> ItemChange(string command, Dictionary<string, object> c)
        {
            var bags = (Dictionary<string, object>)character["fullInventory"];
            if (!character.ContainsKey("buyBack")) character["buyBack"] = new Dictionary<string, object>();
            var soldItems = (Dictionary<string, object>)character["buyBack"];
            long slot = Long(c, command is "equip" or "mti" or "mtb" ? "fromSlot" : "slot"), to, gold = (long)character["gold"];
            var item = bags.TryGetValue(slot.ToString(), out object o) ? (Dictionary<string, object>)o : null;
            game.vendors.TryGetValue(Long(c, "vendorID"), out var goods);
            switch (command)
            {
                case "gvi": return new Dictionary<string, object> { ["vinv"] = (goods ?? new List<Dictionary<string, object>>()).ToDictionary(g => g["itemID"].ToString(), g => (object)g) };
                case "gbbi": return new Dictionary<string, object> { ["bbinv"] = soldItems };
                case "equip":
                    to = Long(c, "toSlot");
                    if (item == null || !Fits(item, to)) return null;
                    bool swap = bags.TryGetValue(to.ToString(), out object worn);
                    if (swap && slot < InventoryStart && !Fits((Dictionary<string, object>)worn, slot)) return null;
                    Move(bags, slot, to);
                    return Changed("iu", new Dictionary<string, object> { ["f"] = slot, ["t"] = to, ["s"] = swap });
                case "mti":
                case "mtb":
                    bool toBank = command == "mtb";
                    if (item == null || (toBank ? slot >= OverflowStart : slot >= InventoryStart && slot < BankStart)) return null;
                    to = toBank ? Free(bags, BankStart, (long)character["bankSlots"]) : Free(bags, InventoryStart, (long)character["inventorySlots"]);
                    if (to == 0) return Refused(toBank ? "Your bank is full" : "Your inventory is full");
                    Move(bags, slot, to);
                    return Changed("iu", new Dictionary<string, object> { ["f"] = slot, ["t"] = to, ["s"] = false });
                case "bi":
                case "bbi":
                    var bought = command == "bi" ? goods?.FirstOrDefault(g => (long)g["itemID"] == Long(c, "itemID"))
                        : goods != null && soldItems.TryGetValue(Long(c, "transactionID").ToString(), out object sold) ? (Dictionary<string, object>)sold : null;
                    if (bought == null) return null;
                    long price = (long)bought[command == "bi" ? "cost" : "value"];
                    if (gold < price) return Refused("You do not have enough gold");
                    // One more of a kind the bags hold goes on that stack while it has room.
                    if (command == "bi" && bags.Values.Cast<Dictionary<string, object>>().FirstOrDefault(i => (bool)i["stackable"] && (long)i["itemID"] == (long)bought["itemID"]
                        && (long)i["slot"] is >= InventoryStart and < OverflowStart && (long)i["quantity"] < (long)i["stackSize"]) is Dictionary<string, object> stack)
                    {
                        character["gold"] = gold - price;
                        stack["quantity"] = (long)stack["quantity"] + 1;
                        return Changed("uiq", new Dictionary<string, object> { ["slot"] = stack["slot"], ["quantity"] = stack["quantity"] });
                    }
                    to = Free(bags, InventoryStart, (long)character["inventorySlots"]);
                    if (to == 0) return Refused("Your inventory is full");
                    character["gold"] = gold - price;
                    Put(bags, to, new Dictionary<string, object>(bought));
                    if (command == "bbi") { soldItems.Remove(Long(c, "transactionID").ToString()); ((Dictionary<string, object>)bags[to.ToString()]).Remove("transactionID"); }
                    return Changed("addi", new Dictionary<string, object>((Dictionary<string, object>)bags[to.ToString()]) { ["method"] = 1L });
                case "boi":
                    if (item == null || slot < OverflowStart || slot >= BankStart || (long)item["itemID"] != Long(c, "itemID")) return null;
                    price = (long)item["value"] * 5;
                    if (gold < price) return Refused("You do not have enough gold");
                    to = Free(bags, InventoryStart, (long)character["inventorySlots"]);
                    if (to == 0) return Refused("Your inventory is full");
                    character["gold"] = gold - price;
                    Move(bags, slot, to);
                    return Changed("iu", new Dictionary<string, object> { ["f"] = slot, ["t"] = to, ["s"] = false });
                case "si":
                    if (goods == null || item == null || slot < InventoryStart || slot >= OverflowStart) return null;
                    character["gold"] = gold + (long)item["value"];
                    bags.Remove(slot.ToString());
                    long transaction = System.Threading.Interlocked.Increment(ref game.lastTransactionID);
                    soldItems[transaction.ToString()] = new Dictionary<string, object>(item) { ["transactionID"] = transaction };
                    return Changed("di", new Dictionary<string, object> { ["slot"] = slot, ["id"] = item["itemID"], ["method"] = 11L });
                case "di":
                case "ci":
                    if (item == null || (long)item["itemID"] != Long(c, "itemID") || command == "ci" && (long)item["itemTypeID"] != 5) return null;
                    if (command == "ci") character["hp"] = Math.Min((double)character["maxHp"], (double)character["hp"] + (double)character["maxHp"] * (double)item["hp"]);
                    if (command == "ci" && (long)item["quantity"] > 1)
                    {
                        item["quantity"] = (long)item["quantity"] - 1;
                        return Changed("uiq", new Dictionary<string, object> { ["slot"] = slot, ["quantity"] = item["quantity"] });
                    }
                    bags.Remove(slot.ToString());
                    return Changed("di", new Dictionary<string, object> { ["slot"] = slot, ["id"] = item["itemID"], ["method"] = command == "ci" ? 12L : 13L });
            }
            return null;
        }

        /// <summary>The change, with the bags' and bank's counts and the purse; the record keeps what the character list shows of the gear.</summary>
        Dictionary<string, object> Changed(string key, Dictionary<string, object> change)
        {
            var bags = (Dictionary<string, object>)character["fullInventory"];
            long[] slots = bags.Keys.Select(long.Parse).ToArray();
            character["inventoryUsed"] = (long)slots.Count(s => s >= InventoryStart && s < OverflowStart);
            character["bankUsed"] = (long)slots.Count(s => s >= BankStart);
            for (int i = 0; i < Worn.Length; i++)
                if (bags.TryGetValue((i + 1).ToString(), out object worn)) character[Worn[i] + "ModelID"] = ((Dictionary<string, object>)worn)["modelID"];
                else character.Remove(Worn[i] + "ModelID");
            return new Dictionary<string, object>
            {
                [key] = change,
                ["s"] = new Dictionary<string, object> { ["inventoryUsed"] = character["inventoryUsed"], ["bankUsed"] = character["bankUsed"], ["gold"] = character["gold"] }
            };
        }

        static Dictionary<string, object> Refused(string why) => new Dictionary<string, object> { ["m"] = new Dictionary<string, object> { ["t"] = 1L, ["m"] = why } };
    }
}
