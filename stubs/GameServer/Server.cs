// Stand-in for the game's server: the SmartFox zone (connections, login, rooms, zone-level commands) and the console commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Server
    {
        public readonly object Sync = new object();
        public Settings Settings;
        public List<User> Users;
        public Dictionary<string, GameRoom> Rooms = new Dictionary<string, GameRoom>();

        readonly List<Session> sessions = new List<Session>();
        TcpListener listener;
        Http http;
        bool stopped;

        public Server(Settings settings, List<User> users)
        {
            Settings = settings;
            Users = users;
        }

        public int Port { get; private set; }
        public int WebPort { get { return http == null ? 0 : http.Port; } }

        /// <summary>Opens the zone and the web API on 127.0.0.1 and starts every room.</summary>
        public void Start()
        {
            lock (Sync)
            {
                for (int i = 0; i < Settings.rooms.Length; i++)
                {
                    Rooms[Settings.rooms[i]] = new GameRoom(this, Settings.rooms[i], i + 1);
                }
                listener = new TcpListener(IPAddress.Loopback, Settings.port);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                http = new Http(this);
                http.Start(Settings.webPort);
                foreach (GameRoom room in Rooms.Values)
                {
                    room.Start();
                }
            }
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept" }.Start();
            Console.WriteLine("Zone " + Settings.zone + " on 127.0.0.1:" + Port + ", web API on 127.0.0.1:" + WebPort);
        }

        public void Stop()
        {
            Session[] open;
            lock (Sync)
            {
                if (stopped)
                {
                    return;
                }
                stopped = true;
                listener.Stop();
                http.Stop();
                foreach (GameRoom room in Rooms.Values)
                {
                    room.Stop();
                }
                open = sessions.ToArray();
                foreach (Session s in open)
                {
                    s.Close();
                }
            }
            foreach (Session s in open)
            {
                s.WaitClosed(1000);
            }
            Console.WriteLine("Server stopped");
        }

        /// <summary>A console line: "stop ROOM", "draw ROOM VALUE [PSV]", "lag MS", "quit". Returns the reply.</summary>
        public string Command(string line)
        {
            string[] words = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            GameRoom room = null;
            if ((words[0] == "stop" || words[0] == "draw") && (words.Length < 2 || !Rooms.TryGetValue(words[1], out room)))
            {
                return "no such room: " + (words.Length < 2 ? "" : words[1]);
            }
            int number;
            switch (words[0])
            {
                case "stop":
                    lock (Sync)
                    {
                        Session[] members = sessions.Where(s => s.Room == room).ToArray();
                        foreach (Session s in members)
                        {
                            s.Send("stop", new SFSObject());
                            LeaveRoom(s, false);
                        }
                        return "stop sent to " + members.Length + " player(s) of " + room.Name;
                    }
                case "draw":
                    if (words.Length < 3)
                    {
                        return "usage: draw ROOM VALUE [PSV]";
                    }
                    int psv = 1;
                    if (words.Length > 3 && !int.TryParse(words[3], out psv))
                    {
                        return "usage: draw ROOM VALUE [PSV]";
                    }
                    lock (Sync)
                    {
                        room.Draw(words[2], psv);
                    }
                    return "next draw of " + room.Name + ": " + words[2] + (psv > 1 ? " x" + psv : "");
                case "lag":
                    if (words.Length < 2 || !int.TryParse(words[1], out number))
                    {
                        return "usage: lag MS";
                    }
                    Settings.pingDelayMs = number;
                    return "pong delay " + number + " ms";
                case "quit":
                    Stop();
                    return "bye";
                default:
                    return "commands: stop ROOM, draw ROOM VALUE [PSV], lag MS, quit";
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                var session = new Session(this, client);
                lock (Sync)
                {
                    if (stopped)
                    {
                        client.Close();
                        return;
                    }
                    sessions.Add(session);
                }
                Console.WriteLine("connect " + session.Name + " from " + client.Client.RemoteEndPoint);
                session.Start();
            }
        }

        internal void Closed(Session session)
        {
            lock (Sync)
            {
                LeaveRoom(session, false);
                sessions.Remove(session);
            }
            Console.WriteLine("disconnect " + session.Name);
        }

        /// <summary>One message from a client (see Sfs2X.Util.Frames for the actions).</summary>
        internal void Receive(Session session, string action, SFSObject p)
        {
            try
            {
                lock (Sync)
                {
                    switch (action)
                    {
                        case "ping": Pong(session, p.GetLong("t")); break;
                        case "login": Login(session, p.GetUtfString("user"), p.GetUtfString("password"), p.GetUtfString("zone")); break;
                        case "logout": Logout(session); break;
                        case "join": Join(session, p.GetUtfString("room")); break;
                        case "ext": Extension(session, p.GetUtfString("cmd"), (SFSObject)p.GetSFSObject("params")); break;
                        default: Console.WriteLine("unknown message " + action + " from " + session.Name); break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error in " + action + " from " + session.Name + ": " + e);
            }
        }

        void Pong(Session session, long t)
        {
            var p = new SFSObject();
            p.PutLong("t", t);
            // The console's lag command sets this delay to fake network latency; SmartFoxServer
            // itself answers a ping at once.
            int delay = Settings.pingDelayMs;
            if (delay <= 0)
            {
                session.SendMessage("pong", p);
            }
            else
            {
                Task.Delay(delay).ContinueWith(_ => session.SendMessage("pong", p));
            }
        }

        void Login(Session session, string name, string password, string zone)
        {
            User user = Users.FirstOrDefault(u => u.name == name);
            string error = null;
            if (zone != Settings.zone)
            {
                error = "Zone " + zone + " does not exist";
            }
            else if (user == null || user.password != password)
            {
                error = "Invalid username or password";
            }
            if (error != null)
            {
                Console.WriteLine("login refused " + session.Name + " as " + name + ": " + error);
                var e = new SFSObject();
                e.PutUtfString("message", error);
                session.SendMessage("loginError", e);
                return;
            }
            LeaveRoom(session, false);
            session.User = user;
            var data = new SFSObject();
            data.PutInt("balance", user.balance);
            var games = new SFSArray();
            foreach (string game in user.games)
            {
                games.AddUtfString(game);
            }
            data.PutSFSArray("games", games);
            var p = new SFSObject();
            p.PutInt("id", user.id);
            p.PutUtfString("name", user.name);
            p.PutSFSObject("data", data);
            session.SendMessage("login", p);
            Console.WriteLine("login " + session.Name + " balance " + user.balance);
        }

        void Logout(Session session)
        {
            if (session.User == null)
            {
                return;
            }
            LeaveRoom(session, false);
            Console.WriteLine("logout " + session.Name);
            session.User = null;
            session.SendMessage("logout", new SFSObject());
        }

        void Join(Session session, string roomName)
        {
            GameRoom room;
            string error = null;
            if (session.User == null)
            {
                error = "Not logged in";
            }
            else if (roomName == null || !Rooms.TryGetValue(roomName, out room))
            {
                error = "Room " + roomName + " does not exist";
            }
            else if (!session.User.games.Contains(roomName))
            {
                error = "Game " + roomName + " is not assigned to " + session.User.name;
            }
            if (error != null)
            {
                Console.WriteLine("join refused " + session.Name + " " + roomName + ": " + error);
                var e = new SFSObject();
                e.PutUtfString("message", error);
                session.SendMessage("joinError", e);
                return;
            }
            room = Rooms[roomName];
            var p = new SFSObject();
            p.PutInt("id", room.Id);
            p.PutUtfString("name", room.Name);
            if (session.Room == room)
            {
                session.SendMessage("join", p);   // already in it: the same answer, nothing changes
                return;
            }
            LeaveRoom(session, false);
            session.SendMessage("join", p);
            session.Room = room;
            room.Join(session);
            Console.WriteLine("join " + session.Name + " " + room.Name);
        }

        /// <summary>Takes the session out of its room; with notify the client gets USER_EXIT_ROOM.</summary>
        void LeaveRoom(Session session, bool notify)
        {
            GameRoom room = session.Room;
            if (room == null)
            {
                return;
            }
            room.Leave(session);
            session.Room = null;
            Console.WriteLine("leave " + session.Name + " " + room.Name);
            if (notify)
            {
                var p = new SFSObject();
                p.PutInt("userId", session.User == null ? 0 : session.User.id);
                p.PutUtfString("userName", session.User == null ? "" : session.User.name);
                p.PutInt("roomId", room.Id);
                p.PutUtfString("roomName", room.Name);
                session.SendMessage("exit", p);
            }
        }

        void Extension(Session session, string cmd, SFSObject p)
        {
            if (session.User == null)
            {
                Console.WriteLine("ignored " + cmd + " from " + session.Name + ": not logged in");
                return;
            }
            p = p ?? new SFSObject();
            switch (cmd)
            {
                case "password_change":
                    string current = p.GetText("cur_password"), next = p.GetText("new_password");
                    bool ok = current == session.User.password && !string.IsNullOrEmpty(next);
                    if (ok)
                    {
                        session.User.password = next;
                    }
                    Console.WriteLine("password change " + session.Name + (ok ? ": done" : ": refused"));
                    session.Send(ok ? "password_change_success" : "password_change_invalid", new SFSObject());
                    break;
                case "close_game":
                    LeaveRoom(session, true);
                    break;
                default:
                    if (session.Room == null)
                    {
                        Console.WriteLine("ignored " + cmd + " from " + session.Name + ": not in a room");
                        return;
                    }
                    session.Room.Handle(session, cmd, p);
                    break;
            }
        }
    }
}
