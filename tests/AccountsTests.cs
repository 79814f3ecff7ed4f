/*
 * These xUnit tests drive the game client through the Player helper. Player.Type sends text
 * commands such as "set Class.field value", "call Class.Method", "key enter" and "wait 1", and
 * Player.WaitFor returns the screen text once the given text shows up in it. Servers.Web and
 * Servers.NewAccount start the web service and make a fresh account, so each test logs in with its
 * own user. A test then reads static client fields, such as SocketLogin.windsserverport,
 * Account.currentCharacterID and LoginScreenUIScript.resumeZoneID, to check where a flow ended. A
 * scene change shows on screen as a "scene: Name" line.
 */
using System.Collections.Generic;
using Xunit;

public class AccountsTests
{
    /// <summary>
    /// Starts the web service and the player, then fills both login fields in one Type call. The
    /// account's username also serves as its e-mail address, as CreateAnAccount shows.
    /// </summary>
    static void TypeCredentials(UserAccount a, string password)
    {
        Servers.Web();
        Player.Start();
        Player.Type("set LoginScreenUIScript.usernameInput " + a.username, "set LoginScreenUIScript.passwordInput " + password);
    }

    /// <summary>
    /// The trailing newline makes the wait match the whole scene name, so a wait for one scene is
    /// not met by a longer scene name that starts with it.
    /// </summary>
    static void WaitFor(string scene) => Player.WaitFor("scene: " + scene + "\n");

    [Fact]
    public void CreateAnAccount()
    {
        // This existing account's nickname and e-mail are typed first, to trigger the "taken"
        // checks before a valid account is made.
        UserAccount taken = Servers.NewAccount();
        Servers.Web();
        Player.Start();
        Player.Type("call LoginScreenUIScript.CreateAccount");
        WaitFor("CreateAccount");
        Player.Type("set CreateAccountUIScript.nicknameInput " + taken.nickname);
        // "X" marks a nickname that is already used; the later "x" prefix gives a free name, and
        // the status turns to "OK".
        Player.WaitFor("nickNameStatusText: X");

        string email = "new" + taken.nickname + "@example.org";
        Player.Type("set CreateAccountUIScript.fnameInput Ann", "set CreateAccountUIScript.lnameInput Lee",
            "set CreateAccountUIScript.emailInput " + taken.username, "set CreateAccountUIScript.passwordInput secret1",
            "set CreateAccountUIScript.passwordConfirmationInput secret1", "set CreateAccountUIScript.nicknameInput x" + taken.nickname);
        Player.WaitFor("nickNameStatusText: OK");
        Player.Type("call CreateAccountUIScript.Submit");
        // The other fields are valid here, so this failure comes only from reusing the taken
        // account's e-mail.
        Player.WaitFor("errorText: Create account failed: An account with the e-mail address " + taken.username + " already exists.");

        Player.Type("set CreateAccountUIScript.emailInput " + email, "call CreateAccountUIScript.Submit");
        // A successful submit returns to Login with the new e-mail filled in; the returned screen
        // text begins with the scene line.
        Assert.StartsWith("scene: Login\n", Player.WaitFor("usernameInput: " + email));
        // Checks on the server side that the account was stored with the typed password.
        Assert.True(Servers.Accounts.byName[email].Accepts("secret1", false));
    }

    [Fact]
    public void LogIn()
    {
        UserAccount a = Servers.NewAccount();
        TypeCredentials(a, "wrong1");
        Player.Type("call LoginScreenUIScript.Login");
        Player.WaitFor("messageText: Login failed: Invalid e-mail address or password");

        Player.Type("set LoginScreenUIScript.passwordInput secret1", "call LoginScreenUIScript.Login");
        WaitFor("Servers");
    }

    [Fact]
    public void LogInToTheServerLastPlayed()
    {
        UserAccount a = Servers.NewAccount();
        // With a last character recorded, Login skips the server list; compare LogIn, which ends
        // on Servers.
        a.lastCharacterID = 1;
        TypeCredentials(a, "secret1");
        Player.Type("call LoginScreenUIScript.Login");
        // "ServerLogin" signs in to the game server at once and goes on to the character list.
        WaitFor("CharacterSelect");
        // Login must have set the port the client connects to from the game server's data.
        Assert.Equal(Servers.Game.commandPort, SocketLogin.windsserverport);
    }

    [Fact]
    public void QuickResumeWithoutACharacterGoesToServers()
    {
        UserAccount a = Servers.NewAccount();
        TypeCredentials(a, "secret1");
        // Enter on the login screen starts a quick resume; the account has no character, so it
        // falls back to the server list.
        Player.Type("key enter");
        WaitFor("Servers");
    }

    [Fact]
    public void FailedQuickResumeLeavesLoginAPlainLogin()
    {
        UserAccount a = Servers.NewAccount();
        TypeCredentials(a, "wrong1");
        Player.Type("call LoginScreenUIScript.QuickResume");
        Player.WaitFor("Login failed");
        // The character is only added after the failed attempt, so reaching CharacterSelect rather
        // than QuickResume shows that the failed resume did not stay armed for the next Login.
        a.lastCharacterID = 1;
        Player.Type("set LoginScreenUIScript.passwordInput secret1", "call LoginScreenUIScript.Login");
        WaitFor("CharacterSelect");
    }

    [Fact]
    public void QuickResumeEntersTheZoneLastPlayed()
    {
        UserAccount a = Servers.NewAccount();
        // Enters the world with a character of this account and keeps the hero's name, then logs
        // off so that the account has a last character and zone.
        string name = World.Enter(a);
        Player.Type("call UI.LogOff");
        TypeCredentials(a, "secret1");
        Player.Type("key enter");
        WaitFor("QuickResume");
        Assert.Equal(a.lastCharacterID, Account.currentCharacterID);
        Assert.Equal(4, LoginScreenUIScript.resumeZoneID);
        Assert.StartsWith("scene: SmugglersCove\n", Player.WaitFor("heroName: " + name));
    }

    [Fact]
    public void ResetPassword()
    {
        UserAccount a = Servers.NewAccount();
        TypeCredentials(a, "");
        Player.Type("call LoginScreenUIScript.ResetPassword");
        Player.WaitFor("messageText: A password reset e-mail has been sent to " + a.username);
    }

    [Fact]
    public void ServerList()
    {
        UserAccount a = Servers.NewAccount();
        TypeCredentials(a, "secret1");
        Player.Type("call LoginScreenUIScript.Login");
        WaitFor("Servers");
        string screen = Player.WaitFor("statusText: Online");
        Assert.Contains("ServerPanel(Clone)/nameText: Local", screen);
        Assert.Contains("ServerPanel(Clone)/charactersText: 0", screen);
        Assert.Contains("ServerPanel(Clone)/locationText: This machine", screen);
        Assert.Contains("ServerPanel(Clone)/typeText: Normal", screen);
        Assert.Contains("ServerPanel(Clone)/statusText: Online", screen);

        Player.Type("call ServersScreenUIScript.Refresh", "wait 1");
        Player.WaitFor("statusText: Online");
        // After a refresh and a one-second wait, only one "Local" panel is expected, so a refresh
        // must not add a second copy of the panel.
        Assert.Single(Player.Sees.Split('\n'), l => l.EndsWith("nameText: Local"));

        // Zeroing the port first makes the later assertion prove that the panel's Login set it.
        SocketLogin.windsserverport = 0;
        Player.Type("call ServerPanelScript.Login");
        WaitFor("CharacterSelect");
        Assert.Equal(Servers.Game.commandPort, SocketLogin.windsserverport);
    }
}
