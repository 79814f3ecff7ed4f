using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The hero's items, the merchant's store and the banker's bank, clicked as the player clicks them.</summary>
public class ItemsTests
{
    /// <summary>The row that lists that item in an open panel (in that one, if named).</summary>
    static ItemEntryUIScript Row(string item, UnityEngine.GameObject panel = null) => Object.FindObjectsOfType<ItemEntryUIScript>()
        .First(r => r.item.name == item && (panel == null || r.transform.IsChildOf(panel.transform)));

    static void Click(Button button) => button.OnPointerClick(null);

    /// <summary>Runs frames at about real pace until the player no longer sees that text.</summary>
    static void Gone(string text)
    {
        Player.Until(() => !Player.Sees.Contains(text), 1500);
        Assert.DoesNotContain(text, Player.Sees);
    }

    static Dictionary<string, object> Bags(UserAccount a) => (Dictionary<string, object>)Servers.Game.characters[a.lastCharacterID]["fullInventory"];

    static string Held(UserAccount a, long slot) => Bags(a).TryGetValue(slot.ToString(), out object item) ? (string)((Dictionary<string, object>)item)["name"] : null;

    [Fact]
    public void InventoryAndEquipment()
    {
        UserAccount a = Servers.NewAccount();
        World.Enter(a);
        Player.Type("call UI.ToggleInventoryPanel", "call UI.ToggleCharacterPanel", "wait 2");
        Assert.Contains("inventoryPanel/scrollContent/intemPanel(Clone)/infoText: Sword | Common | Level 1", Player.Sees);
        Assert.Contains("inventoryPanel/usageText: Using |  4 / 20 | Slots", Player.Sees);

        // A row's own Equip button.
        Click(Row("Leather Cap").actionButton);
        Gone("scrollContent/intemPanel(Clone)/nameText: Leather Cap");
        Player.Type("call CharacterScreenUIScript.Action 1");
        Assert.Contains("characterPanel/itemNameText: Leather Cap", Player.Sees);
        Assert.Equal("Leather Cap", Held(a, 1));

        // The detail pane's Equip swaps the worn helm back into the bags; its tooltip gives the HP bonus its sign.
        Click(Row("Iron Helm").infoButton);
        Assert.Contains("inventoryPanel/statsText1: Equipable | Heavy Armor | Damage Reduction +5% | HP +5% | ", Player.Sees);
        Click(InventoryPanelScript.current.actionButton);
        Player.WaitFor("characterPanel/itemNameText: Iron Helm");
        Player.WaitFor("scrollContent/intemPanel(Clone)/nameText: Leather Cap");
        Assert.Equal("Iron Helm", Held(a, 1));

        // Moving the helm off the character and destroying the cap update both panels.
        Click(CharacterScreenUIScript.current.itemRemoveButton);
        Player.WaitFor("scrollContent/intemPanel(Clone)/nameText: Iron Helm");
        Gone("characterPanel/itemNameText: Iron Helm");
        Click(Row("Leather Cap").infoButton);
        Click(InventoryPanelScript.current.destroyButton);
        Gone("nameText: Leather Cap");
        Assert.DoesNotContain(Bags(a).Values, i => (string)((Dictionary<string, object>)i)["name"] == "Leather Cap");

        // The item chooser fills the empty weapon slot; a tonic is drunk.
        Player.Type("call CharacterScreenUIScript.Action 6");
        Player.WaitFor("itemChooser/scrollContent/intemPanel(Clone)/nameText: Cutlass");
        Click(Row("Cutlass", UI.current.itemChooser).actionButton);
        Gone("nameText: Cutlass");
        Player.Type("call CharacterScreenUIScript.Action 6");
        Assert.Contains("characterPanel/itemNameText: Cutlass", Player.Sees);
        Click(Row("Healing Tonic").actionButton);
        Player.WaitFor("nameText: Healing Tonic - 2");

        // The Trade button's handler refuses by itself.
        InventoryPanelScript.current.Trade(Row("Iron Helm").item);
        Player.WaitFor("alertText: Trade not yet implemented");
    }

    [Fact]
    public void VendorStore()
    {
        UserAccount a = Servers.NewAccount();
        World.Enter(a);
        Player.WaitFor("Merchant");
        Player.Type("call VendorScript.OpenStore");
        Player.WaitFor("storePanel/scrollContent/intemPanel(Clone)/vendorText: Cost: 24 gold");
        Player.WaitFor("storePanel/currencyText: Gold: 0 | SD: 0");

        // Selling gives the value and takes the item; the buy-back list offers it back, whole, at that price.
        Player.Type("call StoreUISCript.EnterSellMode", "wait 2");
        Click(Row("Cutlass").infoButton);
        Assert.Contains("storePanel/sellBuyAmount: 15", Player.Sees);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("currencyText: Gold: 15 |");
        Click(Row("Healing Tonic").infoButton);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("currencyText: Gold: 17 |");
        Assert.Null(Held(a, 1003));
        Player.Type("call StoreUISCript.EnterBuyBackMode");
        Player.WaitFor("intemPanel(Clone)/vendorText: Buy Back Cost: 2 gold");
        Click(Row("Healing Tonic").infoButton);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("currencyText: Gold: 15 |");
        Gone("nameText: Healing Tonic");
        Player.Type("call StoreUISCript.EnterSellMode", "wait 2");
        Assert.Contains("nameText: Healing Tonic - 3", Player.Sees);

        // Buying takes the gold and adds the item, one more tonic to the stack; what costs more than the purse is refused.
        Player.Type("call StoreUISCript.EnterBuyMode", "wait 2");
        Click(Row("Healing Tonic").infoButton);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("currencyText: Gold: 11 |");
        Click(Row("Sailor's Shirt").infoButton);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("currencyText: Gold: 1 |");
        Assert.Equal("Sailor's Shirt", Held(a, 1004));
        Click(Row("Iron Helm").infoButton);
        Click(StoreUISCript.current.actionButton);
        Player.WaitFor("alertText: You do not have enough gold");
        Player.Type("call StoreUISCript.EnterSellMode", "wait 2");
        Assert.Contains("nameText: Healing Tonic - 4", Player.Sees);
    }

    [Fact]
    public void Bank()
    {
        UserAccount a = Servers.NewAccount();
        World.Enter(a);
        Player.WaitFor("Banker");
        Player.Type("call BankTellerScript.OpenBank");
        Player.WaitFor("bankPanel/inventoryScrollContent/intemPanel(Clone)/nameText: Cutlass");
        Player.WaitFor("bankPanel/bankUsageText: Bank Using 0 / 20 Slots");

        Click(Row("Cutlass").actionButton);
        Player.WaitFor("bankPanel/bankScrollContent/intemPanel(Clone)/nameText: Cutlass");
        Player.WaitFor("bankUsageText: Bank Using 1 / 20 Slots");
        Assert.Contains("inventoryUsageText: Inventory Using 3 / 20 Slots", Player.Sees);
        Assert.Equal("Cutlass", Held(a, 3001));

        Click(Row("Cutlass").actionButton);
        Player.WaitFor("bankPanel/inventoryScrollContent/intemPanel(Clone)/nameText: Cutlass");
        Player.WaitFor("bankUsageText: Bank Using 0 / 20 Slots");
        Assert.Equal("Cutlass", Held(a, 1003));

        // The Trade button's handler refuses by itself.
        BankPanelUIScript.current.Trade(Row("Cutlass").item);
        Player.WaitFor("alertText: Trade not yet implemented");
    }
}
