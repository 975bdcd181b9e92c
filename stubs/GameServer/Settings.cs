// Stand-in for the game's server: its settings, read from server.json (JSON keys = field names).
using System;
using System.IO;

namespace GameServer
{
    public class Settings
    {
        public int port = 9933;         // zone TCP (0 = any free port)
        public int webPort = 8080;      // web API HTTP (0 = any free port)
        public string zone = "GameZone";
        public string version = "1.0";  // getVersion.php "P"
        public int bettingSeconds = 60, drawSeconds = 5, resultSeconds = 10;
        public int pingDelayMs = 0;     // late pong answers (console: lag MS)
        public double commissionPercent = 2.5;
        public int singleBetLimit = 5000, doubleBetLimit = 5000, tripleBetLimit = 5000;
        public string[] rooms = { "TC1", "DC1", "STW1", "STW2", "JJ1", "RT1", "AB1", "SC1", "FC1", "LC12_1" };

        /// <summary>The settings in the file; the defaults above when there is no file.</summary>
        public static Settings Load(string path)
        {
            if (!File.Exists(path))
            {
                Console.WriteLine("No settings file " + path + ": using the defaults");
                return new Settings();
            }
            return LitJson.JsonMapper.ToObject<Settings>(File.ReadAllText(path));
        }
    }
}
