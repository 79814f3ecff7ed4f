/*
 * End-to-end tests drive the game client through login, the character list, character creation and
 * deletion, and changing server. They type script commands through Player and read back what the
 * client shows as text lines. Most tests begin with LogIn, which makes a fresh account, starts the
 * web service and the client, and waits for the character list. Create and OpenCreator wrap a
 * slot's create button and the creator form. Assertions check both the screen text and the
 * character records the game server stores.
 */
using System;
using System.Linq;
using Xunit;

public class CharactersTests
{
    /// <summary>
    /// The trailing newline makes the whole scene name match, so "Servers" cannot match a longer
    /// scene name that begins the same way.
    /// </summary>
    static void WaitFor(string scene) => Player.WaitFor("scene: " + scene + "\n");

    /// <summary>
    /// Adds the first six hex digits of a new Guid (format "N" has no hyphens), so "Ann" becomes
    /// something like "Ann3f9a1c". Names made by other tests on the same game server therefore do
    /// not show up as taken.
    /// </summary>
    static string NewName(string first) => first + Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>Logs in to the accounts service, picks the game server from the list, and waits for the character list.</summary>
    static UserAccount LogIn()
    {
        UserAccount a = Servers.NewAccount();
        Servers.Web();
        Player.Start();
        Player.Type("set LoginScreenUIScript.usernameInput " + a.username, "set LoginScreenUIScript.passwordInput secret1", "call LoginScreenUIScript.Login");
        // The game server login is only sent once the accounts login has reported Online.
        Player.WaitFor("statusText: Online");
        Player.Type("call ServerPanelScript.Login");
        WaitFor("CharacterSelect");
        // Waiting for the server line as well means the list has been filled in before the caller
        // reads the screen.
        Player.WaitFor("Current Server: localhost");
        return a;
    }

    static CharacterSlotScript Slot(int number)
    {
        var select = (CharacterSelectScreenUIScript)Host.Script("CharacterSelectScreenUIScript");
        // Slot numbers are 1-based; any number outside 1 to 4 throws IndexOutOfRangeException.
        return new[] { select.slot1, select.slot2, select.slot3, select.slot4 }[number - 1];
    }

    /// <summary>Clicks that slot's Create Character button and opens the character creator.</summary>
    static void OpenCreator(int slot)
    {
        Player.Type("call slot" + slot + "/CharacterSlotScript.SelectCreate");
        WaitFor("CreateCharacter");
        // The profile text shows that the creator form is ready to take input.
        Player.WaitFor("a budding master of");
    }

    /// <summary>
    /// The choices are raw commands typed before the name, such as race and sex toggles. Creation
    /// counts as done when that slot's description on the select screen begins with the name.
    /// </summary>
    static void Create(int slot, string name, params string[] choices)
    {
        OpenCreator(slot);
        Player.Type(choices);
        Player.Type("set CreateCharacterUIScript.nameInput " + name, "call CreateCharacterUIScript.Submit");
        Player.WaitFor("slot" + slot + "/description: " + name);
    }

    [Fact]
    public void ServerLoginGoesToCharacterSelect()
    {
        LogIn();
        string screen = Player.Sees;
        // A fresh account has all four slots empty.
        Assert.Equal(4, screen.Split('\n').Count(l => l.EndsWith("description: Slot Available")));
        Assert.Contains("Canvas/slot1/buttonText: Create Character", screen);
        Assert.Contains("Canvas/deleteButtonText: Delete a Character", screen);
    }

    [Fact]
    public void RefusedServerLoginGoesToServersWithTheServersError()
    {
        UserAccount a = Servers.NewAccount();
        Servers.Web();
        Player.Start();
        Player.Type("set LoginScreenUIScript.usernameInput " + a.username, "set LoginScreenUIScript.passwordInput secret1", "call LoginScreenUIScript.Login");
        Player.WaitFor("statusText: Online");
        // The password is changed only after the accounts login, so only the game server login is
        // refused.
        a.password = "changed1";
        Player.Type("call ServerPanelScript.Login");
        WaitFor("ServerLogin");
        // The error must be shown on the Servers scene, after the client has passed through
        // ServerLogin.
        Assert.StartsWith("scene: Servers\n", Player.WaitFor("errorText: Invalid e-mail address or password"));
    }

    [Fact]
    public void CharacterListShowsEachSlot()
    {
        LogIn();
        string ann = NewName("Ann"), bea = NewName("Bea");
        Create(1, ann, "set CreateCharacterUIScript.adariToggle true", "set CreateCharacterUIScript.maleToggle true");
        Create(2, bea, "set CreateCharacterUIScript.jemaniToggle true", "set CreateCharacterUIScript.femaleToggle true");
        string screen = Player.Sees;
        Assert.Contains("Canvas/serverName: Current Server: localhost", screen);
        Assert.Contains("Canvas/slot1/description: " + ann + " | Level 1 | Adari Male | Smugglers' Cove", screen);
        Assert.Contains("Canvas/slot1/buttonText: Select", screen);
        Assert.Contains("Canvas/slot2/description: " + bea + " | Level 1 | Jemani Female | Smugglers' Cove", screen);
        Assert.Contains("Canvas/slot3/description: Slot Available", screen);
        Assert.Contains("Canvas/slot4/buttonText: Create Character", screen);
    }

