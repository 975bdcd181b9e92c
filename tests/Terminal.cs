using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program booted as the start boots it, against a server stand-in of its own on free ports
/// with short rounds, driven through the console screen's commands.
/// </summary>
public sealed class Terminal : IDisposable
{
    public readonly Server Server;
    readonly string prefs = Path.GetTempFileName();

    public Terminal(int bettingSeconds = 6, string version = Program.Version)
    {
        // Slips an earlier test printed are written by the printer stand-in first.
        for (int i = 0; i < 50 && Run("lpstat", "-o").Trim().Length > 0; i++)
        {
            System.Threading.Thread.Sleep(200);
        }
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        Settings settings = Settings.Load(Path.Combine(dir, "server.json"));
        settings.port = 0;
        settings.webPort = 0;
        settings.version = version;
        settings.bettingSeconds = bettingSeconds;
        settings.drawSeconds = 1;
        settings.resultSeconds = 1;
        Server = new Server(settings, Users.Load(Path.Combine(dir, "users.json")));
        Server.Start();
        Environment.SetEnvironmentVariable("WEB_HOST", "127.0.0.1:" + Server.WebPort);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Boot();
    }

    /// <summary>Starts the program (again, as after a restart: PlayerPrefs stay).</summary>
    public void Boot()
    {
        Engine.Reset();
        Program.Boot();
        GameSettings.Instance.port = Server.Port;
        Engine.RunUntil(() => Engine.quit || GameObject.Find("Login") != null || GameObject.Find("UpdatePanel") != null || GameObject.Find("AlertDialog") != null, 10);
    }

    public string Cmd(string line)
    {
        return Engine.Command(line);
    }

    public bool Until(Func<bool> condition, float seconds = 10)
    {
        return Engine.RunUntil(condition, seconds);
    }

    public void Wait(float seconds)
    {
        Engine.RunFor(seconds);
    }

    public static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name + " is not shown");
        Text text = go.GetComponent<Text>();
        return text != null ? text.text : go.GetComponent<InputField>().text;
    }

    public void Login(string user = "agent1", string password = "1234")
    {
        Cmd("type UserName " + user);
        Cmd("type Password " + password);
        Cmd("click LoginButton");
        Assert.True(Until(() => Active("Lobby")), "the lobby did not open");
        Wait(0.1f);
    }

    /// <summary>Opens a game from the lobby and waits for its init.</summary>
    public void Join(string room, string scene)
    {
        Cmd("click " + room);
        Assert.True(Until(() => Active(scene) && Text(scene + "/Balance") != string.Empty), scene + " did not start");
    }

    /// <summary>Waits for a round's betting time with at least that many seconds left.</summary>
    public void WaitBetting(string scene, int seconds = 3)
    {
        Assert.True(Until(() => int.Parse("0" + Text(scene + "/Timer")) >= seconds, 20), "no betting time");
    }

    public void Dispose()
    {
        Aptitude.SFSConnect connect = Aptitude.SFSConnect.Instance;
        if (connect != null)
        {
            connect.OnApplicationQuit();
        }
        Engine.Reset();
        Server.Stop();
        File.Delete(prefs);
    }

    /// <summary>The PDFs the printer stand-in (cups-pdf) writes, newest last.</summary>
    public static string[] Pdfs()
    {
        string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");
        return Directory.Exists(dir) ? new DirectoryInfo(dir).GetFiles("*.pdf").OrderBy(f => f.LastWriteTimeUtc).Select(f => f.FullName).ToArray() : new string[0];
    }

    /// <summary>Waits for count PDFs more than before, and gives their text (pdftotext).</summary>
    public string[] Printed(int before, int count = 1)
    {
        Assert.True(Until(() => Pdfs().Length >= before + count, 20), "nothing printed");
        Wait(1);
        return Pdfs().Skip(before).Select(f => Run("pdftotext", "-layout " + f + " -")).ToArray();
    }

    /// <summary>The Code 128 barcode on a printed PDF's page, decoded.</summary>
    public static string Barcode(string pdf)
    {
        string png = Path.GetTempFileName();
        Run("pdftoppm", "-r 150 -png -singlefile " + pdf + " " + png);
        using (var bitmap = new System.Drawing.Bitmap(png + ".png"))
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = new[] { ZXing.BarcodeFormat.CODE_128 };
            var result = reader.Decode(bitmap);
            return result == null ? null : result.Text;
        }
    }

    static string Run(string file, string args)
    {
        var process = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false });
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
