/*
 * Checks two pieces of client logic directly, with no world running: round-tripping text through
 * StringCompressor, and building item stat text from a server JSON dictionary.
 */
using System.Collections.Generic;
using MiniJSON;
using Xunit;

public class RulesTests
{
    [Fact]
    public void StringCompressorRoundTripsText()
    {
        // A non-ASCII letter tests the text encoding, and 500 repeated characters make the packed
        // form differ from the input.
        string text = "{\"name\":\"Ånne\",\"zone\":\"Smugglers' Cove\"} " + new string('x', 500);
        string packed = StringCompressor.CompressString(text);
        Assert.NotEqual(text, packed);
        Assert.Equal(text, StringCompressor.DecompressString(packed));
    }

    [Fact]
    public void ItemStatTextComesFromTheServerDictionary()
    {
        var item = new Item();
        item.PopulateFromDictionary((Dictionary<string, object>)Json.Deserialize(
            "{\"name\":\"Cutlass\",\"itemTypeID\":1,\"itemSubtypeID\":1,\"equipable\":true,\"damage\":12,\"cooldown\":2.0,\"physicalDamage\":0.05,\"dodge\":0.1}"));
        // stats[0] holds the base lines and stats[1] the percentage modifiers, so a physicalDamage
        // of 0.05 shows as +5% and a dodge of 0.1 as +10%.
        string[] stats = item.GetStats(2);
        Assert.Equal("Cutlass", item.name);
        Assert.StartsWith("Equipable\n", stats[0]);
        Assert.Contains("Damage 12\n", stats[0]);
        Assert.Contains("Phys. Dmg +5%", stats[1]);
        Assert.Contains("Dodge +10%", stats[1]);
    }
}
