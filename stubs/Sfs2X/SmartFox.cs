// Replacement of the SmartFoxServer 2X client library: the SmartFox client, over TCP to the server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// A network thread reads the server's messages and queues events; ProcessEvents raises them
    /// on the caller's thread. Messages: see Sfs2X.Util.Frames.
    /// </summary>
    public class SmartFox
    {
        readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
        readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        readonly object sendLock = new object();
        readonly Stopwatch clock = Stopwatch.StartNew();
        TcpClient client;
        NetworkStream stream;
        Timer lagTimer;
        volatile bool connected, connecting, manualDisconnect;

        public bool IsConnected { get { return connected; } }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public UserManager UserManager { get; private set; }

        public SmartFox()
        {
            UserManager = new UserManager();
        }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            EventListenerDelegate old;
            listeners.TryGetValue(type, out old);
            listeners[type] = old + listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        /// <summary>Connects in the background: CONNECTION tells the outcome.</summary>
        public void Connect(string host, int port)
        {
            if (connected || connecting)
            {
                return;
            }
            connecting = true;
            manualDisconnect = false;
            new Thread(() => Run(host, port)) { IsBackground = true, Name = "SmartFox" }.Start();
        }

        public void Disconnect()
        {
            manualDisconnect = true;
            StopLagTimer();
            TcpClient c = client;
            if (c != null)
            {
                c.Close();
            }
        }

        public void Send(IRequest request)
        {
            NetworkStream s = stream;
            if (!connected || s == null)
            {
                return;
            }
            try
            {
                lock (sendLock)
                {
                    Frames.Write(s, ((IWireRequest)request).ToMessage());
                }
            }
            catch (Exception)
            {
                // The network thread notices the closed socket and raises CONNECTION_LOST.
            }
        }

        /// <summary>Sends a ping every intervalSeconds; each answer raises PING_PONG with the round trip in ms.</summary>
        public void EnableLagMonitor(bool enabled, int intervalSeconds = 4)
        {
            StopLagTimer();
            if (enabled)
            {
                int ms = Math.Max(1, intervalSeconds) * 1000;
                lagTimer = new Timer(_ => SendPing(), null, ms, ms);
            }
        }

        /// <summary>
        /// Events always wait for this call, as with the library's ThreadSafeMode switched on; this
        /// stub has no setting that turns that off and has listeners called on the network thread.
        /// </summary>
        public void ProcessEvents()
        {
            BaseEvent[] pending;
            lock (events)
            {
                pending = events.ToArray();
                events.Clear();
            }
            foreach (BaseEvent evt in pending)
            {
                EventListenerDelegate listener;
                if (listeners.TryGetValue(evt.Type, out listener) && listener != null)
                {
                    listener(evt);
                }
            }
        }

        void StopLagTimer()
        {
            Timer t = lagTimer;
            lagTimer = null;
            if (t != null)
            {
                t.Dispose();
            }
        }

        void SendPing()
        {
            NetworkStream s = stream;
            if (!connected || s == null)
            {
                return;
            }
            var p = new SFSObject();
            p.PutLong("t", clock.ElapsedMilliseconds);
            try
            {
                lock (sendLock)
                {
                    Frames.Write(s, Frames.Message("ping", p));
                }
            }
            catch (Exception)
            {
            }
        }

        void Raise(string type, params object[] keysAndValues)
        {
            var args = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            lock (events)
            {
                events.Enqueue(new SFSEvent(type, args));
            }
        }

        void Run(string host, int port)
        {
            var c = new TcpClient();
            try
            {
                c.Connect(host, port);
            }
            catch (Exception e)
            {
                c.Close();
                connecting = false;
                Raise(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message);
                return;
            }
            if (manualDisconnect)
            {
                c.Close();
                connecting = false;
                Raise(SFSEvent.CONNECTION, "success", false, "errorMessage", "Disconnected");
                return;
            }
            c.NoDelay = true;
            client = c;
            stream = c.GetStream();
            connected = true;
            connecting = false;
            Raise(SFSEvent.CONNECTION, "success", true);
            try
            {
                SFSObject message;
                while ((message = Frames.Read(stream)) != null)
                {
                    Receive(message.GetUtfString("a"), message.GetSFSObject("p"));
                }
            }
            catch (Exception)
            {
                // A closed or broken socket ends the connection.
            }
            connected = false;
            StopLagTimer();
            c.Close();
            Raise(SFSEvent.CONNECTION_LOST, "reason", manualDisconnect ? "manual" : "unknown");
        }

        void Receive(string action, ISFSObject p)
        {
            switch (action)
            {
                case "login":
                    MySelf = UserManager.Add(p.GetInt("id"), p.GetUtfString("name"));
                    Raise(SFSEvent.LOGIN, "user", MySelf, "data", p.GetSFSObject("data"));
                    break;
                case "loginError":
                    Raise(SFSEvent.LOGIN_ERROR, "errorMessage", p.GetUtfString("message"));
                    break;
                case "logout":
                    MySelf = null;
                    LastJoinedRoom = null;
                    UserManager.Clear();
                    Raise(SFSEvent.LOGOUT);
                    break;
                case "join":
                    LastJoinedRoom = new Room(p.GetInt("id"), p.GetUtfString("name"));
                    Raise(SFSEvent.ROOM_JOIN, "room", LastJoinedRoom);
                    break;
                case "joinError":
                    Raise(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", p.GetUtfString("message"));
                    break;
                case "exit":
                    User user = UserManager.Add(p.GetInt("userId"), p.GetUtfString("userName"));
                    Room room = new Room(p.GetInt("roomId"), p.GetUtfString("roomName"));
                    if (user == MySelf && LastJoinedRoom != null && LastJoinedRoom.Id == room.Id)
                    {
                        LastJoinedRoom = null;
                    }
                    Raise(SFSEvent.USER_EXIT_ROOM, "user", user, "room", room);
                    break;
                case "ext":
                    Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", p.GetUtfString("cmd"), "params", p.GetSFSObject("params"));
                    break;
                case "pong":
                    // lagValue here is the full round trip of this one ping, where the library's
                    // PING_PONG gives an average of its last several measured lag values.
                    int lag = (int)(clock.ElapsedMilliseconds - p.GetLong("t"));
                    Raise(SFSEvent.PING_PONG, "lagValue", lag);
                    break;
            }
        }
    }
}
