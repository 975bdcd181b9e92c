/*
 * Tests that drive the booted client through the `Terminal` helper, which starts a fresh local
 * game server and boots the program for each test. The helper is disposed at the end of each
 * `using` block, so the next test starts with a new server, new user data and an empty prefs file.
 * Every check looks up UI objects by name, using `Terminal.Active` for visibility and
 * `Terminal.Text` for label or input text. Together the tests cover the version check at start, a
 * failed connection, login outcomes, remember-me across a restart, sign-up, password change, and
 * logout, exit and quit.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Start, log in and out, sign-up, password change and exit.</summary>
public class LoginTests
{
    [Fact]
    public void StartChecksTheServerVersion()
    {
        // With the default version the server matches the client, so boot stops at the login
        // screen.
        using (var t = new Terminal())
        {
            Assert.True(Terminal.Active("Login"));
        }
        // A server reporting version 2.0 makes the client open the update panel instead of the
        // login form.
        using (var t = new Terminal(version: "2.0"))
        {
            Assert.True(Terminal.Active("UpdatePanel"));
            Assert.Contains("upgrade", Terminal.Text("UpdatePanel/Msg"));
            Assert.False(Terminal.Active("Login"));
        }
    }

    [Fact]
    public void StartWithoutServerShowsTheError()
    {
        using (var t = new Terminal())
        {
            // Port 1 on localhost is expected to refuse connections. The constructor has already
            // booted with the real host, so the new value only takes effect on the explicit `Boot`
            // that follows.
            Environment.SetEnvironmentVariable("WEB_HOST", "127.0.0.1:1");
            t.Boot();
            Assert.Equal("Error Connecting to server", Terminal.Text("AlertDialog/Msg"));
            Assert.False(Terminal.Active("Login"));
        }
    }

    [Fact]
    public void LoginShowsTheAssignedGamesAndBalance()
    {
        using (var t = new Terminal())
        {
            // The password abcd is what the server's user data must hold for agent2. The expected
            // balance uses the "F" format with the current culture, so it matches however the
            // client formats money on that machine.
            t.Login("agent2", "abcd");
            Assert.True(Terminal.Active("TC1") && Terminal.Active("DC1"));
            Assert.False(Terminal.Active("STW1") || Terminal.Active("RT1"));
            Assert.False(Terminal.Active("Login"));
            Assert.Equal("agent2", Terminal.Text("UserNameTxt"));
            Assert.Equal(10000.ToString("F"), Terminal.Text("BalanceTxt"));
        }
    }

    [Fact]
    public void LoginRefusesAWrongPasswordAndEmptyFields()
    {
        using (var t = new Terminal())
        {
            // The password field is left empty, so the first alert is about the missing password
            // rather than a server refusal.
            t.Cmd("type UserName agent1");
            t.Cmd("click LoginButton");
            Assert.True(Terminal.Active("AlertDialog"));
            Assert.Contains("password", Terminal.Text("AlertDialog/Msg"));
            // The alert has to be dismissed before typing again, so later input reaches the login
            // form.
            t.Cmd("click AlertDialog/OK");

            t.Cmd("type Password wrong");
            // Return submits the form just like the button. The server's refusal arrives
            // asynchronously, hence the wait with `Until`.
            t.Cmd("key Return");
            Assert.True(t.Until(() => Terminal.Active("AlertDialog")));
            Assert.Equal("Invalid username or password", Terminal.Text("AlertDialog/Msg"));
            Assert.True(Terminal.Active("Login"));
            Assert.False(Terminal.Active("Lobby"));
        }
    }

    [Fact]
    public void RememberMeKeepsTheLoginAfterARestart()
    {
        using (var t = new Terminal())
        {
            // The server copy of agent1's password is changed before login, so the remembered
            // credentials must reproduce a comma exactly.
            t.Server.Users[0].password = "12,34";
            t.Cmd("click RememberMe");
            t.Login("agent1", "12,34");
            // `Boot` restarts the program but keeps the PlayerPrefs file, just as a real restart
            // would.
            t.Boot();
            Assert.Equal("agent1", Terminal.Text("UserName"));
            Assert.Equal("12,34", Terminal.Text("Password"));
            Assert.Contains("toggle=on", t.Cmd("show RememberMe"));
            // The prefs file named by UNITY_PLAYERPREFS must not contain the password as plain
            // text.
            Assert.DoesNotContain("12,34", File.ReadAllText(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")));

            // A second click turns remember-me off. After the next login and restart the username
            // field comes back empty.
            t.Cmd("click RememberMe");
            t.Login("agent1", "12,34");
            t.Boot();
            Assert.Equal(string.Empty, Terminal.Text("UserName"));
        }
    }

    [Fact]
    public void SignUpOpensItsPanel()
    {
        using (var t = new Terminal())
        {
            Assert.False(Terminal.Active("SignupPanel"));
            t.Cmd("click SignUp");
            Assert.True(Terminal.Active("SignupPanel"));
        }
    }

    [Fact]
    public void PasswordChangeChecksTheFieldsAndTheServer()
    {
        using (var t = new Terminal())
        {
            // `Login` with no arguments uses agent1 / 1234 and waits until the lobby is shown.
            t.Login();
            t.Cmd("click Key");
            // Gives the password dialog a tenth of a second to open before its Change button is
            // clicked.
            t.Wait(0.1f);
            t.Cmd("click Change");
            // Empty fields are caught by the client itself and reported in the dialog's ErrorMsg
            // label, not in an alert.
            Assert.Equal(Constants.PASSWORD_CHANGED_EMPTY, Terminal.Text("ErrorMsg"));

            t.Cmd("type CurPassword 1234");
            t.Cmd("type NewPassword 5678");
            t.Cmd("type ConfirmPassword 5679");
            t.Cmd("click Change");
            // The current password is right but the confirmation 5679 differs from 5678, so the
            // client stops again before asking the server.
            Assert.Equal(Constants.PASSWORD_CHANGED_CONF_INVALID, Terminal.Text("ErrorMsg"));

            // A wrong current password passes the local checks, and the server's refusal comes
            // back as an alert.
            t.Cmd("type CurPassword 0000");
            t.Cmd("type ConfirmPassword 5678");
            t.Cmd("click Change");
            Assert.True(t.Until(() => Terminal.Active("AlertDialog")));
            Assert.Equal(Constants.PASSWORD_CHANGED_INVALID, Terminal.Text("AlertDialog/Msg"));
            t.Cmd("click AlertDialog/OK");

            // NewPassword and ConfirmPassword still hold 5678 from earlier, so only the current
            // password needs correcting.
            t.Cmd("type CurPassword 1234");
            t.Cmd("click Change");
            Assert.True(t.Until(() => Terminal.Active("AlertDialog")));
            Assert.Equal(Constants.PASSWORD_CHANGED_MSG, Terminal.Text("AlertDialog/Msg"));
            Assert.False(Terminal.Active("PasswordDialog"));
            t.Cmd("click AlertDialog/OK");

            // After logout the old password 1234 must be refused and the new one 5678 accepted.
            // The server keeps the change only for this test's own server.
            t.Cmd("click Logout");
            Assert.True(t.Until(() => Terminal.Active("Login")));
            t.Cmd("type Password 1234");
            t.Cmd("click LoginButton");
            Assert.True(t.Until(() => Terminal.Active("AlertDialog")));
            t.Cmd("click AlertDialog/OK");
            t.Login("agent1", "5678");
        }
    }

    [Fact]
    public void LogoutAndExitGoBackToTheLogin()
    {
        using (var t = new Terminal())
        {
            // Logout must hide both the lobby and its header, not just bring the login form back.
            t.Login();
            t.Cmd("click Logout");
            Assert.True(t.Until(() => Terminal.Active("Login")));
            Assert.False(Terminal.Active("Lobby") || Terminal.Active("Header"));

            t.Login();
            // The lobby shown again opens a game once.
            t.Join("TC1", "Game90");
            t.Wait(1);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Game>());
            // Exit inside a game asks for confirmation, then returns to the lobby with Game90
            // gone.
            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Lobby") && !Terminal.Active("Game90")));
            // Exit in the lobby, once confirmed, goes back to the login form.
            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Login")));

            // CloseApp with a confirmation sets `Engine.quit`, which the test waits for.
            t.Cmd("click CloseApp");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Engine.quit));
        }
    }
}
