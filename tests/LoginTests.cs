/*
 * Exercises the login and account-creation screens by seeding a PlayerPrefs file, typing command
 * lines through Player, and matching the text that Player.Sees returns. Every test begins with
 * Player.Start, which gives it a fresh prefs file and an empty scene. The quit test is different:
 * it runs the test assembly as a child process and checks the exit code, so ending the program
 * cannot stop the test runner.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class LoginTests
{
    [Fact]
    public void LoginScreenComesUpWithRememberedUser()
    {
        // The callback writes the prefs file before the start screen loads, so the login screen
        // finds a stored username and password.
        Player.Start(file => File.WriteAllText(file, "{\"username\":\"alice@example.org\",\"password\":\"k3y\"}"));
        string screen = Player.Sees;
        Assert.Contains("scene: Login", screen);
        Assert.Contains("versionText: Copyright Jane Doe / Northwind Games Version 0.2 Build 210", screen);
        Assert.Contains("usernameInput: alice@example.org", screen);
        // With both a username and a password stored, the save toggle comes up on. Compare the
        // username-only case below.
        Assert.True(((LoginScreenUIScript)Host.Script("LoginScreenUIScript")).save.isOn);

        // Each "wait N" sets Host.waitFrames, and Player.Type then runs that many frames, so here
        // the panel gets one frame to open.
        Player.Type("call LoginScreenUIScript.ToggleOptions", "wait 1");
        Assert.Contains("optionsPanel/qualityDropdown/Label: Simple", Player.Sees);
        Player.Type("call OptionsPanelUIScript.Close", "wait 1");
        Assert.DoesNotContain("optionsPanel", Player.Sees);
    }

    [Fact]
    public void SaveToggleStaysOffWithOnlyAUsername()
    {
        // Only a username is stored, with no password, so the save toggle should stay off.
        Player.Start(file => File.WriteAllText(file, "{\"username\":\"bob@example.org\"}"));
        Assert.Contains("usernameInput: bob@example.org", Player.Sees);
        Assert.False(((LoginScreenUIScript)Host.Script("LoginScreenUIScript")).save.isOn);
    }

    [Fact]
    public void AccountCreationChecksEachField()
    {
        Player.Start();
        // Forty frames give the scene switch time to finish before the screen is read.
        Player.Type("call LoginScreenUIScript.CreateAccount", "wait 40");
        Assert.Contains("scene: CreateAccount", Player.Sees);

        // "ann@" is an incomplete address and the two passwords differ, so the username and
        // password fields get an X while both name fields pass.
        Player.Type("set CreateAccountUIScript.fnameInput Ann", "set CreateAccountUIScript.lnameInput Lee",
            "set CreateAccountUIScript.emailInput ann@", "set CreateAccountUIScript.passwordInput secret1",
            "set CreateAccountUIScript.passwordConfirmationInput secret2", "wait 1");
        string screen = Player.Sees;
        Assert.Contains("firstNameStatusText: OK", screen);
        Assert.Contains("lastNameStatusText: OK", screen);
        Assert.Contains("usernameStatusText: X", screen);
        Assert.Contains("passwordStatusText: X", screen);

        Player.Type("set CreateAccountUIScript.emailInput ann@example.org", "set CreateAccountUIScript.passwordConfirmationInput secret1", "wait 1");
        screen = Player.Sees;
        Assert.Contains("usernameStatusText: OK", screen);
        Assert.Contains("passwordStatusText: OK", screen);

        Player.Type("call CreateAccountUIScript.Submit", "wait 1");
        Assert.Contains("errorText: Please fix any items with a red X", Player.Sees);

        Player.Type("call CreateAccountUIScript.GoBack", "wait 2");
        Assert.Contains("scene: Login", Player.Sees);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // The child runs the compiled test assembly under dotnet with standard input redirected,
        // so it can be sent the same command lines. Its own temp PLAYERPREFS_FILE keeps it from
        // sharing prefs with this process.
        var start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PLAYERPREFS_FILE"] = System.IO.Path.GetTempFileName();
        using Process game = Process.Start(start);
        game.StandardInput.WriteLine("wait 2");
        game.StandardInput.WriteLine("call LoginScreenUIScript.ExitGame");
        game.StandardInput.Flush();
        // The child gets 20000 ms, or 20 seconds, to exit after ExitGame.
        Assert.True(game.WaitForExit(20000));
        Assert.Equal(0, game.ExitCode);
    }
}
