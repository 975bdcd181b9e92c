// Stand-in for the game's server: one client connection (the zone's view of a player).
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    /// <summary>
    /// A reader thread hands each message to the server; a writer thread sends the queued frames
    /// in order, so Send never blocks the caller.
    /// </summary>
    public class Session
    {
        static int lastId;

        public readonly int Id;
        public User User;         // null until login
        public GameRoom Room;     // the joined room, set and cleared by the server core

        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly BlockingCollection<byte[]> outgoing = new BlockingCollection<byte[]>();
        Thread writer;

        internal Session(Server server, TcpClient client)
        {
            Id = Interlocked.Increment(ref lastId);
            this.server = server;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public string Name { get { return User == null ? "#" + Id : User.name + " #" + Id; } }

        /// <summary>An EXTENSION_RESPONSE (cmd, params) to this client.</summary>
        public void Send(string cmd, SFSObject data)
        {
            var p = new SFSObject();
            p.PutUtfString("cmd", cmd);
            p.PutSFSObject("params", data ?? new SFSObject());
            SendMessage("ext", p);
        }

        internal void SendMessage(string action, SFSObject p)
        {
            try
            {
                outgoing.Add(Frames.Frame(Frames.Message(action, p)));
            }
            catch (InvalidOperationException)
            {
                // Closed: the message is dropped.
            }
        }

        internal void Start()
        {
            writer = new Thread(WriteLoop) { IsBackground = true, Name = "write " + Id };
            writer.Start();
            new Thread(ReadLoop) { IsBackground = true, Name = "read " + Id }.Start();
        }

        /// <summary>Sends what is queued, then closes the socket.</summary>
        internal void Close()
        {
            outgoing.CompleteAdding();
        }

        internal void WaitClosed(int ms)
        {
            if (writer != null)
            {
                writer.Join(ms);
            }
            client.Close();
        }

        void WriteLoop()
        {
            try
            {
                foreach (byte[] frame in outgoing.GetConsumingEnumerable())
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                outgoing.CompleteAdding();
            }
            client.Close();
        }

        void ReadLoop()
        {
            try
            {
                SFSObject message;
                while ((message = Frames.Read(stream)) != null)
                {
                    server.Receive(this, message.GetUtfString("a"), (SFSObject)message.GetSFSObject("p"));
                }
            }
            catch (Exception)
            {
                // A closed or broken socket ends the session.
            }
            server.Closed(this);
            Close();
        }
    }
}
