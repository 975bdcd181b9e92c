// Stand-in for the game's server: the console program (settings, users, the server, console commands on stdin).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>mono GameServer.exe [settings.json]; users.json is read beside the settings file, else beside the exe.</summary>
        public static int Main(string[] args)
        {
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            string settingsPath = args.Length > 0 ? args[0] : Path.Combine(exeDir, "server.json");
            string usersPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settingsPath)), "users.json");
            if (!File.Exists(usersPath))
            {
                usersPath = Path.Combine(exeDir, "users.json");
            }
            var server = new Server(Settings.Load(settingsPath), Users.Load(usersPath));
            server.Start();
            Console.WriteLine("Console: stop ROOM, draw ROOM VALUE [PSV], lag MS, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string reply = server.Command(line);
                if (reply.Length > 0)
                {
                    Console.WriteLine(reply);
                }
                if (line.Trim() == "quit")
                {
                    return 0;
                }
            }
            // No console (stdin closed): keep serving until the process is ended.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