    [Fact]
    public void CreateACharacter()
    {
        LogIn();
        string taken = NewName("Tia"), cid = NewName("Cid");
        Create(1, taken);
        OpenCreator(2);
        Player.Type("set CreateCharacterUIScript.nameInput " + taken);
        // The name status updates as soon as the name is typed, before Submit.
        Assert.Contains("nameStatusText: Taken", Player.Sees);
        Player.Type("call CreateCharacterUIScript.Submit");
        Assert.Contains("errorText: " + taken + " is taken, you must choose a different name. Sorry.", Player.Sees);
        Player.Type("set CreateCharacterUIScript.nameInput ");
        Assert.Contains("nameStatusText: Blank", Player.Sees);

        Player.Type("set CreateCharacterUIScript.nameInput " + cid, "set CreateCharacterUIScript.santoThomaniToggle true",
            "set CreateCharacterUIScript.fireToggle true", "set CreateCharacterUIScript.femaleToggle true", "call CreateCharacterUIScript.HairStyleRight");
        string screen = Player.Sees;
        Assert.Contains("nameStatusText: OK", screen);
        Assert.Contains("profileText: " + cid + ", a budding master of fire magic hailing from the mighty Empire of Santo Thomani.", screen);
        // Substring(22) skips the 22 characters of "Canvas/hairStyleText: ", leaving the style
        // number that HairStyleRight chose.
        long hairStyle = long.Parse(screen.Split('\n').Single(l => l.StartsWith("Canvas/hairStyleText: ")).Substring(22));

        Player.Type("call CreateCharacterUIScript.Submit");
        Player.WaitFor("Canvas/slot2/description: " + cid + " | Level 1 | Santo Thomani Female | Smugglers' Cove");
        var record = Servers.Game.characters.Values.Single(c => (string)c["inhabitantName"] == cid);
        // The stored record must match the race, sex, skill and hair style picked on the form.
        Assert.Equal((3L, "f", "fire", hairStyle), ((long)record["raceId"], (string)record["sex"], (string)record["skill"], (long)record["hairStyleID"]));
    }

    [Fact]
    public void DeleteACharacter()
    {
        LogIn();
        string ann = NewName("Ann"), bob = NewName("Bob");
        Create(1, ann, "set CreateCharacterUIScript.femaleToggle true");
        Create(2, bob, "set CreateCharacterUIScript.maleToggle true");
        // ChangeMode switches the select screen into delete mode, in which the slot buttons read
        // Delete.
        Player.Type("call CharacterSelectScreenUIScript.ChangeMode");
        Assert.Contains("Canvas/deleteButtonText: Cancel Delete", Player.Sees);
        Assert.Contains("Canvas/slot2/buttonText: Delete", Player.Sees);

        // Deleting the first character moves the one after it up to slot 1 and ends delete mode.
        Player.Type("call CharacterSlotScript.SelectCreate");
        string screen = Player.Sees;
        Assert.Contains("Canvas/slot1/description: " + bob + " | Level 1", screen);
        Assert.Contains("Canvas/slot2/description: Slot Available", screen);
        Assert.Contains("Canvas/slot2/buttonText: Create Character", screen);
        Assert.Contains("Canvas/deleteButtonText: Delete a Character", screen);
        Assert.DoesNotContain(ann, screen);
        Assert.DoesNotContain(Servers.Game.characters.Values, c => (string)c["inhabitantName"] == ann);
        // Neither preview keeps what the deleted character wore.
        Assert.Equal("0Controller", Slot(1).chestAnimator.runtimeAnimatorController.name);
        Assert.Equal("BlankController", Slot(2).bodyAnimator.runtimeAnimatorController.name);
    }

    [Fact]
    public void ChangeServerLogsOutAndGoesToServers()
    {
        LogIn();
        // The stream is taken before changing server, so it can still be read after the client
        // logs out.
        var channel = Communicator.current.secureClient.GetStream();
        Player.Type("call CharacterSelectScreenUIScript.ChangeServer");
        WaitFor("Servers");
        Player.WaitFor("statusText: Online");
        // The server ends the session on logout and closes the channel.
        channel.ReadTimeout = 5000;
        // Read returning 0 means the peer closed the connection. The timeout makes a channel that
        // stays open fail with an IOException instead of hanging the test.
        Assert.Equal(0, channel.Read(new byte[1], 0, 1));
    }
}
