/*
 * End-to-end tests that drive a Terminal with text commands (click, show, type) and check what the
 * client shows when the connection goes wrong: a room stopped on the server, a lagging ping, a
 * stopped server, closing a game, muting, and minimising from a separate process. Each test sets
 * up its fault through the server reached by t.Server, either with Command strings or by stopping
 * it. Each test then asserts on objects and texts found by path, or on the launched process's
 * output. AssertBackAtLoginWithRetry is the shared end state for the fault tests: the login screen
 * with the retry panel and the connection-error alert.
 */
using System;
using System.Diagnostics;
using System.IO;
using Aptitude;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Server stop, lag, lost connection, close game, mute and minimise.</summary>
public class ConnectionTests
{
    /// <summary>
    /// Scene name that the tests join and use as the prefix of every path inside the game.
    /// </summary>
    const string G = "Game90";

    static void AssertBackAtLoginWithRetry(Terminal t)
    {
        // The retry panel can take a while to appear, so this one check gets a limit of 15; the
        // checks after it run only once it is shown.
        Assert.True(t.Until(() => Terminal.Active("RetryPanel"), 15));
        // Login must be visible while both the in-game header and the lobby are gone, so the
        // client left the game and not just the room.
        Assert.True(Terminal.Active("Login"));
        Assert.False(Terminal.Active("Header") || Terminal.Active("Lobby"));
        Assert.Equal(Constants.CONNECTION_ERROR, Terminal.Text("AlertDialog/Msg"));
    }

    [Fact]
    public void ServerStopEndsTheGame()
    {
        using (var t = new Terminal())
        {
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G);
            t.Cmd("click Chip10");
            t.Cmd("click " + G + "/Singles/1");
            // Waiting for the seat's chip text to read 10 shows the bet reached the board before
            // the room is stopped.
            Assert.True(t.Until(() => Terminal.Text(G + "/Singles/1/ChipTxt") == "10"));
            t.Server.Command("stop TC1");
            AssertBackAtLoginWithRetry(t);
            // The stopped room must also clear the UIManager's game reference, and the scene
            // object must go inactive.
            Assert.Null(UIManager.Instance.game);
            Assert.True(t.Until(() => !Terminal.Active(G)));
            // Retry and then the alert's OK must be pressed before Login, which is what a user
            // does to leave the error state.
            t.Cmd("click Retry");
            t.Cmd("click AlertDialog/OK");
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G);
            // After rejoining, a forced draw of 1 must come back as the result text "001" within
            // 20, proving the room runs rounds again.
            t.Server.Command("draw TC1 1");
            t.Cmd("click " + G + "/Singles/1");
            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "001", 20));
        }
    }

    [Fact]
    public void LateOrSlowPingCorrectsTheTimerOrEndsTheGame()
    {
        // Betting lasts 40 here, so the timer keeps running long enough for the lag check.
        using (var t = new Terminal(bettingSeconds: 40))
        {
            // This lag only delays the server's replies, so the client should keep the game and
            // correct its timer.
            t.Server.Command("lag 2000");
            t.Login();
            t.Join("TC1", G);
            int before = 0, after = 0;
            // Each poll shifts the last reading into before and takes a new one into after, so
            // when lagProcessed turns true the two hold the readings around the correction; for
            // example 37 then 35 gives a drop of 2, which must lie between 2 and 3.
            Assert.True(t.Until(() =>
            {
                before = after;
                after = UIManager.Instance.gameTimeR;
                return GameController.Instance.lagProcessed;
            }, 15));
            Assert.InRange(before - after, 2, 3);

            // With the larger lag, the next join must not succeed but end at login with the retry
            // panel.
            t.Server.Command("lag 6000");
            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Logout")));
            t.Cmd("click Logout");
            Assert.True(t.Until(() => Terminal.Active("Login")));
            t.Login();
            t.Join("TC1", G);
            AssertBackAtLoginWithRetry(t);
        }
    }

    [Fact]
    public void LostConnectionAllowsANewLoginLater()
    {
        using (var t = new Terminal())
        {
            t.Login();
            t.Server.Stop();
            AssertBackAtLoginWithRetry(t);

            // A new server on the stopped one's port, with the same users, lets the client's retry
            // reach a server again; finally stops it even if the login fails.
            Settings settings = t.Server.Settings;
            settings.port = t.Server.Port;
            var again = new Server(settings, t.Server.Users);
            again.Start();
            try
            {
                t.Cmd("click Retry");
                t.Cmd("click AlertDialog/OK");
                t.Login();
            }
            finally
            {
                again.Stop();
            }
        }
    }

    [Fact]
    public void CloseGameGoesBackToTheLobby()
    {
        using (var t = new Terminal())
        {
            t.Login();
            t.Join("TC1", G);
            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            // Exit and its confirmation must close the game and return to the lobby with its own
            // header.
            Assert.True(t.Until(() => !Terminal.Active(G) && Terminal.Active("Lobby")));
            Assert.True(Terminal.Active("LobbyHeader"));
            t.Wait(0.1f);
            // Joining the same room again checks that a closed game can be reopened.
            t.Join("TC1", G);
        }
    }

    [Fact]
    public void MuteSwitchesTheSounds()
    {
        using (var t = new Terminal())
        {
            t.Login();
            Header header = UIManager.Instance.header;
            t.Cmd("click Mute");
            Assert.True(AudioManager.Instance.muted);
            // Muting disables every AudioSource found, and the mute button's image switches to the
            // muteOff sprite; unmuting reverses both.
            Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.False(a.enabled));
            Assert.Same(header.muteOff, header.muteButton.GetComponent<Image>().sprite);
            t.Cmd("click Mute");
            Assert.False(AudioManager.Instance.muted);
            Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.enabled));
            Assert.Same(header.muteOn, header.muteButton.GetComponent<Image>().sprite);
        }
    }

    [Fact]
    public void MinimiseReachesUser32()
    {
        using (var t = new Terminal())
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Start.exe runs under mono as its own process with standard input and output
            // redirected, so the test feeds it commands and reads what it prints.
            var info = new ProcessStartInfo("mono", Path.Combine(dir, "Start.exe"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                UseShellExecute = false, WorkingDirectory = Path.GetTempPath(),
            };
            // WEB_HOST points the child process at this test's server web port.
            info.EnvironmentVariables["WEB_HOST"] = "127.0.0.1:" + t.Server.WebPort;
            Process start = Process.Start(info);
            start.StandardInput.WriteLine("wait 3");
            start.StandardInput.WriteLine("click MinimiseApp");
            start.StandardInput.WriteLine("quit");
            // Output is read to the end before WaitForExit, so the child cannot block on a full
            // output pipe while the test waits for it to exit.
            string output = start.StandardOutput.ReadToEnd();
            start.WaitForExit();
            // The click on MinimiseApp must show up as the printed ShowWindow minimise call.
            Assert.Contains("ShowWindow(0x1, 2) minimise", output);
        }
    }
}
